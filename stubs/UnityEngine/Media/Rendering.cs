// Stand-in for UnityEngine (engine not shipped): what only draws (Shader, Material, Renderer, Mesh, Sprite) holds what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// Every shader name is known: the stand-in keeps one Shader object a name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Unity returns null for a name with no shader; here any name, or a destroyed cached
			// one, gets a new Shader.
			if (!s_Shaders.TryGetValue(name, out Shader s) || !s)
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			m_Props = new Dictionary<string, object>(source.m_Props);
			name = source.name;
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		T Get<T>(string name) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : default(T); }

		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return m_Props.ContainsKey(name) ? Get<Color>(name) : Color.white; }
		public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
		public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }

		internal override Object EngineClone()
		{
			var copy = (Material)base.EngineClone();
			copy.m_Props = new Dictionary<string, object>(m_Props);
			return copy;
		}
	}

	public class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		[NonSerialized] bool m_Instanced; // a copy made by Instantiate makes its own instances again

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { m_Shared = new[] { value }; m_Instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Shared.Clone(); }
			set { m_Shared = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}

		// Reading material gives this renderer its own copies of the shared materials, as in the engine.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		void Instance()
		{
			if (m_Instanced) return;
			for (int i = 0; i < m_Shared.Length; i++)
				if (m_Shared[i] != null)
				{
					string n = m_Shared[i].name;
					m_Shared[i] = new Material(m_Shared[i]);
					m_Shared[i].name = n + " (Instance)";
				}
			m_Instanced = true;
		}

		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		// World-space box around the local bounds.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Vector3 min = local.min, max = local.max;
				var b = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
				return b;
			}
		}
	}

	public sealed class Mesh : Object
	{
		// The mesh's box in its own space (what Renderer.bounds is made from).
		public Bounds bounds { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class MeshRenderer : Renderer
	{
		internal override Bounds LocalBounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBounds;
			}
		}
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		// Pivot in pixels from the rect's bottom-left corner.
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				var center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		internal override Bounds LocalBounds { get { return sprite != null ? sprite.bounds : base.LocalBounds; } }
	}
}
