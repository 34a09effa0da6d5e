// Stand-in for UnityEngine (engine not shipped): Instantiate's copy of a GameObject hierarchy by the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Script fields: public or [SerializeField], not [NonSerialized], readonly or delegates, of a serializable
	// type (primitives, enums, strings, structs, UnityEngine.Object references, 1-D arrays and List<T> of such,
	// dictionaries, [Serializable] classes) are deep-copied; null lists, arrays and [Serializable] classes come
	// back as empty instances, as after the engine's deserialization. Stand-ins of engine classes (namespace
	// UnityEngine*) keep all their instance fields. References into the copied hierarchy point at the copies.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, bool> s_HasRefs = new Dictionary<Type, bool>();
		static readonly Dictionary<Type, List<KeyValuePair<FieldInfo, bool>>> s_Fields = new Dictionary<Type, List<KeyValuePair<FieldInfo, bool>>>();

		internal static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map)
		{
			GameObject root = CreateShells(src, null, map);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);
			return root;
		}

		static GameObject CreateShells(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.m_Name) { layer = src.layer, tag = src.tag };
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.transform, t = go.transform;
			map[src] = go;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.SetParentNoNotify(parent, false);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = go.CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children) CreateShells(child.m_GameObject, t, map);
			return go;
		}

		static bool IsEngineType(Type t)
		{
			string ns = t.Namespace;
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
		}

		static bool IsBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			foreach (KeyValuePair<FieldInfo, bool> f in CopiedFields(type))
			{
				object v = f.Key.GetValue(src);
				f.Key.SetValue(dst, v == null && !f.Value ? EmptyOf(f.Key.FieldType, depth) : Copy(v, map, f.Value, depth + 1));
			}
		}

		// The fields a copy takes, each with whether it is an engine class field (copied whatever its access).
		static List<KeyValuePair<FieldInfo, bool>> CopiedFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var list)) return list;
			list = new List<KeyValuePair<FieldInfo, bool>>();
			for (Type t = type; t != null && !IsBase(t); t = t.BaseType)
			{
				bool all = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
					list.Add(new KeyValuePair<FieldInfo, bool>(f, all));
				}
			}
			s_Fields[type] = list;
			return list;
		}

		static bool IsSerializable(Type t)
		{
			// Every struct passes here, but Unity serializes a custom struct only when it is
			// marked [Serializable]. So plain struct fields of scripts are copied here, while
			// Unity leaves them at the value the new object starts with.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			// Dictionaries count as serializable here and are deep-copied. Unity's serializer
			// skips dictionary fields, so a Unity clone keeps whatever its constructor gives them.
			if (typeof(IDictionary).IsAssignableFrom(t)) return true;
			return IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		// What the engine's deserialization gives for a null field.
		static object EmptyOf(Type t, int depth)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (depth > 7 || typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsAbstract || t.IsInterface) return null;
			if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(t))
			{
				if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				object o = Activator.CreateInstance(t, true);
				if (IsSerializableClass(t) && !(o is IDictionary)) FillNulls(o, t, depth + 1);
				return o;
			}
			return null;
		}

		static void FillNulls(object o, Type type, int depth)
		{
			foreach (KeyValuePair<FieldInfo, bool> f in CopiedFields(type))
				if (!f.Value && f.Key.GetValue(o) == null) f.Key.SetValue(o, EmptyOf(f.Key.FieldType, depth));
		}

		static object Copy(object v, Dictionary<object, object> map, bool all, int depth)
		{
			if (v == null || v is string || v is Type) return v;
			if (v is Object uo) return map.TryGetValue(uo, out object r) ? r : uo;
			Type t = v.GetType();
			if (t.IsValueType)
			{
				if (t.IsPrimitive || t.IsEnum || !HasRefs(t)) return v;
				object boxed = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, boxed, t, map, depth);
				return boxed;
			}
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array arr)
			{
				if (arr.Rank != 1) return arr.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				map[v] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, all, depth), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object item in (IList)v) nl.Add(Copy(item, map, all, depth));
				return nl;
			}
			if (v is IDictionary d)
			{
				var nd = (IDictionary)Activator.CreateInstance(t, true);
				map[v] = nd;
				foreach (DictionaryEntry e in d) nd[Copy(e.Key, map, all, depth)] = Copy(e.Value, map, all, depth);
				return nd;
			}
			if (!IsSerializableClass(t) || v is Delegate) return all ? v : null;
			// The copy takes the value's runtime type. Unity serializes a plain [Serializable]
			// field by its declared type, so a derived instance comes back there as the base
			// class.
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			object copy = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			CopyFields(v, copy, t, map, depth);
			return copy;
		}

		static bool HasRefs(Type t)
		{
			if (!s_HasRefs.TryGetValue(t, out bool has))
			{
				s_HasRefs[t] = false;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasRefs(f.FieldType))) { has = true; break; }
				s_HasRefs[t] = has;
			}
			return has;
		}
	}
}
