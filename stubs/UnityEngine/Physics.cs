// Stand-in for the Unity engine: plain axis-aligned box physics (colliders, the character controller, falling bodies, triggers, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal const float Skin = 0.01f;

		public bool enabled = true;
		public bool isTrigger;

		internal bool Live
		{
			get { return enabled && !destroyed && go.activeInHierarchy; }
		}

		// The world box: center and size scaled by the transform's lossyScale, around its position.
		internal virtual void GetBox(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		internal void GetBox(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.position + Vector3.Scale(center, scale);
			Vector3 half = Vector3.Scale(size, scale) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = middle - half;
			max = middle + half;
		}

		// How far this box can move by motion, x, then y, then z, each stopping at the first solid
		// box of another object in the way; gives the sides it met and adds the boxes met to met.
		internal Vector3 Sweep(Vector3 motion, out CollisionFlags flags, List<Collider> met)
		{
			Vector3 min;
			Vector3 max;
			GetBox(out min, out max);
			Vector3 moved = Vector3.zero;
			flags = CollisionFlags.None;
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				if (d == 0f)
				{
					continue;
				}
				Collider blocker = null;
				foreach (Collider c in Engine.colliders)
				{
					if (c.isTrigger || c.go == go || !c.Live)
					{
						continue;
					}
					Vector3 cMin;
					Vector3 cMax;
					c.GetBox(out cMin, out cMax);
					if (!Overlaps(min, max, cMin, cMax, axis, -Skin))
					{
						continue;
					}
					if (d > 0f && cMin[axis] >= max[axis] - Skin && cMin[axis] < max[axis] + d)
					{
						d = Math.Max(0f, cMin[axis] - max[axis]);
						blocker = c;
					}
					else if (d < 0f && cMax[axis] <= min[axis] + Skin && cMax[axis] > min[axis] + d)
					{
						d = Math.Min(0f, cMax[axis] - min[axis]);
						blocker = c;
					}
				}
				if (blocker != null)
				{
					flags |= axis != 1 ? CollisionFlags.Sides : (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above);
					met.Add(blocker);
				}
				min[axis] += d;
				max[axis] += d;
				moved[axis] = d;
			}
			return moved;
		}

		// Whether two boxes overlap on every axis but skip; margin -Skin lets faces that only touch pass.
		internal static bool Overlaps(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int skip, float margin)
		{
			for (int axis = 0; axis < 3; axis++)
			{
				if (axis != skip && (aMin[axis] > bMax[axis] + margin || aMax[axis] < bMin[axis] - margin))
				{
					return false;
				}
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			GetBox(center, size, out min, out max);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
			size[direction] = Math.Max(height, radius * 2f);
			GetBox(center, size, out min, out max);
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		private HashSet<Collider> touching = new HashSet<Collider>();

		public bool isGrounded { get; private set; }

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			GetBox(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f), out min, out max);
		}

		// Moves x, then y, then z, each stopping at the first solid box in the way; then reports
		// the trigger boxes the move went into.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 sweptMin;
			Vector3 sweptMax;
			GetBox(out sweptMin, out sweptMax);
			CollisionFlags flags;
			transform.position += Sweep(motion, out flags, new List<Collider>());
			isGrounded = (flags & CollisionFlags.Below) != 0;

			Vector3 min;
			Vector3 max;
			GetBox(out min, out max);
			sweptMin = new Vector3(Math.Min(sweptMin.x, min.x), Math.Min(sweptMin.y, min.y), Math.Min(sweptMin.z, min.z));
			sweptMax = new Vector3(Math.Max(sweptMax.x, max.x), Math.Max(sweptMax.y, max.y), Math.Max(sweptMax.z, max.z));
			List<Collider> entered = new List<Collider>();
			HashSet<Collider> nowTouching = new HashSet<Collider>();
			foreach (Collider c in Engine.colliders)
			{
				if (!c.isTrigger || c.go == go || !c.Live)
				{
					continue;
				}
				Vector3 cMin;
				Vector3 cMax;
				c.GetBox(out cMin, out cMax);
				if (Overlaps(sweptMin, sweptMax, cMin, cMax, -1, 0f) && !touching.Contains(c))
				{
					entered.Add(c);
				}
				if (Overlaps(min, max, cMin, cMax, -1, 0f))
				{
					nowTouching.Add(c);
				}
			}
			touching = nowTouching;
			foreach (Collider trigger in entered)
			{
				Engine.SendTriggerEnter(trigger.gameObject, this);
				Engine.SendTriggerEnter(go, trigger);
			}
			return flags;
		}
	}

	// Falls under gravity each frame unless kinematic and is stopped by solid boxes; on its first
	// contact with one, OnCollisionEnter goes to the behaviours of both objects.
	public class Rigidbody : Component
	{
		public bool isKinematic;
		private Vector3 velocity;
		private List<Collider> touching = new List<Collider>();

		internal void Advance(float deltaTime)
		{
			if (isKinematic || collider == null || !collider.Live)
			{
				return;
			}
			velocity += new Vector3(0f, -9.81f, 0f) * deltaTime;
			Vector3 motion = velocity * deltaTime;
			List<Collider> met = new List<Collider>();
			CollisionFlags flags;
			Vector3 moved = collider.Sweep(motion, out flags, met);
			transform.position += moved;
			for (int axis = 0; axis < 3; axis++)
			{
				if (moved[axis] != motion[axis])
				{
					velocity[axis] = 0f;
				}
			}
			foreach (Collider c in met)
			{
				if (!touching.Contains(c))
				{
					Engine.SendCollisionEnter(c.gameObject, go);
					Engine.SendCollisionEnter(go, c.gameObject);
				}
			}
			touching = met;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		// The nearest enabled box (triggers too) the ray meets within distance; as in Unity, a box
		// the ray starts inside is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in Engine.colliders)
			{
				if (!c.Live)
				{
					continue;
				}
				Vector3 min;
				Vector3 max;
				c.GetBox(out min, out max);
				float near = float.MinValue;
				float far = distance;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float o = ray.origin[axis];
					float d = ray.direction[axis];
					if (Math.Abs(d) < 1E-08f)
					{
						if (o < min[axis] || o > max[axis])
						{
							near = float.MaxValue;
						}
						continue;
					}
					float t1 = (min[axis] - o) / d;
					float t2 = (max[axis] - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0f && near <= far && (!hit || near < hitInfo.distance))
				{
					hit = true;
					hitInfo.collider = c;
					hitInfo.distance = near;
					hitInfo.point = ray.origin + ray.direction * near;
				}
			}
			return hit;
		}
	}
}
