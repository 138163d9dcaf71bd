// Stand-in for the Unity engine: cameras (screen/viewport/world mapping and rays), renderers, materials,
// textures as pixel buffers and meshes as bounds. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth, orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float GetScreenWidth () { return Screen.width; }
		public float GetScreenHeight () { return Screen.height; }

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.tag == "MainCamera")
						return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Array.FindAll((Camera[])FindObjectsOfType(typeof(Camera)), c => c.enabled); } }

		// Half the view's height at distance z along the camera's forward.
		float HalfHeight (float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToViewportPoint (Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Vector3 ViewportToScreenPoint (Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// From the near plane: along the camera's forward when orthographic, away from the eye otherwise.
		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
		public Ray ViewportPointToRay (Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, where a name that matches no shader
		/// gives null.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;

		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor (string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
		public void SetTexture (string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture (string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
		/// <summary>
		/// True only for properties set on this material, unlike Unity, which answers from the
		/// shader's declared properties.
		/// </summary>
		public bool HasProperty (string propertyName) { return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }
		internal override Object CloneAsset () { return new Material(this); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool instanced;

		// As in Unity, the first use of `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		// The mesh's box in world space (a point at the object's position when it has no mesh).
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf == null || mf.sharedMesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Vector3 lo = mf.sharedMesh.bounds.min, hi = mf.sharedMesh.bounds.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
				return world;
			}
		}

		internal override void OnCloned () { instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode;
	}

	// A real pixel buffer, row by row from the bottom left as in Unity.
	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;

		public Texture2D (int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			// Pixels are kept as full-precision Color whatever the format, and the mipmap argument
			// is ignored; Unity stores them in the given format, so values there are rounded to
			// it.
			pixels = new Color[width * height];
		}

		int Index (int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
		}

		public Color GetPixel (int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel (int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}
		public Color[] GetPixels () { return (Color[])pixels.Clone(); }
		public Color[] GetPixels (int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels (Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels (int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
		}
		public Color GetPixelBilinear (float u, float v)
		{
			float fx = u * width - 0.5f, fy = v * height - 0.5f;
			int x = Mathf.FloorToInt(fx), y = Mathf.FloorToInt(fy);
			float tx = fx - x, ty = fy - y;
			Color bottom = Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), top = Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}
		// The pixel buffer is the texture: there is no GPU copy to upload to.
		public void Apply () { }
		public void Apply (bool updateMipmaps) { }

		internal override Object CloneAsset ()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}
	}
}
