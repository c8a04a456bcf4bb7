// Stand-in for Unity's 3D physics: colliders (box, sphere, capsule, mesh as its box), Rigidbody, CharacterController, raycasts and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

	public struct LayerMask
	{
		/// <summary>
		/// Only these built-in layer names are known, so NameToLayer and GetMask find no
		/// project-defined layer (giving -1 and no bit), unlike Unity, which reads the project's
		/// layer names.
		/// </summary>
		static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? sNames[layer] : ""; }
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(sNames, layerName); }
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		/// <summary>
		/// triangleIndex is -1 and textureCoord zero for every hit, MeshCollider included, unlike
		/// Unity, which fills them when a ray hits a mesh collider.
		/// </summary>
		public int triangleIndex { get { return -1; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				var rb = rigidbody;
				if (rb != null) return rb.transform;
				return m_Collider != null ? m_Collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;
		internal Collider m_This, m_Other;
		internal float m_Separation;
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
		public Collider otherCollider { get { return m_Other; } }
		public float separation { get { return m_Separation; } }
	}

	public class Collision
	{
		internal Collider m_Collider;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];
		public Vector3 relativeVelocity { get; internal set; }
		public Vector3 impulse { get; internal set; }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform { get { var rb = rigidbody; return rb != null ? rb.transform : m_Collider != null ? m_Collider.transform : null; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public int contactCount { get { return m_Contacts.Length; } }
		public ContactPoint GetContact(int index) { return m_Contacts[index]; }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
	}

	// ---- colliders ----
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public float contactOffset = 0.01f;

		public Collider() { Physics.EnsureHooked(); Physics.Register(this); }

		public Rigidbody attachedRigidbody
		{
			get
			{
				if (mGameObject == null) return null;
				for (var t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		/// <summary>
		/// Bounds are computed even when the collider is disabled or its object is inactive, unlike
		/// Unity, which then gives empty bounds.
		/// </summary>
		public Bounds bounds { get { return WorldBounds(); } }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
		public Vector3 ClosestPoint(Vector3 position) { bool inside; var q = SurfacePoint(position, out inside); return inside ? position : q; }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float t; Vector3 n;
			if (!IsLive || !Cast(ray.origin, ray.direction, 0f, out t, out n) || t > maxDistance) return false;
			hitInfo = Physics.MakeHit(this, ray.origin, ray.direction, t, n, 0f);
			return true;
		}

		internal bool IsLive { get { return enabled && !mDestroyed && mGameObject != null && !mGameObject.mDestroyed && mGameObject.activeInHierarchy; } }

		// Shape: a capsule (segment a-b, radius r; a sphere when a == b) in world space, else an oriented box in local space.
		internal virtual bool GetCapsule(out Vector3 a, out Vector3 b, out float r) { a = b = Vector3.zero; r = 0f; return false; }
		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		internal Bounds WorldBounds()
		{
			if (mGameObject == null) return new Bounds();
			Vector3 a, b; float r;
			if (GetCapsule(out a, out b, out r))
			{
				var rr = new Vector3(r, r, r);
				var bb = new Bounds();
				bb.SetMinMax(Vector3.Min(a, b) - rr, Vector3.Max(a, b) + rr);
				return bb;
			}
			Vector3 c, s;
			GetLocalBox(out c, out s);
			var m = transform.localToWorldMatrix;
			float hx = Mathf.Abs(s.x) * 0.5f, hy = Mathf.Abs(s.y) * 0.5f, hz = Mathf.Abs(s.z) * 0.5f;
			var ext = new Vector3(
				Mathf.Abs(m.m00) * hx + Mathf.Abs(m.m01) * hy + Mathf.Abs(m.m02) * hz,
				Mathf.Abs(m.m10) * hx + Mathf.Abs(m.m11) * hy + Mathf.Abs(m.m12) * hz,
				Mathf.Abs(m.m20) * hx + Mathf.Abs(m.m21) * hy + Mathf.Abs(m.m22) * hz);
			return new Bounds(m.MultiplyPoint3x4(c), ext * 2f);
		}

		// First entry of the ray (unit direction d) into the shape grown by `grow`; false when the origin is already inside.
		internal bool Cast(Vector3 o, Vector3 d, float grow, out float t, out Vector3 normal)
		{
			Vector3 a, b; float r;
			if (GetCapsule(out a, out b, out r)) return Geometry.RayCapsule(o, d, a, b, r + grow, out t, out normal);
			Vector3 c, s;
			GetLocalBox(out c, out s);
			var inv = transform.worldToLocalMatrix;
			var scale = transform.lossyScale;
			var h = s * 0.5f;
			for (int i = 0; i < 3; i++) h[i] += Mathf.Abs(scale[i]) > 1e-12f ? grow / Mathf.Abs(scale[i]) : 0f;
			Vector3 ln;
			if (!Geometry.RayBox(inv.MultiplyPoint3x4(o) - c, inv.MultiplyVector(d), h, out t, out ln)) { normal = Vector3.zero; return false; }
			normal = inv.transpose.MultiplyVector(ln).normalized;
			return true;
		}

		// Nearest point on the shape's surface, and whether p lies inside the shape.
		internal Vector3 SurfacePoint(Vector3 p, out bool inside)
		{
			Vector3 a, b; float r;
			if (GetCapsule(out a, out b, out r))
			{
				var s = Geometry.ClosestOnSegment(a, b, p);
				var d = p - s;
				float len = d.magnitude;
				inside = len < r;
				return s + (len > 1e-9f ? d / len : Vector3.up) * r;
			}
			Vector3 c, size;
			GetLocalBox(out c, out size);
			var m = transform.localToWorldMatrix;
			var scale = transform.lossyScale;
			var q = m.inverse.MultiplyPoint3x4(p) - c;
			var h = size * 0.5f;
			inside = Mathf.Abs(q.x) <= h.x && Mathf.Abs(q.y) <= h.y && Mathf.Abs(q.z) <= h.z;
			if (!inside) q = Vector3.Max(-h, Vector3.Min(h, q));
			else
			{
				int axis = 0; float best = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float gap = (h[i] - Mathf.Abs(q[i])) * Mathf.Abs(scale[i]);
					if (gap < best) { best = gap; axis = i; }
				}
				q[axis] = q[axis] < 0f ? -h[axis] : h[axis];
			}
			return m.MultiplyPoint3x4(q + c);
		}

		// True when the sphere (p, radius) touches the shape.
		internal bool OverlapsSphere(Vector3 p, float radius)
		{
			bool inside;
			var q = SurfacePoint(p, out inside);
			return inside || (q - p).sqrMagnitude <= radius * radius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override void GetLocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
		/// <summary>
		/// The mesh collider is the oriented box of sharedMesh.bounds (a unit box when there is no
		/// mesh), whether convex or not, unlike Unity, which collides against the mesh's triangles
		/// or its convex hull.
		/// </summary>
		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			if (sharedMesh != null) { var b = sharedMesh.bounds; c = b.center; s = b.size; }
			else { c = Vector3.zero; s = Vector3.one; }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override bool GetCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			var t = transform;
			var s = t.lossyScale;
			a = b = t.TransformPoint(center);
			r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override bool GetCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			Geometry.WorldCapsule(transform, center, radius, height, direction, out a, out b, out r);
			return true;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		public float skinWidth = 0.08f;
		public float minMoveDistance = 0.001f;
		public bool detectCollisions = true;
		public bool enableOverlapRecovery = true;
		float mFallSpeed;

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		internal override bool GetCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			Geometry.WorldCapsule(transform, center, radius, height, 1, out a, out b, out r);
			return true;
		}

		public bool SimpleMove(Vector3 speed)
		{
			mFallSpeed = isGrounded ? 0f : mFallSpeed + Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, mFallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}

		/// <summary>
		/// Move pushes the capsule out of overlapping solid colliders after each sub-step but never
		/// steps up onto obstacles and never reads skinWidth, so stepOffset has no effect, unlike
		/// Unity, which climbs obstacles no taller than stepOffset.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			var t = transform;
			var start = t.position;
			var flags = CollisionFlags.None;
			var hits = new Dictionary<Collider, ControllerColliderHit>();
			Vector3 a0, b0; float r0;
			GetCapsule(out a0, out b0, out r0);
			float length = motion.magnitude;
			int steps = length < minMoveDistance ? 0 : Mathf.Clamp(Mathf.CeilToInt(length / Mathf.Max(r0 * 0.5f, 0.01f)), 1, 64);
			var sweep = WorldBounds();
			sweep.Encapsulate(new Bounds(sweep.center + motion, sweep.size));
			sweep.Expand(0.1f);
			var near = Physics.LiveColliders().Where(c => c != this && !c.isTrigger && !c.transform.IsChildOf(t) && !Physics.Ignored(this, c) && sweep.Intersects(c.WorldBounds())).ToList();
			for (int i = 0; i < Mathf.Max(steps, 1); i++)
			{
				if (steps > 0) t.position += motion / steps;
				Resolve(near, motion, hits, ref flags);
			}
			velocity = Time.deltaTime > 0f ? (t.position - start) / Time.deltaTime : Vector3.zero;
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (var h in hits.Values)
			{
				if (!mGameObject || mGameObject.mDestroyed) break;
				mGameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		// Pushes the capsule out of the solid colliders it overlaps, noting what it touched.
		void Resolve(List<Collider> near, Vector3 motion, Dictionary<Collider, ControllerColliderHit> hits, ref CollisionFlags flags)
		{
			var t = transform;
			float cosSlope = Mathf.Cos(Mathf.Max(slopeLimit, 1f) * Mathf.Deg2Rad) * 0.999f;
			for (int iter = 0; iter < 4; iter++)
			{
				bool pushed = false;
				Vector3 a, b; float r;
				GetCapsule(out a, out b, out r);
				var myBounds = WorldBounds();
				myBounds.Expand(0.01f);
				foreach (var c in near)
				{
					var cb = c.WorldBounds();
					if (!myBounds.Intersects(cb)) continue;
					bool inside;
					var p = Geometry.ClosestOnSegment(a, b, cb.center);
					var q = c.SurfacePoint(p, out inside);
					for (int k = 0; k < 3; k++) { p = Geometry.ClosestOnSegment(a, b, q); q = c.SurfacePoint(p, out inside); }
					var gap = q - p;
					float dist = gap.magnitude;
					Vector3 n; float depth;
					if (inside) { n = dist > 1e-9f ? gap / dist : Vector3.up; depth = dist + r; }
					else
					{
						if (dist > r + 1e-4f) continue;
						n = dist > 1e-9f ? -gap / dist : Vector3.up;
						depth = Mathf.Max(0f, r - dist);
					}
					if (depth > 0f) { t.position += n * depth; a += n * depth; b += n * depth; pushed = true; }
					if (n.y >= cosSlope) flags |= CollisionFlags.Below;
					else if (n.y <= -0.7f) flags |= CollisionFlags.Above;
					else flags |= CollisionFlags.Sides;
					hits[c] = new ControllerColliderHit { controller = this, collider = c, point = q, normal = n, moveDirection = motion.normalized, moveLength = motion.magnitude };
				}
				if (!pushed) break;
			}
		}
	}

	// ---- rigidbody ----
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public Vector3 centerOfMass;
		Vector3 mForce, mTorque;
		bool mSleeping;

		public Rigidbody() { Physics.EnsureHooked(); Physics.Register(this); }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			mSleeping = false;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: mForce += force / m; break;
				case ForceMode.Acceleration: mForce += force; break;
				case ForceMode.Impulse: velocity += force / m; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		/// <summary>
		/// Torque is divided by mass alone and centerOfMass plays no part, unlike Unity, which
		/// scales angular effects by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			mSleeping = false;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: mTorque += torque / m; break;
				case ForceMode.Acceleration: mTorque += torque; break;
				case ForceMode.Impulse: angularVelocity += torque / m; break;
				case ForceMode.VelocityChange: angularVelocity += torque; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
		/// <summary>
		/// The position argument is ignored, so an off-centre force adds no torque, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
		/// <summary>
		/// MovePosition and MoveRotation set the transform at once, unlike Unity, which applies
		/// them during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { mSleeping = true; velocity = angularVelocity = Vector3.zero; mForce = mTorque = Vector3.zero; }
		public void WakeUp() { mSleeping = false; }
		public bool IsSleeping() { return mSleeping; }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		internal bool IsLive { get { return !mDestroyed && mGameObject != null && !mGameObject.mDestroyed && mGameObject.activeInHierarchy; } }

		/// <summary>
		/// Bodies move by velocity and gravity but never collide with or get pushed out of
		/// colliders, never fall asleep on their own (sleepThreshold is not read) and ignore
		/// interpolation and collisionDetectionMode, unlike Unity's solver.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic) { mForce = mTorque = Vector3.zero; return; }
			if (mSleeping && velocity == Vector3.zero && angularVelocity == Vector3.zero) return;
			mSleeping = false;
			var acc = mForce + (useGravity ? Physics.gravity : Vector3.zero);
			mForce = Vector3.zero;
			velocity = (velocity + acc * dt) * Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity = new Vector3(0f, velocity.y, velocity.z);
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity = new Vector3(velocity.x, 0f, velocity.z);
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity = new Vector3(velocity.x, velocity.y, 0f);
			if (velocity.sqrMagnitude > 0f) transform.position += velocity * dt;

			var w = (angularVelocity + mTorque * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			mTorque = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			angularVelocity = w;
			float speed = w.magnitude;
			if (speed > 1e-9f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
		}
	}

	// ---- the world ----
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		public static bool queriesHitBackfaces;
		public static float bounceThreshold = 2f;
		public static float sleepThreshold = 0.005f;
		public static float defaultContactOffset = 0.01f;
		public static bool autoSimulation = true;

		static readonly List<Collider> sColliders = new List<Collider>();
		static readonly List<Rigidbody> sBodies = new List<Rigidbody>();
		static readonly HashSet<Pair> sIgnored = new HashSet<Pair>();
		static readonly bool[,] sIgnoredLayers = new bool[32, 32];
		static Dictionary<Pair, bool> sContacts = new Dictionary<Pair, bool>();

		static Physics() { PlayerLoop.FixedPhysicsStep = Step; }
		internal static void EnsureHooked() { }
		internal static void Register(Collider c) { sColliders.Add(c); }
		internal static void Register(Rigidbody r) { sBodies.Add(r); }

		internal static List<Collider> LiveColliders()
		{
			sColliders.RemoveAll(c => c.mDestroyed);
			return sColliders.Where(c => c.IsLive).ToList();
		}

		// A pair of colliders, compared by reference (a destroyed Object equals null under ==).
		struct Pair : IEquatable<Pair>
		{
			public readonly Collider A, B;
			public Pair(Collider a, Collider b)
			{
				if (a.GetInstanceID() <= b.GetInstanceID()) { A = a; B = b; } else { A = b; B = a; }
			}
			public bool Equals(Pair o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) return;
			var p = new Pair(collider1, collider2);
			if (ignore) sIgnored.Add(p); else sIgnored.Remove(p);
		}
		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) { return sIgnored.Contains(new Pair(collider1, collider2)); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
			sIgnoredLayers[layer1, layer2] = sIgnoredLayers[layer2, layer1] = ignore;
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return sIgnoredLayers[layer1 & 31, layer2 & 31]; }
		internal static bool Ignored(Collider a, Collider b)
		{
			return sIgnoredLayers[a.gameObject.layer & 31, b.gameObject.layer & 31] || sIgnored.Contains(new Pair(a, b));
		}

		// ---- queries ----
		static bool HitsTriggers(QueryTriggerInteraction q) { return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers); }

		internal static RaycastHit MakeHit(Collider c, Vector3 o, Vector3 d, float t, Vector3 n, float radius)
		{
			return new RaycastHit { m_Collider = c, point = o + d * t - n * radius, normal = n, distance = t };
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f) return hits;
			var d = direction.normalized;
			bool triggers = HitsTriggers(q);
			foreach (var c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
				var box = c.WorldBounds();
				box.Expand(radius * 2f + 1e-3f);
				float enter;
				if (!box.IntersectRay(new Ray(origin, d), out enter) || enter > maxDistance) continue;
				float t; Vector3 n;
				if (c.Cast(origin, d, radius, out t, out n) && t <= maxDistance) hits.Add(MakeHit(c, origin, d, t, n, radius));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}
		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).Count > 0; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return First(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction).Count > 0; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return First(Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray(); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray(); }

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ RaycastHit hit; return Linecast(start, end, out hit, layerMask, queryTriggerInteraction); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var dir = end - start;
			return First(Cast(start, dir, 0f, dir.magnitude, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return First(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }
		public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction).Count > 0; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return First(Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray(); }
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray(); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			bool triggers = HitsTriggers(queryTriggerInteraction);
			return LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (!c.isTrigger || triggers) && c.OverlapsSphere(position, radius)).ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{ return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0; }

		// ---- the fixed step: bodies move, then overlapping pairs get their messages ----
		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			sBodies.RemoveAll(b => b.mDestroyed);
			foreach (var b in sBodies.ToList()) if (b.IsLive) b.Integrate(dt);

			var live = LiveColliders();
			bool anyBody = sBodies.Any(b => b.IsLive);
			var dynamic = live.Where(c => c is CharacterController || (anyBody && c.attachedRigidbody != null)).ToList();
			if (dynamic.Count == 0 && sContacts.Count == 0) return;
			var bounds = new Dictionary<Collider, Bounds>();
			foreach (var c in live) bounds[c] = c.WorldBounds();
			var now = new Dictionary<Pair, bool>();
			foreach (var a in dynamic)
			{
				var ra = a.attachedRigidbody;
				foreach (var b in live)
				{
					// Contacts are found by overlapping world bounding boxes, not by the shapes
					// themselves, so a pair can get messages before the shapes touch. Because
					// bodies are never separated, a collision pair keeps getting Stay until the
					// boxes part. Unity tests the actual shapes.
					if (ReferenceEquals(a, b) || !bounds[a].Intersects(bounds[b])) continue;
					var pair = new Pair(a, b);
					if (now.ContainsKey(pair) || Ignored(a, b)) continue;
					var rb = b.attachedRigidbody;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !IsMoving(ra) && !IsMoving(rb)) continue;
					now[pair] = trigger;
				}
			}
			var before = sContacts;
			sContacts = now;
			foreach (var kv in now)
			{
				bool known = before.ContainsKey(kv.Key) && before[kv.Key] == kv.Value;
				Send(kv.Key, kv.Value, known ? "Stay" : "Enter");
			}
			foreach (var kv in before)
			{
				if (now.ContainsKey(kv.Key) && now[kv.Key] == kv.Value) continue;
				if (!kv.Key.A.IsLive || !kv.Key.B.IsLive) continue;
				Send(kv.Key, kv.Value, "Exit");
			}
		}
		static bool IsMoving(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		static void Send(Pair p, bool trigger, string phase)
		{
			if (trigger)
			{
				Deliver(p.A, "OnTrigger" + phase, p.B);
				Deliver(p.B, "OnTrigger" + phase, p.A);
				return;
			}
			Deliver(p.A, "OnCollision" + phase, MakeCollision(p.A, p.B));
			Deliver(p.B, "OnCollision" + phase, MakeCollision(p.B, p.A));
		}
		static void Deliver(Collider self, string message, object arg)
		{
			var go = self.gameObject;
			var rb = self.attachedRigidbody;
			if (go && !go.mDestroyed) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go && rb.gameObject && !rb.gameObject.mDestroyed)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		static Collision MakeCollision(Collider self, Collider other)
		{
			var sb = self.WorldBounds();
			bool inside;
			var point = other.SurfacePoint(sb.center, out inside);
			var n = sb.center - point;
			n = n.sqrMagnitude > 1e-12f ? n.normalized : Vector3.up;
			if (inside) n = -n;
			var rs = self.attachedRigidbody;
			var ro = other.attachedRigidbody;
			var rel = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
			// impulse stays zero and there is a single contact with zero separation, unlike Unity,
			// which reports the solver's impulse and every contact point.
			return new Collision
			{
				m_Collider = other,
				relativeVelocity = rel,
				m_Contacts = new[] { new ContactPoint { m_Point = point, m_Normal = n, m_This = self, m_Other = other } }
			};
		}
	}

	internal static class Geometry
	{
		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		public static void WorldCapsule(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float r)
		{
			var s = t.lossyScale;
			int k = Mathf.Clamp(direction, 0, 2);
			float rs = 0f;
			for (int i = 0; i < 3; i++) if (i != k) rs = Mathf.Max(rs, Mathf.Abs(s[i]));
			r = Mathf.Abs(radius) * rs;
			float half = Mathf.Max(0f, Mathf.Abs(height * s[k]) * 0.5f - r);
			var axisLocal = Vector3.zero;
			axisLocal[k] = 1f;
			var axis = t.TransformDirection(axisLocal);
			var c = t.TransformPoint(center);
			a = c - axis * half;
			b = c + axis * half;
		}

		// Slab test of the ray o + t*d against the box [-h, h]; false when o is inside or the box is missed.
		public static bool RayBox(Vector3 o, Vector3 d, Vector3 h, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0 || tMin < 0f) return false;
			t = tMin;
			normal[axis] = d[axis] > 0f ? -1f : 1f;
			return true;
		}

		public static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			t = 0f;
			var oc = o - c;
			float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
			if (cc <= 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			return t >= 0f;
		}

		// First entry into the capsule (segment a-b, radius r), as the nearest of its two end spheres and its side.
		public static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			if ((o - ClosestOnSegment(a, b, o)).sqrMagnitude <= r * r) return false;
			float best = float.PositiveInfinity;
			float ts;
			if (RaySphere(o, d, a, r, out ts) && ts < best) best = ts;
			if ((b - a).sqrMagnitude > 1e-12f && RaySphere(o, d, b, r, out ts) && ts < best) best = ts;
			var ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 > 1e-12f)
			{
				var axis = ab / Mathf.Sqrt(len2);
				var ao = o - a;
				var dp = d - axis * Vector3.Dot(d, axis);
				var op = ao - axis * Vector3.Dot(ao, axis);
				float A = dp.sqrMagnitude, B = Vector3.Dot(op, dp), C = op.sqrMagnitude - r * r;
				if (A > 1e-12f)
				{
					float disc = B * B - A * C;
					if (disc >= 0f)
					{
						float tc = (-B - Mathf.Sqrt(disc)) / A;
						float along = Vector3.Dot(ao + d * tc, axis);
						if (tc >= 0f && along >= 0f && along * along <= len2 && tc < best) best = tc;
					}
				}
			}
			if (float.IsPositiveInfinity(best)) return false;
			t = best;
			var p = o + d * t;
			normal = (p - ClosestOnSegment(a, b, p)).normalized;
			return true;
		}
	}
}
