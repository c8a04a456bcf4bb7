// Stand-in for Unity's rendering classes (Renderer, Material, Shader, textures, Mesh, Light, RenderSettings): they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sFound = new Dictionary<string, Shader>();
		/// <summary>
		/// Every shader starts at render queue 2000, and this stub lets the queue be set; in Unity
		/// a shader's render queue comes from the shader itself and is read-only.
		/// </summary>
		Shader() { renderQueue = 2000; }

		// Any name is found: the stand-in has no shader list to miss from.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!sFound.TryGetValue(name, out s) || s == null) sFound[name] = s = new Shader { name = name };
			return s;
		}
		/// <summary>
		/// Always true in this stub; Unity reports whether the shader can run on the current
		/// graphics hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
		public int renderQueue { get; set; }
	}

	public class Material : Object
	{
		// Properties by kind and name ("c_Color", "t_MainTex", ...). The dictionary is replaced, never changed in place, so
		// copies made by Instantiate (a memberwise clone) or new Material(Material) can share it safely.
		Dictionary<string, object> mProps = new Dictionary<string, object>();
		Shader mShader;
		int mRenderQueue = -1;

		// A blank material, as Resources hands out for missing art: like an imported model's material it has a main
		// texture (blank, 2x2), so that scripts reading its pixels find one.
		internal Material() { mShader = Shader.Find("Standard"); SetTexture("_MainTex", new Texture2D(2, 2) { name = "blank" }); }
		public Material(Shader shader) { mShader = shader; }
		public Material(Material source)
		{
			if (ReferenceEquals(source, null)) throw new ArgumentNullException("source");
			name = source.name;
			mShader = source.mShader;
			mProps = source.mProps;
			mRenderQueue = source.mRenderQueue;
		}

		T Get<T>(string key, T fallback) { object v; return mProps.TryGetValue(key, out v) ? (T)v : fallback; }
		void Put(string key, object value)
		{
			var d = new Dictionary<string, object>(mProps);
			d[key] = value;
			mProps = d;
		}

		public Shader shader { get { return mShader; } set { mShader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public int renderQueue
		{
			get { return mRenderQueue >= 0 ? mRenderQueue : (mShader != null ? mShader.renderQueue : 2000); }
			set { mRenderQueue = value; }
		}

		public void SetColor(string propertyName, Color value) { Put("c" + propertyName, value); }
		public Color GetColor(string propertyName) { return Get("c" + propertyName, propertyName == "_Color" ? Color.white : Color.clear); }
		public void SetFloat(string propertyName, float value) { Put("f" + propertyName, value); }
		public float GetFloat(string propertyName) { return Get("f" + propertyName, 0f); }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetTexture(string propertyName, Texture value) { Put("t" + propertyName, value); }
		public Texture GetTexture(string propertyName) { return Get<Texture>("t" + propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 value) { Put("o" + propertyName, value); }
		public Vector2 GetTextureOffset(string propertyName) { return Get("o" + propertyName, Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 value) { Put("s" + propertyName, value); }
		public Vector2 GetTextureScale(string propertyName) { return Get("s" + propertyName, Vector2.one); }

		// The common built-in properties are taken as present in every shader, as well as any property that has been set.
		public bool HasProperty(string propertyName)
		{
			if (propertyName == "_Color" || propertyName == "_MainTex") return true;
			foreach (var kind in "cfots") if (mProps.ContainsKey(kind + propertyName)) return true;
			return false;
		}
	}

	public class Texture : Object
	{
		internal int mWidth, mHeight;
		protected Texture() { filterMode = FilterMode.Bilinear; anisoLevel = 1; }

		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;
		Texture2D mPixelsOwner;   // a memberwise clone (Instantiate) copies the pixel array before its first write
		byte[] mEncoded;          // the PNG bytes it was loaded from, while the pixels are untouched since
		TextureFormat mFormat;
		bool mMipmap;

		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Init(width, height, format, mipmap); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		void Init(int w, int h, TextureFormat format, bool mipmap)
		{
			if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must not be negative");
			mWidth = w; mHeight = h; mFormat = format; mMipmap = mipmap;
			mPixels = new Color[w * h];
			mPixelsOwner = this;
			mEncoded = null;
		}
		Color[] Writable()
		{
			if (!ReferenceEquals(mPixelsOwner, this)) { mPixels = (Color[])mPixels.Clone(); mPixelsOwner = this; }
			mEncoded = null;
			return mPixels;
		}

		public TextureFormat format { get { return mFormat; } }
		public int mipmapCount
		{
			get
			{
				if (!mMipmap) return 1;
				int n = 1;
				for (int s = Math.Max(mWidth, mHeight); s > 1; s >>= 1) n++;
				return n;
			}
		}

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x %= mWidth; if (x < 0) x += mWidth;
				y %= mHeight; if (y < 0) y += mHeight;
			}
			else
			{
				x = Math.Max(0, Math.Min(mWidth - 1, x));
				y = Math.Max(0, Math.Min(mHeight - 1, y));
			}
			return y * mWidth + x;
		}
		public Color GetPixel(int x, int y) { return mWidth == 0 || mHeight == 0 ? Color.clear : mPixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= mWidth || y >= mHeight) return;
			Writable()[y * mWidth + x] = color;
		}
		public Color[] GetPixels() { return (Color[])mPixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > mWidth || y + blockHeight > mHeight)
				throw new ArgumentException("Texture rectangle is out of bounds");
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(mPixels, (y + j) * mWidth + x, result, j * blockWidth, blockWidth);
			return result;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, mWidth, mHeight, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null) throw new ArgumentNullException("colors");
			if (x < 0 || y < 0 || x + blockWidth > mWidth || y + blockHeight > mHeight || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Texture rectangle is out of bounds or the array is too small");
			var px = Writable();
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, px, (y + j) * mWidth + x, blockWidth);
		}
		/// <summary>
		/// Both Apply overloads do nothing in this stub, since there is no GPU copy to upload; in
		/// Unity, pixel changes reach rendering only after Apply.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

		// Contents after a resize are blank, as Unity leaves them undefined.
		public bool Resize(int width, int height) { return Resize(width, height, mFormat, mMipmap); }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			Init(width, height, format, hasMipMap);
			return true;
		}

		// There is no screen to read: the covered pixels are left blank.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			int w = (int)source.width, h = (int)source.height;
			var px = Writable();
			for (int y = Math.Max(0, destY); y < Math.Min(mHeight, destY + h); y++)
				for (int x = Math.Max(0, destX); x < Math.Min(mWidth, destX + w); x++) px[y * mWidth + x] = Color.clear;
		}

		// Keeps the bytes and takes the size from a PNG or JPEG header; the pixels are blank (nothing is decoded).
		// Data in neither form gives Unity's 8x8 "no image" texture, still returning true as the stand-in accepts it.
		public bool LoadImage(byte[] data, bool markNonReadable = false)
		{
			if (data == null || data.Length == 0) return false;
			int w, h;
			bool png = ReadPngSize(data, out w, out h);
			if (!png && !ReadJpegSize(data, out w, out h)) { w = 8; h = 8; }
			Init(w, h, mFormat, mMipmap);
			if (png) mEncoded = (byte[])data.Clone();
			return true;
		}

		static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (d.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
			w = BigEndian(d, 16, 4); h = BigEndian(d, 20, 4);
			return w > 0 && h > 0;
		}
		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) return false;
				int marker = d[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = BigEndian(d, i + 5, 2); w = BigEndian(d, i + 7, 2);
					return w > 0 && h > 0;
				}
				i += 2 + BigEndian(d, i + 2, 2);
			}
			return false;
		}
		static int BigEndian(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
			return v;
		}

		// The bytes it was loaded from if untouched since, else an RGBA PNG of its pixels.
		public byte[] EncodeToPNG()
		{
			if (mEncoded != null) return (byte[])mEncoded.Clone();
			if (mWidth == 0 || mHeight == 0) return null;
			var raw = new byte[(mWidth * 4 + 1) * mHeight];
			int o = 0;
			for (int row = mHeight - 1; row >= 0; row--)   // PNG rows run top down; row 0 of a texture is its bottom
			{
				raw[o++] = 0;
				for (int x = 0; x < mWidth; x++)
				{
					var c = mPixels[row * mWidth + x];
					raw[o++] = ToByte(c.r); raw[o++] = ToByte(c.g); raw[o++] = ToByte(c.b); raw[o++] = ToByte(c.a);
				}
			}
			var zlib = new MemoryStream();
			zlib.WriteByte(0x78); zlib.WriteByte(0x9C);
			using (var deflate = new DeflateStream(zlib, CompressionMode.Compress, true)) deflate.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (var x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
			WriteBigEndian(zlib, (b << 16) | a);

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var header = new MemoryStream();
			WriteBigEndian(header, (uint)mWidth); WriteBigEndian(header, (uint)mHeight);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			WriteChunk(png, "IHDR", header.ToArray());
			WriteChunk(png, "IDAT", zlib.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte ToByte(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }
		static void WriteBigEndian(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void WriteChunk(Stream s, string type, byte[] data)
		{
			WriteBigEndian(s, (uint)data.Length);
			var typeBytes = Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var part in new[] { typeBytes, data })
				foreach (var x in part)
				{
					crc ^= x;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			WriteBigEndian(s, crc ^ 0xFFFFFFFF);
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> sTemporaryPool = new List<RenderTexture>();
		bool mCreated;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			mWidth = width; mHeight = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>
		/// Here the value is only stored and changes no render target; in Unity, setting it picks
		/// the target that drawing and ReadPixels use.
		/// </summary>
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// Create and Release only flip a flag in this stub; in Unity they allocate and free the
		/// texture's GPU memory.
		/// </summary>
		public bool Create() { mCreated = true; return true; }
		public void Release() { mCreated = false; }
		public bool IsCreated() { return mCreated; }

		/// <summary>
		/// This pool keeps released textures until they are handed out again, whereas Unity
		/// destroys temporaries left unused for a few frames.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			var free = sTemporaryPool.Find(t => t != null && t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
			if (free != null) { sTemporaryPool.Remove(free); return free; }
			return new RenderTexture(width, height, depthBuffer, format);
		}
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !sTemporaryPool.Contains(temp)) sTemporaryPool.Add(temp);
		}
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	public sealed class WebCamTexture : Texture
	{
		// The stand-in device has no cameras.
		public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
	}

	public sealed class TextAsset : Object
	{
		readonly byte[] mBytes;
		TextAsset() : this("", new byte[0]) { }
		public TextAsset(string text) : this("", Encoding.UTF8.GetBytes(text ?? "")) { }
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			mBytes = bytes == null ? new byte[0] : (byte[])bytes.Clone();
		}
		public byte[] bytes { get { return (byte[])mBytes.Clone(); } }
		public string text
		{
			get
			{
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0], mNormals = new Vector3[0];
		Vector2[] mUv = new Vector2[0], mUv2 = new Vector2[0];
		Color[] mColors = new Color[0];
		int[] mTriangles = new int[0];

		public Mesh() { }

		// Arrays are copied in and out, as Unity's are, so a memberwise clone may share them.
		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return Copy(mVertices); } set { mVertices = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(mNormals); } set { mNormals = Copy(value); } }
		public Vector2[] uv { get { return Copy(mUv); } set { mUv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(mUv2); } set { mUv2 = Copy(value); } }
		public Color[] colors { get { return Copy(mColors); } set { mColors = Copy(value); } }
		/// <summary>
		/// Unity rejects a triangle array whose indices point past the vertex count and recomputes
		/// bounds when triangles are assigned; this stub copies the array and does neither.
		/// </summary>
		public int[] triangles { get { return Copy(mTriangles); } set { mTriangles = Copy(value); } }
		public int vertexCount { get { return mVertices.Length; } }
		/// <summary>
		/// Fixed at 1 and not settable in this stub; a Unity mesh can be given several submeshes.
		/// </summary>
		public int subMeshCount { get { return 1; } }
		public Bounds bounds { get; set; }

		public void Clear()
		{
			mVertices = new Vector3[0]; mNormals = new Vector3[0]; mUv = new Vector2[0]; mUv2 = new Vector2[0];
			mColors = new Color[0]; mTriangles = new int[0];
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (mVertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(mVertices[0], Vector3.zero);
			foreach (var v in mVertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[mVertices.Length];
			for (int i = 0; i + 2 < mTriangles.Length; i += 3)
			{
				int a = mTriangles[i], b = mTriangles[i + 1], c = mTriangles[i + 2];
				var face = Vector3.Cross(mVertices[b] - mVertices[a], mVertices[c] - mVertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			mNormals = n;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";
		[SerializeField] bool m_ReceiveShadows = true;
		[SerializeField] ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
		// Materials this renderer made or was given through material(s): reading .material hands these back as they are.
		// Not serialized, so a renderer copied by Instantiate makes its own copies, as in Unity.
		readonly List<Material> mOwned = new List<Material>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Here this only checks the enabled and active state; in Unity, isVisible is true when
		/// some camera actually sees the renderer.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public ShadowCastingMode shadowCastingMode { get { return m_CastShadows; } set { m_CastShadows = value; } }
		public bool castShadows { get { return m_CastShadows != ShadowCastingMode.Off; } set { m_CastShadows = value ? ShadowCastingMode.On : ShadowCastingMode.Off; } }

		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { SetSlot(0, value); } }
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		public Material material
		{
			get { return OwnSlot(0); }
			set { SetSlot(0, value); MarkOwned(value); }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) OwnSlot(i); return (Material[])m_Materials.Clone(); }
			set { sharedMaterials = value; foreach (var m in m_Materials) MarkOwned(m); }
		}

		// The world-space box of the mesh (the renderer's position alone when it has none).
		public Bounds bounds
		{
			get
			{
				var t = transform;
				var mesh = LocalMesh();
				if (mesh == null) return new Bounds(t.position, Vector3.zero);
				var local = mesh.bounds;
				var result = new Bounds(t.TransformPoint(local.center), Vector3.zero);
				var e = local.extents;
				for (int i = 0; i < 8; i++)
					result.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return result;
			}
		}
		internal virtual Mesh LocalMesh() { return null; }

		void SetSlot(int i, Material m)
		{
			var arr = new Material[Math.Max(m_Materials.Length, i + 1)];
			Array.Copy(m_Materials, arr, m_Materials.Length);
			arr[i] = m;
			m_Materials = arr;
		}
		void MarkOwned(Material m) { if (!ReferenceEquals(m, null) && !IsOwned(m)) mOwned.Add(m); }
		bool IsOwned(Material m) { return mOwned.Exists(o => ReferenceEquals(o, m)); }

		// Unity's rule for .material: the first read swaps the shared material for a copy of it that only this renderer uses.
		// A renderer with no material at all gets a blank one of its own, so that scripts colouring it find something.
		Material OwnSlot(int i)
		{
			var m = i < m_Materials.Length ? m_Materials[i] : null;
			if (m == null)
			{
				if (i > 0 || m_Materials.Length > 0) return null;
				m = new Material { name = "Default-Material" };
			}
			else if (IsOwned(m)) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			SetSlot(i, copy);
			MarkOwned(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override Mesh LocalMesh()
		{
			var filter = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null;
			return filter != null ? filter.sharedMesh : null;
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_Mesh;
		[SerializeField] Transform[] m_Bones = new Transform[0];
		[SerializeField] Transform m_RootBone;
		[SerializeField] SkinQuality m_Quality;
		[SerializeField] bool m_UpdateWhenOffscreen;
		[SerializeField] Bounds m_AABB;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Transform[] bones { get { return (Transform[])m_Bones.Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
		public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
		public SkinQuality quality { get { return m_Quality; } set { m_Quality = value; } }
		public bool updateWhenOffscreen { get { return m_UpdateWhenOffscreen; } set { m_UpdateWhenOffscreen = value; } }
		public Bounds localBounds { get { return m_AABB; } set { m_AABB = value; } }
		internal override Mesh LocalMesh() { return m_Mesh; }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		Mesh mOwnMesh;   // not serialized: a copied filter makes its own instance, as in Unity

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		// The first read swaps the shared mesh for a copy that only this filter uses (a new empty mesh when it has none).
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && ReferenceEquals(m_Mesh, mOwnMesh)) return m_Mesh;
				Mesh copy;
				if (m_Mesh == null) copy = new Mesh();
				else { copy = Object.Instantiate(m_Mesh); copy.name = m_Mesh.name + " Instance"; }
				m_Mesh = mOwnMesh = copy;
				return copy;
			}
			set { m_Mesh = mOwnMesh = value; }
		}
	}

	public sealed class Light : Behaviour
	{
		[SerializeField] LightType m_Type = LightType.Point;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_Intensity = 1f;
		[SerializeField] float m_Range = 10f;
		[SerializeField] float m_SpotAngle = 30f;
		[SerializeField] int m_CullingMask = -1;

		public LightType type { get { return m_Type; } set { m_Type = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
	}

	public static class RenderSettings
	{
		static RenderSettings()
		{
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogMode = FogMode.ExponentialSquared;
			fogDensity = 0.01f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static FogMode fogMode { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}
}
