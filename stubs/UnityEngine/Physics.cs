// Stand-in for the Unity engine: plain axis-aligned box physics (colliders, the character controller, triggers, raycasts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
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
		private const float Skin = 0.01f;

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
			Vector3 min;
			Vector3 max;
			GetBox(out min, out max);
			Vector3 sweptMin = min;
			Vector3 sweptMax = max;
			Vector3 moved = Vector3.zero;
			CollisionFlags flags = CollisionFlags.None;
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				if (d == 0f)
				{
					continue;
				}
				bool blocked = false;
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
						blocked = true;
					}
					else if (d < 0f && cMax[axis] <= min[axis] + Skin && cMax[axis] > min[axis] + d)
					{
						d = Math.Min(0f, cMax[axis] - min[axis]);
						blocked = true;
					}
				}
				if (blocked)
				{
					flags |= axis != 1 ? CollisionFlags.Sides : (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above);
				}
				min[axis] += d;
				max[axis] += d;
				moved[axis] = d;
			}
			transform.position += moved;
			isGrounded = (flags & CollisionFlags.Below) != 0;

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

		// Whether two boxes overlap on every axis but skip; margin -Skin lets faces that only touch pass.
		private static bool Overlaps(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int skip, float margin)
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
