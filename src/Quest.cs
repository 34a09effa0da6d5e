/*
 * A minigame where the player finds hotspots on an image. The first click on an unselected hotspot
 * counts as correct and selects it; a later click on the same hotspot counts as wrong through the
 * base flow. A press elsewhere in the input widget places a wrong marker at that point and counts
 * a miss. Reset destroys those markers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static WelreNia.MinigameData;

namespace WelreNia
{
	public class Quest : BaseMinigame
	{
		[Header("Specific")]
		public GameObject wrongIcon;
		public WidgetInputPosition inputPosition;

		protected override void Init()
		{
			base.Init();
			inputPosition.PressedDown += WrongButtonClicked;
		}

		protected override bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			// An already selected hotspot makes a repeat click count as wrong.
			return !button.IsSelected;
		}

		protected override void DoIfButtonClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			base.DoIfButtonClickCorrect(button, idNumber);
			button.Select();
		}

		private void WrongButtonClicked()
		{
			// Once the click limit is reached, further misses place no marker and change no
			// counters.
			if (wrongAnswers + correctAnswers >= maximumCorrectAnswers)
			{
				return;
			}
			GameObject wrong = hotspotParent.AddChild(wrongIcon, "Wrong");
			Vector3 tempPosition = (Vector3)inputPosition.GetWidgetScaledPosition();
			wrong.transform.localPosition = new Vector3(tempPosition.x, tempPosition.y, 0);
			wrongAnswers++;
			wrongSFX.GetComponent<AudioSourceController>().Play(true);

			slots.ShowSlot(false);
		}

		public override void Reset()
		{
			base.Reset();

			// Destroy all 'Wrong' objects
			List<GameObject> wrongObjs = new List<GameObject>();
			// Markers are found by their "Wrong" name prefix, gathered first and destroyed in a
			// second pass.
			for (int i = 0; i < hotspotParent.transform.childCount; i++)
			{
				if (hotspotParent.transform.GetChild(i).gameObject.name.StartsWith("Wrong"))
				{
					wrongObjs.Add(hotspotParent.transform.GetChild(i).gameObject);
				}
			}
			for (int i = 0; i < wrongObjs.Count; i++)
			{
				if (wrongObjs[i])
				{
					Destroy(wrongObjs[i]);
				}
			}
		}
	}
}
