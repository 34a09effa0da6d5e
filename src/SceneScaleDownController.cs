/*
 * Scale-down transition with no behaviour of its own; the base transition controller's events and
 * tween do all the work.
 */
using UnityEngine;

namespace WelreNia
{
	public class SceneScaleDownController : BaseTransitionController
	{
	}
}
