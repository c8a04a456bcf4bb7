// Stand-in for Unity's Camera: Camera.main and the projection maths between world, viewport and screen space (it draws nothing).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Every constructed camera joins one static list, and main, allCameras and allCamerasCount
	/// prune destroyed cameras from it on each query, then keep only enabled ones whose object is
	/// in the scene. The view and projection matrices are rebuilt from the transform and fields on
	/// each read unless set explicitly; the Reset methods clear those overrides.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> sCameras = new List<Camera>();

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public int eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public bool useOcclusionCulling = true;
		public bool allowHDR;
		public bool allowMSAA = true;
		/// <summary>
		/// This is a plain field here, so changing one element takes effect at once; in Unity it is
		/// a property whose getter returns a copy, so edits count only when the array is assigned
		/// back.
		/// </summary>
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;
		float? mAspect;
		Matrix4x4? mProjection, mWorldToCamera;

		public Camera() { sCameras.Add(this); }

		static IEnumerable<Camera> Live()
		{
			sCameras.RemoveAll(c => c.mDestroyed);
			return sCameras.Where(c => c.isActiveAndEnabled && c.mGameObject.mInScene);
		}
		public static Camera main { get { return Live().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera current { get; internal set; }
		public static Camera[] allCameras { get { return Live().ToArray(); } }
		public static int allCamerasCount { get { return Live().Count(); } }
		public static int GetAllCameras(Camera[] cameras)
		{
			var all = allCameras;
			int n = System.Math.Min(all.Length, cameras.Length);
			for (int i = 0; i < n; i++) cameras[i] = all[i];
			return n;
		}

		public bool hdr { get { return allowHDR; } set { allowHDR = value; } }
		public float aspect { get { return mAspect ?? (float)pixelWidth / pixelHeight; } set { mAspect = value; } }
		public void ResetAspect() { mAspect = null; }

		float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public Rect pixelRect
		{
			get { float w = TargetWidth, h = TargetHeight; return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h); }
			set { float w = Mathf.Max(1f, TargetWidth), h = Mathf.Max(1f, TargetHeight); rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h); }
		}
		public int pixelWidth { get { return System.Math.Max(1, Mathf.RoundToInt(pixelRect.width)); } }
		public int pixelHeight { get { return System.Math.Max(1, Mathf.RoundToInt(pixelRect.height)); } }
		public int scaledPixelWidth { get { return pixelWidth; } }
		public int scaledPixelHeight { get { return pixelHeight; } }

		// Camera space is right-handed as in OpenGL: the camera looks down its -z, which is the transform's +z.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				if (mWorldToCamera.HasValue) return mWorldToCamera.Value;
				var t = transform;
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(t.position, t.rotation, Vector3.one).inverse;
			}
			set { mWorldToCamera = value; }
		}
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
		public void ResetWorldToCameraMatrix() { mWorldToCamera = null; }
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (mProjection.HasValue) return mProjection.Value;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
			set { mProjection = value; }
		}
		public void ResetProjectionMatrix() { mProjection = null; }

		// ---- world / viewport / screen ----
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var v = worldToCameraMatrix.MultiplyPoint3x4(position);
			var c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = System.Math.Abs(c.w) < 1e-7f ? (c.w < 0f ? -1e-7f : 1e-7f) : c.w;
			return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
			var inv = projectionMatrix.inverse;
			var n = Unproject(inv, x, y, -1f);
			var f = Unproject(inv, x, y, 1f);
			float s = System.Math.Abs(f.z - n.z) < 1e-12f ? 0f : (-position.z - n.z) / (f.z - n.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(n + (f - n) * s);
		}
		static Vector3 Unproject(Matrix4x4 inv, float x, float y, float z)
		{
			var p = inv * new Vector4(x, y, z, 1f);
			return new Vector3(p.x / p.w, p.y / p.w, p.z / p.w);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3(r.x + position.x * pixelWidth, r.y + position.y * pixelHeight, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3((position.x - r.x) / pixelWidth, (position.y - r.y) / pixelHeight, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// The ray starts on the near plane and goes through the point.
		public Ray ViewportPointToRay(Vector3 position)
		{
			var a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			var b = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		public void Render() { }
		public void CopyFrom(Camera other)
		{
			if (other == null) return;
			fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
			nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth;
			cullingMask = other.cullingMask; eventMask = other.eventMask; clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture;
			mAspect = other.mAspect; mProjection = other.mProjection; mWorldToCamera = other.mWorldToCamera;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
	}
}
