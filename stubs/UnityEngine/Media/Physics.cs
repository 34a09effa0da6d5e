// Stand-in for UnityEngine (engine not shipped): 3D physics components (plain holders; 3D bodies are not simulated).
using System;

namespace UnityEngine
{
	public enum PhysicMaterialCombine { Average = 0 }
	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	[Flags]
	public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotation = 112 }

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }

		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public PhysicMaterialCombine bounceCombine { get; set; }
		public PhysicMaterialCombine frictionCombine { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	// Contacts are not simulated in 3D, so no collision is ever reported.
	public class Collision
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>
		/// Both moves set the transform at once, while Unity's Rigidbody.MovePosition and
		/// MoveRotation take effect during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		// Changes the velocity as a force would over one physics step.
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force * (Time.fixedDeltaTime / Math.Max(mass, 1e-6f));
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float bounciness { get; set; }
	}

	public struct SoftJointLimitSpring
	{
		public float spring { get; set; }
		public float damper { get; set; }
	}

	public class ConfigurableJoint : Joint
	{
		public bool configuredInWorldSpace { get; set; }
		public SoftJointLimit linearLimit { get; set; }
		public SoftJointLimitSpring linearLimitSpring { get; set; }
		public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// 3D bodies are not simulated, so there is no contact to leave out.
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			if (collider1 == null || collider2 == null) throw new ArgumentNullException(collider1 == null ? nameof(collider1) : nameof(collider2));
		}
	}
}
