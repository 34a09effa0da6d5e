// The physics part of the reader's scene: the physics coordinator, its chamber and the tilt.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildPhysics(GameObject ui)
		{
			PhysicsSceneCoordinator physics = Add<PhysicsSceneCoordinator>(scene, "Physics");
			physics.UiRoot = uiRoot;
			physics.gameObject.AddComponent<TiltPhysics>();
			PhysicsChamber chamber = Add<PhysicsChamber>(physics.gameObject, "Chamber");
			chamber.Top = Add<BoxCollider2D>(chamber.gameObject, "Top").transform;
			chamber.Bottom = Add<BoxCollider2D>(chamber.gameObject, "Bottom").transform;
			chamber.Left = Add<BoxCollider2D>(chamber.gameObject, "Left").transform;
			chamber.Right = Add<BoxCollider2D>(chamber.gameObject, "Right").transform;
			chamber.SceneRoot = physics.SceneRoot = Child(physics.gameObject, "PhysicsRoot").transform;
			chamber.PhysicShapeCamera = Add<Camera>(physics.gameObject, "PhysicsCamera");
			chamber.PhysicShapeCamera.enabled = false;
		}
	}
}
