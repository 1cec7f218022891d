// Stand-in for Unity's 3D physics (UnityEngine.Rigidbody, Collider, BoxCollider, Collision, Physics) (engine, not available here).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	/// <summary>
	/// A body moved by Physics.Step: gravity, forces, drag and velocity move its transform; rotation
	/// only turns the transform (colliders ignore it).
	/// </summary>
	public class Rigidbody : Component
	{
		const float ANGULAR_DRAG = 0.05f;
		const float MAX_ANGULAR_VELOCITY = 7f;

		float _mass = 1f;
		float _drag = 0f;
		bool _useGravity = true;
		bool _isKinematic = false;

		Vector3 _velocity;
		Vector3 _angularVelocity;
		Vector3 _force;
		Vector3 _impulse;
		Vector3 _torque;

		public float mass { get { return _mass; } set { _mass = value; } }
		public float drag { get { return _drag; } set { _drag = value; } }
		public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
		public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; } }
		public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		/// <summary>
		/// Force acts over the next step, Impulse changes the velocity at the next step; both are
		/// divided by the mass. A kinematic body ignores them.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Impulse)
			{
				_impulse += force;
			}
			else
			{
				_force += force;
			}
		}

		public void AddTorque(Vector3 torque)
		{
			_torque += torque;
		}

		/// <summary>
		/// A force away from the explosion, fading to nothing at the radius (the whole force when
		/// the radius is 0); straight up when the body sits at the explosion point.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 dir = distance > 1E-05f ? away / distance : Vector3.up;
			AddForce(dir * (explosionForce * falloff));
		}

		internal bool IsDynamic
		{
			get { return !_isKinematic; }
		}

		internal void ApplyImpulse()
		{
			if (!_isKinematic && _mass > 0f)
			{
				_velocity += _impulse / _mass;
			}
			_impulse = Vector3.zero;
		}

		internal void Integrate(float dt)
		{
			if (_isKinematic)
			{
				return;
			}
			float invMass = _mass > 0f ? 1f / _mass : 0f;
			if (_useGravity)
			{
				_velocity += Physics.Gravity * dt;
			}
			_velocity += _force * (invMass * dt);
			_velocity *= 1f / (1f + _drag * dt);
			transform.position = transform.position + _velocity * dt;

			_angularVelocity += _torque * (invMass * dt);
			_angularVelocity *= 1f / (1f + ANGULAR_DRAG * dt);
			float spin = _angularVelocity.magnitude;
			if (spin > MAX_ANGULAR_VELOCITY)
			{
				_angularVelocity *= MAX_ANGULAR_VELOCITY / spin;
				spin = MAX_ANGULAR_VELOCITY;
			}
			if (spin > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, _angularVelocity) * transform.rotation;
			}
		}

		internal void ClearForces()
		{
			_force = Vector3.zero;
			_torque = Vector3.zero;
		}
	}

	/// <summary>
	/// Every collider is an axis-aligned box in world space: its centre and size scaled by the
	/// transform's lossyScale around transform.position; the rotation only turns the centre offset.
	/// </summary>
	public class Collider : Component
	{
		bool _enabled = true;
		bool _isTrigger = false;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }

		/// <summary>
		/// The Rigidbody on this object or on the nearest parent that has one.
		/// </summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
					t = t.parent;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 HalfExtents(Vector3 absScale)
		{
			return Vector3.zero;
		}

		internal void GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 center = t.position + t.rotation * Vector3.Scale(LocalCenter, scale);
			Vector3 half = HalfExtents(new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
			min = center - half;
			max = center + half;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 _center = Vector3.zero;
		Vector3 _size = Vector3.one;

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }

		internal override Vector3 LocalCenter
		{
			get { return _center; }
		}

		internal override Vector3 HalfExtents(Vector3 absScale)
		{
			return new Vector3(Math.Abs(_size.x) * absScale.x, Math.Abs(_size.y) * absScale.y, Math.Abs(_size.z) * absScale.z) * 0.5f;
		}
	}

	public struct ContactPoint
	{
		Vector3 _point;
		Collider _otherCollider;

		internal ContactPoint(Vector3 point, Collider otherCollider)
		{
			_point = point;
			_otherCollider = otherCollider;
		}

		public Vector3 point { get { return _point; } }
		public Collider otherCollider { get { return _otherCollider; } }
	}

	/// <summary>
	/// What one side of a collision is told about the other side.
	/// </summary>
	public class Collision
	{
		Collider _collider;
		Rigidbody _rigidbody;
		ContactPoint[] _contacts;

		internal Collision(Collider collider, Rigidbody rigidbody, ContactPoint contact)
		{
			_collider = collider;
			_rigidbody = rigidbody;
			_contacts = new ContactPoint[] { contact };
		}

		public ContactPoint[] contacts { get { return _contacts; } }
		/// <summary>
		/// The other side's rigidbody object if it has one, else the collider's.
		/// </summary>
		public GameObject gameObject { get { return _rigidbody != null ? _rigidbody.gameObject : _collider.gameObject; } }
		public Transform transform { get { return _rigidbody != null ? _rigidbody.transform : _collider.transform; } }
	}

	public struct RaycastHit
	{
		Vector3 _point;
		float _distance;
		Collider _collider;

		internal RaycastHit(Vector3 point, float distance, Collider collider)
		{
			_point = point;
			_distance = distance;
			_collider = collider;
		}

		public Vector3 point { get { return _point; } }
		public float distance { get { return _distance; } }
		public Collider collider { get { return _collider; } }
	}

	public struct ParticleCollisionEvent
	{
		Vector3 _intersection;

		internal ParticleCollisionEvent(Vector3 intersection)
		{
			_intersection = intersection;
		}

		public Vector3 intersection { get { return _intersection; } }
	}

	/// <summary>
	/// The physics step (called by the engine once per fixed step) and the ray casts. Colliders
	/// of one creature (under the same topmost Rigidbody) never meet each other.
	/// </summary>
	public static class Physics
	{
		// Unity's default mask for casts: every layer but "Ignore Raycast" (2).
		const int DEFAULT_RAYCAST_LAYERS = ~(1 << 2);
		// Solid colliders closer than this count as touching, as Unity's contact offset does.
		const float CONTACT_OFFSET = 0.01f;
		// Unity's default friction: sliding along a contact loses up to 0.6 of the speed stopped into it.
		const float FRICTION = 0.6f;
		const int MAX_SUB_STEPS = 16;

		internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
		static Dictionary<PairKey, Contact> _contacts = new Dictionary<PairKey, Contact>();
		// The layer collision matrix: bit b of _ignored[a] set when layers a and b never meet.
		static readonly int[] _ignored = new int[32];

		class Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
			public Collision toA;
			public Collision toB;
		}

		/// <summary>
		/// The project's layer collision matrix: colliders on the two layers send each other no
		/// trigger or collision and pass through each other.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			_ignored[layer1] = ignore ? _ignored[layer1] | (1 << layer2) : _ignored[layer1] & ~(1 << layer2);
			_ignored[layer2] = ignore ? _ignored[layer2] | (1 << layer1) : _ignored[layer2] & ~(1 << layer1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DEFAULT_RAYCAST_LAYERS);
		}

		/// <summary>
		/// The nearest collider box on the ray within maxDistance whose layer is in the mask
		/// (triggers included). A box that holds the origin is not hit, as in Unity.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Hits(origin, direction, maxDistance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Every collider box on the ray, in no particular order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return Hits(ray.origin, ray.direction, Mathf.Infinity, DEFAULT_RAYCAST_LAYERS).ToArray();
		}

		static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
			{
				return hits;
			}
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 min;
				Vector3 max;
				c.GetWorldBox(out min, out max);
				float t;
				if (RayBox(origin, dir, min, max, out t) && t <= maxDistance)
				{
					hits.Add(new RaycastHit(origin + dir * t, t, c));
				}
			}
			return hits;
		}

		// Slab test; t is the entry distance.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			t = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = Get(o, axis);
				float da = Get(d, axis);
				float lo = Get(min, axis);
				float hi = Get(max, axis);
				if (Math.Abs(da) < 1E-08f)
				{
					if (oa < lo || oa > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - oa) / da;
				float t2 = (hi - oa) / da;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tMin)
				{
					tMin = t1;
				}
				if (t2 < tMax)
				{
					tMax = t2;
				}
				if (tMin > tMax)
				{
					return false;
				}
			}
			if (tMin < 0f)
			{
				return false;
			}
			t = tMin;
			return true;
		}

		/// <summary>
		/// One fixed step of dt seconds (nothing when dt is 0): impulses, then gravity, forces, drag
		/// and velocity in sub-steps short enough that no body jumps through a box, pushing bodies
		/// out of solid boxes; then the trigger and collision messages of the step.
		/// </summary>
		internal static void Step(float dt)
		{
			if (dt <= 0f)
			{
				return;
			}

			List<Rigidbody> bodies = new List<Rigidbody>(Engine.Live<Rigidbody>());
			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (c.enabled)
				{
					cols.Add(c);
				}
			}
			int n = cols.Count;
			Rigidbody[] rbs = new Rigidbody[n];
			Rigidbody[] roots = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				rbs[i] = cols[i].attachedRigidbody;
				roots[i] = TopRigidbody(rbs[i]);
			}

			foreach (Rigidbody rb in bodies)
			{
				rb.ApplyImpulse();
			}

			int subSteps = SubSteps(bodies, cols, dt);
			float h = dt / subSteps;
			Vector3[] mins = new Vector3[n];
			Vector3[] maxs = new Vector3[n];
			Dictionary<PairKey, Contact> touching = new Dictionary<PairKey, Contact>();
			for (int s = 0; s < subSteps; s++)
			{
				foreach (Rigidbody rb in bodies)
				{
					rb.Integrate(h);
				}
				for (int i = 0; i < n; i++)
				{
					cols[i].GetWorldBox(out mins[i], out maxs[i]);
				}
				for (int i = 0; i < n; i++)
				{
					for (int j = i + 1; j < n; j++)
					{
						if (rbs[i] == null && rbs[j] == null)
						{
							continue;
						}
						if (roots[i] != null && roots[i] == roots[j])
						{
							continue;
						}
						if ((_ignored[cols[i].gameObject.layer] & (1 << cols[j].gameObject.layer)) != 0)
						{
							continue;
						}
						bool trigger = cols[i].isTrigger || cols[j].isTrigger;
						bool dynamicI = rbs[i] != null && rbs[i].IsDynamic;
						bool dynamicJ = rbs[j] != null && rbs[j].IsDynamic;
						if (!trigger && !dynamicI && !dynamicJ)
						{
							continue;
						}
						if (!Overlaps(mins[i], maxs[i], mins[j], maxs[j], trigger ? 0f : CONTACT_OFFSET))
						{
							continue;
						}
						PairKey key = new PairKey(cols[i], cols[j]);
						if (!touching.ContainsKey(key))
						{
							touching[key] = NewContact(cols[i], cols[j], rbs[i], rbs[j], mins, maxs, i, j, trigger);
						}
						if (!trigger)
						{
							Separate(i, j, cols, rbs, mins, maxs, dynamicI, dynamicJ);
						}
					}
				}
			}
			foreach (Rigidbody rb in bodies)
			{
				rb.ClearForces();
			}

			List<Action> messages = new List<Action>();
			foreach (KeyValuePair<PairKey, Contact> old in _contacts)
			{
				Contact now;
				if (old.Value.trigger && (!touching.TryGetValue(old.Key, out now) || !now.trigger))
				{
					Contact c = old.Value;
					messages.Add(() => SendBoth(c, "OnTriggerExit"));
				}
			}
			foreach (KeyValuePair<PairKey, Contact> pair in touching)
			{
				Contact c = pair.Value;
				Contact old;
				bool wasTouching = _contacts.TryGetValue(pair.Key, out old) && old.trigger == c.trigger;
				if (c.trigger)
				{
					string message = wasTouching ? "OnTriggerStay" : "OnTriggerEnter";
					messages.Add(() => SendBoth(c, message));
				}
				else if (!wasTouching)
				{
					messages.Add(() => SendCollision(c));
				}
			}
			_contacts = touching;
			foreach (Action message in messages)
			{
				message();
			}
		}

		static Contact NewContact(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3[] mins, Vector3[] maxs, int i, int j, bool trigger)
		{
			Contact c = new Contact();
			c.a = a;
			c.b = b;
			c.trigger = trigger;
			if (!trigger)
			{
				Vector3 point = Vector3.zero;
				for (int axis = 0; axis < 3; axis++)
				{
					float lo = Math.Max(Get(mins[i], axis), Get(mins[j], axis));
					float hi = Math.Min(Get(maxs[i], axis), Get(maxs[j], axis));
					point = Set(point, axis, (lo + hi) * 0.5f);
				}
				c.toA = new Collision(b, rb, new ContactPoint(point, b));
				c.toB = new Collision(a, ra, new ContactPoint(point, a));
			}
			return c;
		}

		// Pushes the moving body (or both, half each) out along the axis of least overlap and stops
		// its motion into the other on that axis.
		static void Separate(int i, int j, List<Collider> cols, Rigidbody[] rbs, Vector3[] mins, Vector3[] maxs, bool dynamicI, bool dynamicJ)
		{
			Vector3 normalToI = SeparationNormal(mins[i], maxs[i], mins[j], maxs[j]);
			float depth = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Get(normalToI, axis) != 0f)
				{
					depth = Math.Min(Get(maxs[i], axis), Get(maxs[j], axis)) - Math.Max(Get(mins[i], axis), Get(mins[j], axis));
				}
			}
			if (depth <= 0f)
			{
				return;
			}
			float shareI = dynamicI ? (dynamicJ ? 0.5f : 1f) : 0f;
			if (dynamicI)
			{
				Push(rbs[i], normalToI * (depth * shareI), normalToI, cols, mins, maxs);
			}
			if (dynamicJ)
			{
				Push(rbs[j], normalToI * (-depth * (1f - shareI)), -normalToI, cols, mins, maxs);
			}
		}

		static void Push(Rigidbody rb, Vector3 delta, Vector3 normal, List<Collider> cols, Vector3[] mins, Vector3[] maxs)
		{
			Transform moved = rb.transform;
			moved.position = moved.position + delta;
			Vector3 v = rb.velocity;
			float into = Vector3.Dot(v, normal);
			if (into < 0f)
			{
				v -= normal * into;
				Vector3 slide = v - normal * Vector3.Dot(v, normal);
				float slideSpeed = slide.magnitude;
				if (slideSpeed > 0f)
				{
					v -= slide * (Math.Min(slideSpeed, -into * FRICTION) / slideSpeed);
				}
				rb.velocity = v;
			}
			for (int k = 0; k < cols.Count; k++)
			{
				if (IsUnder(cols[k].transform, moved))
				{
					mins[k] += delta;
					maxs[k] += delta;
				}
			}
		}

		// Unit axis of least overlap, pointing from box B towards box A.
		static Vector3 SeparationNormal(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			int best = 0;
			float bestOverlap = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float overlap = Math.Min(Get(maxA, axis), Get(maxB, axis)) - Math.Max(Get(minA, axis), Get(minB, axis));
				if (overlap < bestOverlap)
				{
					bestOverlap = overlap;
					best = axis;
				}
			}
			float centerA = Get(minA, best) + Get(maxA, best);
			float centerB = Get(minB, best) + Get(maxB, best);
			return Set(Vector3.zero, best, centerA >= centerB ? 1f : -1f);
		}

		static bool Overlaps(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB, float margin)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				float overlap = Math.Min(Get(maxA, axis), Get(maxB, axis)) - Math.Max(Get(minA, axis), Get(minB, axis));
				if (margin > 0f ? overlap < -margin : overlap <= 0f)
				{
					return false;
				}
			}
			return true;
		}

		// Enough sub-steps that no moving body travels more than the smallest solid half-size on
		// any axis in one of them.
		static int SubSteps(List<Rigidbody> bodies, List<Collider> cols, float dt)
		{
			Vector3 smallest = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			foreach (Collider c in cols)
			{
				if (c.isTrigger)
				{
					continue;
				}
				Vector3 min;
				Vector3 max;
				c.GetWorldBox(out min, out max);
				for (int axis = 0; axis < 3; axis++)
				{
					float half = (Get(max, axis) - Get(min, axis)) * 0.5f;
					if (half > 1E-04f && half < Get(smallest, axis))
					{
						smallest = Set(smallest, axis, half);
					}
				}
			}
			float steps = 1f;
			foreach (Rigidbody rb in bodies)
			{
				if (!rb.IsDynamic)
				{
					continue;
				}
				Vector3 move = (rb.velocity + Gravity * dt) * dt;
				for (int axis = 0; axis < 3; axis++)
				{
					steps = Math.Max(steps, Math.Abs(Get(move, axis)) / Get(smallest, axis));
				}
			}
			return Math.Min(MAX_SUB_STEPS, (int)Math.Ceiling(steps));
		}

		// Like Unity, the message goes to the collider's object and, if the collider sits on a
		// child, to the rigidbody's object as well; inactive or destroyed objects get nothing.
		static void SendBoth(Contact c, string message)
		{
			Send(c.a, message, c.b);
			Send(c.b, message, c.a);
		}

		static void SendCollision(Contact c)
		{
			Send(c.a, "OnCollisionEnter", c.toA);
			Send(c.b, "OnCollisionEnter", c.toB);
		}

		static void Send(Collider to, string message, object arg)
		{
			if (to == null)
			{
				return;
			}
			GameObject go = to.gameObject;
			if (go != null && go.activeInHierarchy)
			{
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
			{
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		static Rigidbody TopRigidbody(Rigidbody rb)
		{
			if (rb == null)
			{
				return null;
			}
			Rigidbody top = rb;
			Transform t = rb.transform.parent;
			while (t != null)
			{
				Rigidbody above = t.GetComponent<Rigidbody>();
				if (above != null)
				{
					top = above;
				}
				t = t.parent;
			}
			return top;
		}

		static bool IsUnder(Transform t, Transform ancestor)
		{
			while (t != null)
			{
				if (t == ancestor)
				{
					return true;
				}
				t = t.parent;
			}
			return false;
		}

		// A pair of colliders in either order, compared by reference.
		struct PairKey : IEquatable<PairKey>
		{
			readonly Collider _a;
			readonly Collider _b;

			public PairKey(Collider a, Collider b)
			{
				_a = a;
				_b = b;
			}

			public bool Equals(PairKey other)
			{
				return (ReferenceEquals(_a, other._a) && ReferenceEquals(_b, other._b)) || (ReferenceEquals(_a, other._b) && ReferenceEquals(_b, other._a));
			}

			public override bool Equals(object other)
			{
				return other is PairKey key && Equals(key);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(_a) ^ RuntimeHelpers.GetHashCode(_b);
			}
		}

		static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}

		static Vector3 Set(Vector3 v, int axis, float value)
		{
			if (axis == 0)
			{
				v.x = value;
			}
			else if (axis == 1)
			{
				v.y = value;
			}
			else
			{
				v.z = value;
			}
			return v;
		}
	}
}
