/*
 * Destroys the referenced object when assigned and completes; Unity removes it at the end of the
 * frame.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class DestroyCommand : Command
	{
		public GameObject Gameobject;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);
			if (Gameobject)
			{
				UnityEngine.Object.Destroy(Gameobject);
			}
			Complete(true);
		}
	}
}
