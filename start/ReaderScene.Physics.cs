// The physics part of the reader's scene: the physics coordinator, its chamber and the tilt, the
// anchor that physics positions count from, and the pinch input of free-drag nodes.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildPhysics(GameObject ui)
		{
			// Bodies live in their own world, 32 pixels a unit, at the scene root's origin; the
			// coordinator's other references (chamber, tilt, region camera, book model) are the only
			// ones of their types and are wired.
			PhysicsSceneCoordinator physics = Add<PhysicsSceneCoordinator>(scene, "Physics");
			physics.UiRoot = uiRoot;
			physics.gameObject.AddComponent<TiltPhysics>();
			// Four walls of unit thickness that Setup stretches around the page and switches per side.
			PhysicsChamber chamber = Add<PhysicsChamber>(physics.gameObject, "Chamber");
			chamber.Top = Add<BoxCollider2D>(chamber.gameObject, "Top").transform;
			chamber.Bottom = Add<BoxCollider2D>(chamber.gameObject, "Bottom").transform;
			chamber.Left = Add<BoxCollider2D>(chamber.gameObject, "Left").transform;
			chamber.Right = Add<BoxCollider2D>(chamber.gameObject, "Right").transform;
			chamber.SceneRoot = physics.SceneRoot = Child(physics.gameObject, "PhysicsRoot").transform;
			chamber.PhysicShapeCamera = Add<Camera>(physics.gameObject, "PhysicsCamera");
			chamber.PhysicShapeCamera.orthographic = true;
			chamber.PhysicShapeCamera.enabled = false;

			// PhysicAnchor counts a node's physics position from this object: the page's centre,
			// where the chamber is centred too (the region camera, its child, shifts both alike).
			Get<TBScenePhysicsFactory>().sceneMover = Get<TBSceneCoordinator>().transform;

			// FreeDragPinchHelper reads the two-finger pinch from PinchInput, which FingerGestures'
			// recognizer beside it tells by OnPinch.
			GameObject pinch = Add<PinchInput>(scene, "PinchInput").gameObject;
			pinch.AddComponent<PinchRecognizer>();
		}
	}
}
