/*
 * A minigame with two images and hotspots mirrored on both. After the base class builds the
 * hotspots over the first image, AllTexturesFinished clones the whole hotspot parent, anchors the
 * clone to the second texture and wires the cloned buttons to the same ButtonClicked. A correct
 * click selects the button and its mirror. A miss on either input widget places a wrong marker on
 * both parents. Setup destroys the previous mirror before the base class rebuilds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static WelreNia.MinigameData;

namespace WelreNia
{
	public class Spot : BaseMinigame
	{
		[Header("Specific")]
		public GameObject wrongIcon;
		public GameObject hotspotParentMirror;

		public TCAnchor secondImageAnchor;

		public WidgetInputPosition inputPosition1;
		public WidgetInputPosition inputPosition2;

		public List<ButtonViewPresenter> mirrorButtons = new List<ButtonViewPresenter>();
		
		protected override void Init()
		{
			base.Init();
			inputPosition1.PressedDown += WrongButtonClicked;
			if(inputPosition2)
				inputPosition2.PressedDown += WrongButton2Clicked;
		}

		public override void Setup(MinigameData.Game gameData, string pathToGame)
		{
			mirrorButtons.Clear();
			if (hotspotParentMirror != null)
			{
				// The old mirror holds the previous round's buttons, so it is destroyed and the
				// list cleared before new hotspots are made.
				GameObject.Destroy(hotspotParentMirror);
			}
			base.Setup(gameData, pathToGame);
		}

		protected override void AllTexturesFinished()
		{
			if (textures.Length>1)
			{
				// The second texture's collider is refreshed before the base class lays out the
				// hotspots.
				NGUITools.UpdateWidgetCollider(textures[1].gameObject);
			}
			
			base.AllTexturesFinished();
			
			if (textures.Length>1)
			{
				// The clone is made after the base call so it contains the freshly built buttons;
				// a mirror click passes its id to the same handler as the original button.
				hotspotParentMirror = hotspotParent.transform.parent.gameObject.AddChild(hotspotParent, "HotspotMirror");
				hotspotParentMirror.transform.localPosition = Vector3.zero;
				ButtonViewPresenter[] availableButtonsMirror = hotspotParentMirror.GetComponentsInChildren<ButtonViewPresenter>(true);
				foreach (ButtonViewPresenter button in availableButtonsMirror)
				{
					button.ClickedWithID += ButtonClicked;
				}

				mirrorButtons.AddRange(availableButtonsMirror);
				
				TCAnchor tempAnchor = hotspotParentMirror.GetComponent<TCAnchor>();
				if (textures.Length>1)
				{
					tempAnchor.container = textures[1].gameObject;
				}
			}

			// Adjust the secondary image according to the book aspect ratio
			if (secondImageAnchor && !bookModel.IsBookLandscape())
			{
				secondImageAnchor.side = TCAnchor.Side.BottomLeft;
				secondImageAnchor.pixelOffset = new Vector2(0, -18);
			}

			anchors.RePosition();
		}

		protected override void DoIfButtonClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			base.DoIfButtonClickCorrect(button, idNumber);
			button.Select();
			if (mirrorButtons.Count > 0)
			{
				// The mirror list is indexed by the same position as buttons.
				ButtonViewPresenter mirrorButtonPresenter = mirrorButtons[idNumber];
				mirrorButtonPresenter.Select();
			}
		}

		protected override bool CheckIfClickCorrect(ButtonViewPresenter button, int idNumber)
		{
			return !button.IsSelected;
		}

		private void WrongButtonClicked()
		{
			// The first input uses the widget's real position and the second uses its scaled
			// position.
			Vector3 tempPosition1 = (Vector3)inputPosition1.GetWidgetRealPosition();
			CreateWrongIcon(tempPosition1);
		}

		private void WrongButton2Clicked()
		{
			if(inputPosition2)
			{	
				Vector3 tempPosition2 = (Vector3)inputPosition2.GetWidgetScaledPosition();
				CreateWrongIcon(tempPosition2);
			}				
		}

		private void CreateWrongIcon(Vector3 position)
		{	
			// Once the click limit is reached, further misses place no marker and change no
			// counters.
			if (wrongAnswers + correctAnswers >= maximumCorrectAnswers)
			{
				return;
			}
			GameObject wrong = hotspotParent.AddChild(wrongIcon, "Wrong");
			wrong.transform.localPosition = new Vector3(position.x, position.y, 0);
			// A copy of the marker goes to the same local position on the mirror, so both images
			// show the miss.
			if (hotspotParentMirror)
			{
				GameObject wrongMirror = hotspotParentMirror.AddChild(wrongIcon, "WrongMirror");
				wrongMirror.transform.localPosition = new Vector3(position.x, position.y, 0);
			}
			wrongAnswers++;
			wrongSFX.GetComponent<AudioSourceController>().Play(true);

			slots.ShowSlot(false);
		}

		public override void Reset()
		{
			base.Reset();

			// Destroy all 'Wrong' objects
			List<GameObject> wrongObjs = new List<GameObject>();
			for (int i = 0; i < hotspotParent.transform.childCount; i++)
			{
				if (hotspotParent.transform.GetChild(i).gameObject.name.StartsWith("Wrong"))
				{
					wrongObjs.Add(hotspotParent.transform.GetChild(i).gameObject);
				}
			}
			// Markers on the mirror start with "WrongMirror", so the "Wrong" prefix test also
			// collects them.
			if (hotspotParentMirror)
			{
				for (int i = 0; i < hotspotParentMirror.transform.childCount; i++)
				{
					if (hotspotParentMirror.transform.GetChild(i).gameObject.name.StartsWith("Wrong"))
					{
						wrongObjs.Add(hotspotParentMirror.transform.GetChild(i).gameObject);
					}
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
