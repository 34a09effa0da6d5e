// The reader's scene and prefabs, built in code as the engine would load them: the GameObjects,
// their components and the inspector's references. Prefabs are inactive template objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static GameObject scene;
		static GameObject prefabs;

		public static MireVio Reader { get; private set; }

		// Builds the scene inactive, points every unset reference at the one object of its type,
		// then activates it and adds TestMireVioController with the book path.
		public static void Build(string bookPath, Texture cover)
		{
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			scene = new GameObject("Reader");
			scene.SetActive(false);

			BuildReader();
			BuildPrefabs();

			Serialize(scene);
			Serialize(prefabs);
			Wire(scene);
			foreach (Transform prefab in prefabs.transform)
			{
				Wire(prefab.gameObject);
			}
			foreach (Transform t in uiRoot.GetComponentsInChildren<Transform>(true).Concat(Get<GameSceneCoordinator>().gameRoot.GetComponentsInChildren<Transform>(true)))
			{
				if (t.GetComponentInParent<TBSceneCoordinator>(true) == null)
				{
					t.gameObject.layer = UILayer;
				}
			}
			scene.SetActive(true);

			GameObject test = new GameObject("TestMireVioController");
			test.SetActive(false);
			TestMireVioController controller = test.AddComponent<TestMireVioController>();
			controller.controller = test.AddComponent<MireVioController>();
			controller.controller.loadingCover = cover;
			controller.bookPath = bookPath;
			controller.loadit = true;
			test.SetActive(true);
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static T Add<T>(GameObject parent, string name = null) where T : Component
		{
			return Child(parent, name ?? typeof(T).Name).AddComponent<T>();
		}

		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = Child(prefabs, name);
			foreach (Type type in components)
			{
				go.AddComponent(type);
			}
			return go;
		}

		static T[] Append<T>(T[] array, T item)
		{
			T[] result = new T[(array == null ? 0 : array.Length) + 1];
			array?.CopyTo(result, 0);
			result[result.Length - 1] = item;
			return result;
		}

		static List<Component> Components(GameObject root)
		{
			return root.GetComponentsInChildren<Component>(true).ToList();
		}

		// As a loaded scene has them: serialized lists and arrays empty rather than null, strings
		// empty, and serializable classes present.
		static void Serialize(GameObject root)
		{
			foreach (Component component in Components(root))
			{
				foreach (FieldInfo field in SerializedFields(component, type => type.Namespace != "UnityEngine"))
				{
					Type fieldType = field.FieldType;
					if (field.IsNotSerialized || field.IsInitOnly || field.GetValue(component) != null)
					{
						continue;
					}
					if (fieldType == typeof(string))
					{
						field.SetValue(component, string.Empty);
					}
					else if (fieldType.IsArray)
					{
						field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
					}
					else if ((fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
						|| (fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsSerializable && !typeof(Delegate).IsAssignableFrom(fieldType)
							&& !typeof(UnityEngine.Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null))
					{
						field.SetValue(component, Activator.CreateInstance(fieldType));
					}
				}
			}
		}

		// The fields the engine serializes (public or [SerializeField]) of the component's own
		// classes, from the component's class up while own(class) holds.
		static IEnumerable<FieldInfo> SerializedFields(Component component, Func<Type, bool> own)
		{
			for (Type type = component.GetType(); type != null && own(type); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
					{
						yield return field;
					}
				}
			}
		}

		// The recorder that AudioRecorderModel hands its own loader, and the animation parts that
		// the animation factory joins.
		static readonly string[] SetAtRunTime = { "AudioLoadModule.recorderModel", "TBBaseAnimation.AnimController", "TBSpeechAnimation.NextSpeech" };

		// The inspector's part: a reference field left unset gets the one component of its type.
		static void Wire(GameObject root)
		{
			List<Component> pool = Components(root);
			foreach (Component component in pool)
			{
				foreach (FieldInfo field in SerializedFields(component, type => type.Namespace != null && type.Namespace.StartsWith("WelreNia")))
				{
					Type fieldType = field.FieldType;
					if (!typeof(Component).IsAssignableFrom(fieldType)
						|| fieldType == typeof(Transform) || fieldType == typeof(MonoBehaviour) || fieldType == typeof(Component) || fieldType == typeof(Behaviour)
						|| field.GetValue(component) as UnityEngine.Object != null)
					{
						continue;
					}
					// Left unset as in the reader's scene: the one its own header says the editor
					// must not set, and those their owners set at run time.
					HeaderAttribute header = field.GetCustomAttribute<HeaderAttribute>();
					if ((header != null && header.header.StartsWith("Don't assign")) || Array.IndexOf(SetAtRunTime, field.DeclaringType.Name + "." + field.Name) >= 0)
					{
						continue;
					}
					Component[] found = pool.Where(c => c != component && fieldType.IsInstanceOfType(c)).ToArray();
					if (found.Length == 1)
					{
						field.SetValue(component, found[0]);
					}
				}
			}
		}
	}
}
