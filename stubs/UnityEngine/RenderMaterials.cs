// Stand-in for Unity 4's Renderer (MeshRenderer, SkinnedMeshRenderer), Material, Shader, Texture, Texture2D and
// TextureFormat. Nothing is drawn: they keep their state so scripts read back what they set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Materials keep their properties in name-keyed tables. A renderer hands out shared materials
	/// until material or materials is read, which swaps in copies owned by that renderer.
	/// SendVisibility compares the renderers it counts as in view with those from the call before.
	/// </summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		Shader(string shaderName) { name = shaderName; }

		// The shader of that name; asking twice gives the same shader.
		public static Shader Find(string name)
		{
			// Any name gives a shader here, made on first request; Unity gives null for a shader
			// it cannot find.
			Shader s;
			if (!known.TryGetValue(name, out s) || s == null) known[name] = s = new Shader(name);
			return s;
		}
	}

	public class Material : Object
	{
		Shader materialShader;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		internal Renderer owner;

		public Material(Shader shader)
		{
			materialShader = shader;
			colors["_Color"] = Color.white;
		}
		public Material(Material source)
		{
			name = source.name;
			materialShader = source.materialShader;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Shader shader { get { return materialShader; } set { materialShader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// True only for names set on this material or copied into it; Unity asks the shader, so a
		/// property the shader declares counts before any set.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return floats.ContainsKey(propertyName) || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color v; return colors.TryGetValue(propertyName, out v) ? v : new Color(0f, 0f, 0f, 0f); }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture v; return textures.TryGetValue(propertyName, out v) ? v : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
	}

	public class Renderer : Component
	{
		static Material defaultMaterial;
		bool isEnabled = true;
		Material[] slots;

		// A renderer starts with Unity's default material in its one slot, as a new mesh object has.
		Material[] Slots
		{
			get
			{
				if (slots == null)
				{
					if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
					slots = new[] { defaultMaterial };
				}
				return slots;
			}
		}

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Material sharedMaterial
		{
			get { Material[] s = Slots; return s.Length > 0 ? s[0] : null; }
			set { Material[] s = (Material[])Slots.Clone(); if (s.Length == 0) s = new Material[1]; s[0] = value; slots = s; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])Slots.Clone(); }
			set { slots = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// Reading material gives this renderer its own copy first, so changes do not reach others sharing it.
		public Material material
		{
			get
			{
				Material[] s = Slots;
				if (s.Length == 0 || s[0] == null) return null;
				if (s[0].owner != this) { s = (Material[])s.Clone(); s[0] = OwnCopy(s[0]); slots = s; }
				return s[0];
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				Material[] s = (Material[])Slots.Clone();
				for (int i = 0; i < s.Length; i++) if (s[i] != null && s[i].owner != this) s[i] = OwnCopy(s[i]);
				slots = s;
				return (Material[])s.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material OwnCopy(Material source)
		{
			Material copy = new Material(source);
			copy.name = source.name.EndsWith(" (Instance)") ? source.name : source.name + " (Instance)";
			copy.owner = this;
			return copy;
		}

		// The unit box of the object, placed and sized by its transform.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Bounds b = new Bounds(t.position, Vector3.zero);
				for (int x = -1; x <= 1; x += 2)
					for (int y = -1; y <= 1; y += 2)
						for (int z = -1; z <= 1; z += 2)
							b.Encapsulate(t.TransformPoint(new Vector3(0.5f * x, 0.5f * y, 0.5f * z)));
				return b;
			}
		}

		static HashSet<Renderer> seen = new HashSet<Renderer>();

		// After LateUpdate, as Unity's culling does: OnBecameVisible to an object whose renderer came into view,
		// OnBecameInvisible to one whose renderer left it.
		internal static void SendVisibility()
		{
			HashSet<Renderer> now = new HashSet<Renderer>();
			// Camera views are not tested: with any enabled camera, every enabled renderer counts
			// as in view, where Unity culls against each camera's view.
			bool cameraOn = Array.Exists((Camera[])FindObjectsOfType(typeof(Camera)), c => c.enabled);
			foreach (Renderer r in (Renderer[])FindObjectsOfType(typeof(Renderer)))
				if (cameraOn && r.isEnabled && now.Add(r) && !seen.Contains(r)) r.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
			foreach (Renderer r in seen)
				if (!now.Contains(r) && r) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			seen = now;
		}

		// Seen when it is shown and some camera is on.
		public bool isVisible
		{
			get
			{
				if (!isEnabled || gameObject == null || !gameObject.activeInHierarchy) return false;
				foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera))) if (c.enabled) return true;
				return false;
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SkinnedMeshRenderer : Renderer { }

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public class Texture : Object
	{
		internal int texWidth, texHeight;
		public virtual int width { get { return texWidth; } }
		public virtual int height { get { return texHeight; } }
	}

	public sealed class Texture2D : Texture
	{
		readonly TextureFormat textureFormat;
		readonly bool hasMipmaps;
		Color[] pixels;		// made on the first write

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			texWidth = Math.Max(width, 0);
			texHeight = Math.Max(height, 0);
			textureFormat = format;
			hasMipmaps = mipmap;
		}

		public TextureFormat format { get { return textureFormat; } }

		// Copies the screen rectangle into the texture at (destX, destY). Nothing is drawn on this machine, so the
		// screen is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			if (pixels == null) pixels = new Color[texWidth * texHeight];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx < 0 || ty < 0 || tx >= texWidth || ty >= texHeight) continue;
					pixels[ty * texWidth + tx] = Color.black;
				}
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

		// Uploads to the graphics card in Unity; here the pixels are already where they are read from.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public Color GetPixel(int x, int y)
		{
			if (pixels == null || texWidth == 0 || texHeight == 0) return new Color(0f, 0f, 0f, 0f);
			// Out-of-range coordinates are always clamped to the edge, while Unity clamps or
			// repeats by the texture's wrap mode.
			x = Math.Min(Math.Max(x, 0), texWidth - 1);
			y = Math.Min(Math.Max(y, 0), texHeight - 1);
			return pixels[y * texWidth + x];
		}
	}
}
