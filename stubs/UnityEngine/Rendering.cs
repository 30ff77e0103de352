// Plain stand-in of the Unity engine: renderers, materials, shaders, meshes, textures, lights, lens flares, particle systems and the render and quality settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Engine components are copied field by field on Instantiate, so a copy shares the original's arrays and
	// holders. A WeakReference is not remapped by the copy: it still points at the original, which tells a copy
	// to take its own collections before changing them in place.
	internal static class Own
	{
		internal static bool Fresh(ref WeakReference mark, object self)
		{
			if (mark != null && ReferenceEquals(mark.Target, self)) return false;
			mark = new WeakReference(self);
			return true;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		Material self;
		internal Shader shader;
		internal Renderer owner;

		public Material(Shader shader)
		{
			self = this;
			this.shader = shader;
			renderQueue = 2000;
			// The built-in shaders' defaults: particle shaders tint with _TintColor, most others have a white _Color.
			string s = shader == null ? "" : shader.name;
			if (s.StartsWith("Particles/")) colors["_TintColor"] = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			else if (!s.StartsWith("Unlit/Texture")) colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			self = this;
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			CopyPropertiesFromMaterial(source);
		}

		// Instantiate clones a material memberwise: the clone takes its own dictionaries before changing them.
		void Own()
		{
			if (ReferenceEquals(self, this)) return;
			self = this;
			colors = new Dictionary<string, Color>(colors);
			offsets = new Dictionary<string, Vector2>(offsets);
			scales = new Dictionary<string, Vector2>(scales);
		}

		public int renderQueue { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}
		public void SetColor(string propertyName, Color color) { Own(); colors[propertyName] = color; }
		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || offsets.ContainsKey(propertyName) || scales.ContainsKey(propertyName);
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { Own(); offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { Own(); scales[propertyName] = scale; }
		Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			self = this;
			colors = new Dictionary<string, Color>(mat.colors);
			offsets = new Dictionary<string, Vector2>(mat.offsets);
			scales = new Dictionary<string, Vector2>(mat.scales);
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		internal MeshFilter owner;

		public Bounds bounds { get; set; }
		// Arrays go in and out as copies, as in Unity.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		// Assigning triangles recalculates the bounds, as in Unity.
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}

		// Area-weighted face normals summed at each vertex; clockwise winding faces the viewer (left-handed).
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				Vector3 f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		public void Optimize() { }

		internal Mesh Copy()
		{
			var m = (Mesh)MemberwiseClone();
			m.name = name + " Instance";
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
		// The first read makes this filter its own copy of the shared mesh, as Unity does.
		public Mesh mesh
		{
			get
			{
				if (shared == null) shared = new Mesh { owner = this };
				else if (!ReferenceEquals(shared.owner, this)) { shared = shared.Copy(); shared.owner = this; }
				return shared;
			}
			set { shared = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		// Reading material makes the renderer its own instance of the shared material, named "<name> (Instance)";
		// setting it assigns the shared material, which the next read instances again, as in Unity.
		public Material material { get { return Instance(0); } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++) Instance(i);
				return (Material[])mats.Clone();
			}
		}

		Material Instance(int i)
		{
			Material m = i < mats.Length ? mats[i] : null;
			if (ReferenceEquals(m, null) || ReferenceEquals(m.owner, this)) return m;
			m = new Material(m) { owner = this };
			m.name = mats[i].name + " (Instance)";
			mats[i] = m;
			return m;
		}

		// The world box of the mesh's bounds; without a mesh, an empty box at the position.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh m = filter != null ? filter.sharedMesh : null;
				if (m == null) return new Bounds(transform.position, Vector3.zero);
				return WorldBox(transform, m.bounds.center, m.bounds.size);
			}
		}

		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			var b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? -e.x : e.x, (i & 2) != 0 ? -e.y : e.y, (i & 4) != 0 ? -e.z : e.z)));
			return b;
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = { Vector3.zero, Vector3.forward };
		WeakReference mark;
		internal float startWidth = 1f, endWidth = 1f;
		internal Color startColor = Color.white, endColor = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			if (Own.Fresh(ref mark, this)) positions = (Vector3[])positions.Clone();
			positions[index] = position;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public sealed class MovieTexture : Texture
	{
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public sealed class QualitySettings : Object
	{
		public static int vSyncCount = 1;
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	// A particle system brings its renderer along, as in Unity; it plays on awake.
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		bool playing;

		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		internal override void EngineAwake() { playing = true; }
	}
}
