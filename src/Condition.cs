/*
 * Base condition that grants nothing; subclasses override isGranted.
 */
using UnityEngine;

namespace WelreNia
{
	public class Condition : TBBase
	{
		public virtual bool isGranted()
		{
			return false;
		}
	}
}
