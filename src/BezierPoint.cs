/*
 * Holds one curve point as a main transform with optional handle transforms. GetControlA and
 * GetControlB return the handle's world position, or Main's when that handle is unset.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace WelreNia
{
	[System.Serializable]
	public class BezierPoint
	{
		public Transform Main;
		public Transform CtrlA;
		public Transform CtrlB;

		public float angle;

		public bool hasCtrlA()
		{
			return CtrlA != null;
		}

		public bool hasCtrlB()
		{
			return CtrlB != null;
		}

		public Vector3 GetControlA()
		{
			if (CtrlA != null)
			{
				return CtrlA.position;
			}
			else
			{
				return Main.position;
			}
		}

		public Vector3 GetControlB()
		{
			if (CtrlB != null)
			{
				return CtrlB.position;
			}
			else
			{
				return Main.position;
			}
		}
	}
}
