/*
 * Grants when the transform's screen-space projection lies in front of the camera and inside a
 * rectangle sized like the virtual screen widget.
 */
using System;
using UnityEngine;

namespace WelreNia {
public class CanBeVisibleCondition : Condition {

	public Transform transformToBeChecked;

	public Camera checkingCamera;

	public Rect screenRect = new Rect();

	// Use this for initialization
	protected override void Init () {
		base.Init ();
		// Sized once at Init, so later changes to the widget's size are not seen.
		screenRect = new Rect(0f, 0f, VirtualScreen.Instance.screenWidget.width, VirtualScreen.Instance.screenWidget.height);
	}
	
	public override bool isGranted () {
		Vector3 position = checkingCamera.WorldToScreenPoint(transformToBeChecked.position);
		// behind the camera -> not visible
		if (position.z < 0) {
			return false;
		}
		return screenRect.Contains (position);
	}
}
}
