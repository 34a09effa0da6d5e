// Stand-in for UnityEngine (engine not shipped): a plain 2D physics step (velocity, gravity, TargetJoint2D; static and kinematic colliders stop dynamic bodies, axis-aligned).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }

		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		// Half size of the shape in its own (unscaled) space.
		internal virtual Vector2 LocalHalfSize { get { return Vector2.zero; } }

		// World-space axis-aligned box of the shape (rotation ignored, as the stand-in's step does).
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 h = LocalHalfSize;
				Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
				return new Bounds(c, new Vector3(Math.Abs(h.x * s.x) * 2f, Math.Abs(h.y * s.y) * 2f, 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 LocalHalfSize { get { return size * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 LocalHalfSize { get { return new Vector2(radius, radius); } }
	}

	public sealed class Rigidbody2D : Component
	{
		[NonSerialized] internal Vector2? m_MoveTo;
		[NonSerialized] internal float? m_RotateTo;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public RigidbodyType2D bodyType { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public Vector2 position { get { return transform.position; } set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { SetAngle(value); } }

		// Moves the body to the place during the next physics step.
		public void MovePosition(Vector2 position) { m_MoveTo = position; }
		public void MoveRotation(float angle) { m_RotateTo = angle; }

		internal void SetAngle(float z)
		{
			Vector3 e = transform.eulerAngles;
			transform.rotation = Quaternion.Euler(e.x, e.y, z);
		}
	}

	public class Joint2D : Behaviour
	{
	}

	// Pulls a point of its body (anchor, in the body's space) toward a world target like a damped spring.
	public sealed class TargetJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 target { get; set; }
		public bool autoConfigureTarget { get; set; } = true;
		public float frequency { get; set; } = 5f;
		public float dampingRatio { get; set; } = 1f;
		public float maxForce { get; set; } = 10000f;

		void Awake()
		{
			if (autoConfigureTarget && transform != null) target = transform.TransformPoint(new Vector3(anchor.x, anchor.y, 0f));
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		// One physics step for every body of an active object; called by EngineLoop after FixedUpdate.
		internal static void EngineFixedStep(float dt)
		{
			if (dt <= 0f) return;
			Object[] bodies = Object.EngineFindAll(typeof(Rigidbody2D), false);
			if (bodies.Length == 0) return;
			var walls = new List<Bounds>();
			foreach (Object o in Object.EngineFindAll(typeof(Collider2D), false))
			{
				var c = (Collider2D)o;
				if (!c.enabled || c.isTrigger) continue;
				Rigidbody2D body = c.attachedRigidbody;
				// Colliders on dynamic bodies never become walls, so two dynamic bodies pass
				// through each other here, while Unity's 2D physics makes them collide.
				if (body == null || body.bodyType != RigidbodyType2D.Dynamic) walls.Add(c.bounds);
			}
			foreach (Object o in bodies) Step((Rigidbody2D)o, dt, walls);
		}

		static void Step(Rigidbody2D rb, float dt, List<Bounds> walls)
		{
			if (rb.bodyType == RigidbodyType2D.Static) { rb.m_MoveTo = null; rb.m_RotateTo = null; return; }
			Transform t = rb.transform;
			Vector2 start = rb.position;
			if (rb.m_RotateTo.HasValue) { rb.SetAngle(rb.m_RotateTo.Value); rb.m_RotateTo = null; }
			if (rb.m_MoveTo.HasValue)
			{
				// The body jumps straight to the target, skipping walls, gravity, joints and
				// angular velocity for this step; Unity's MovePosition carries it there through
				// the step and still collides on the way.
				rb.position = rb.m_MoveTo.Value;
				rb.m_MoveTo = null;
				return;
			}

			Vector2 v = rb.velocity;
			float w = rb.angularVelocity;
			if (rb.bodyType == RigidbodyType2D.Dynamic)
			{
				float m = Math.Max(rb.mass, 1e-6f);
				v += gravity * (rb.gravityScale * dt);
				foreach (TargetJoint2D j in rb.GetComponents<TargetJoint2D>())
				{
					if (!j.enabled) continue;
					Vector3 a = t.TransformPoint(new Vector3(j.anchor.x, j.anchor.y, 0f));
					float omega = 2f * Mathf.PI * Math.Max(j.frequency, 0.001f);
					Vector2 accel = (j.target - new Vector2(a.x, a.y)) * (omega * omega) - v * (2f * j.dampingRatio * omega);
					float maxAccel = j.maxForce / m;
					if (accel.magnitude > maxAccel) accel = accel.normalized * maxAccel;
					v += accel * dt;
				}
			}
			RigidbodyConstraints2D k = rb.constraints;
			if ((k & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;

			Collider2D own = null;
			// Only the first enabled solid collider counts, where Unity uses every collider of the
			// body.
			if (rb.bodyType == RigidbodyType2D.Dynamic)
				foreach (Collider2D c in rb.GetComponents<Collider2D>()) if (c.enabled && !c.isTrigger) { own = c; break; }

			// Move one axis at a time; a static box in the way stops the body at its face.
			Vector2 pos = start;
			// Friction is never applied and the wall's material is ignored, unlike Unity, which
			// applies friction and combines both materials.
			float bounce = own != null && own.sharedMaterial != null ? own.sharedMaterial.bounciness : 0f;
			for (int axis = 0; axis < 2; axis++)
			{
				float delta = (axis == 0 ? v.x : v.y) * dt;
				if (delta == 0f) continue;
				Bounds before = own != null ? own.bounds : new Bounds();
				if (axis == 0) pos.x += delta; else pos.y += delta;
				rb.position = pos;
				if (own == null) continue;
				Bounds mine = own.bounds;
				foreach (Bounds wall in walls)
				{
					if (!Overlap(mine, wall) || Overlap(before, wall)) continue;
					float push = delta > 0 ? wall.min[axis] - mine.max[axis] : wall.max[axis] - mine.min[axis];
					if (axis == 0) { pos.x += push; v.x = -v.x * bounce; } else { pos.y += push; v.y = -v.y * bounce; }
					rb.position = pos;
					mine = own.bounds;
				}
			}
			rb.velocity = v;
			rb.angularVelocity = w;
			if (w != 0f) rb.SetAngle(rb.rotation + w * dt);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
		}
	}
}
