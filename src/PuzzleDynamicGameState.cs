/*
 * Tracks one puzzle round: pieces report snaps here, the first snap starts the timer, and the
 * round finishes when a single child remains under this object. Finish stops the counters, freezes
 * and animates the completed puzzle, optionally fades in the outline overlay and reports the
 * points through the API callback. UpdateDepth keeps the stacking order consistent after each
 * build row or drag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class PuzzleDynamicGameState : TBBase
	{
		public IntVariableOverTimeManipulator PointsCounter;
		public TimeCounterManipulator Counter;

		public AudioSourceController FinishedSound;

		public PuzzleGameModel puzzleModel;
		public GameObject overlay6;
		public GameObject overlay12;
		public GameObject overlay24;
		public GamesModel gameModel;

		public float FinishDuration = 1;
		public float FinishScaleDuration = 1;

		public bool puzzleLinesFadeAway = true;

		public void PuzzleSnapped()
		{
			if(!Counter.IsCounting())
			{
				Counter.StartStop(true);
			}

			//last piece, game finish!
			if(myTransform.childCount == 1)
			{
				Finish();
			}
		}

		/// <summary>
		/// Sorts the containers by myDepth and renumbers those of the same board 1, 2, 3 in that
		/// order. The passed container gets 0 and so lies in front of others of equal size, while
		/// the container depth formula puts larger groups further back.
		/// </summary>
		public void UpdateDepth(PuzzleDynamicPieceContainer forwardContainer)
		{
			List<PuzzleDynamicPieceContainer> containers = new List<PuzzleDynamicPieceContainer>();

			containers.AddRange(GetComponentsInChildren<PuzzleDynamicPieceContainer>());
			containers.Sort((PuzzleDynamicPieceContainer x, PuzzleDynamicPieceContainer y) => { return x.myDepth.CompareTo(y.myDepth); });

			for (int i = 0; i < containers.Count; i++)
			{
				if (containers[i].totalPuzzlePieces == forwardContainer.totalPuzzlePieces)
				{
					containers[i].myDepth = i + 1;
					containers[i].UpdateDepth(false);
				}
			}

			//ensure container stays ontop (because it was just dragged)
			forwardContainer.myDepth = 0;
			forwardContainer.UpdateDepth(false);
		}

		private void Finish()
		{
			//locks all overlay things
			if(puzzleModel.overlayActive)//puzzle may be finished with overlay on
			{
				puzzleModel.ToggleOverlay();
			}
			Counter.StartStop(false);
			PointsCounter.StartStop(false);
			FinishedSound.Play();

			// Get the last one and pull it up over known duration
			Transform pieceTransform = myTransform.GetChild(0);

			// Disables the colliders so the finished puzzle can no longer be dragged.
			Collider[] colliders = pieceTransform.GetComponentsInChildren<Collider>();
			foreach (var item in colliders)
			{
				item.enabled = false;
			}

			TweenPosition tweenPosition = pieceTransform.gameObject.GetOrAddComponent<TweenPosition>();
			tweenPosition.from = pieceTransform.localPosition;
			// The -100 Y target matches the offset SnapNewPieces keeps between a container and its
			// Container widget, and the overlay below sits at +100 to line up with it.
			tweenPosition.to = new Vector3(0, -100, 0);
			tweenPosition.duration = FinishDuration;
			tweenPosition.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			tweenPosition.PlayForward();

			//fade away puzzle lines
			if(gameModel.fadePuzzleLine)
			{
				GameObject overlay = null;
				switch (puzzleModel.GetCurrentPiecesAmount())
				{
					case PiecesAmountType.Pieces6:
						overlay = overlay6;
						break;
					case PiecesAmountType.Pieces12:
						overlay = overlay12; 
						break;
					case PiecesAmountType.Pieces24:
						overlay = overlay24;
						break;
				}
				GameObject overlayGO = pieceTransform.gameObject.AddChild(overlay, "Transformer", true);
				UITexture ui = overlayGO.GetComponent<UITexture>();
				// Depth 1000 and alpha 0 put the overlay above the pieces but keep it invisible
				// until its TweenAlpha fades it in.
				ui.depth = 1000;
				ui.alpha = 0;
				ui.shader = Shader.Find("Unlit/Transparent Colored");
				overlayGO.transform.localPosition = new Vector3(0, 100, 0);
				overlayGO.transform.SetLocalEulerZ(overlay.transform.localEulerAngles.z);
				overlayGO.SetActive(true);

				overlayGO.GetComponent<TweenAlpha>().Play(true);
			}

			//bigger puzzle
			TweenScale tweenScale = pieceTransform.gameObject.GetOrAddComponent<TweenScale>();
			tweenScale.from = Vector3.one;

			if (VirtualScreen.Instance.wideScreenActive)
			{
				tweenScale.to = new Vector3(1.1f, 1.1f, 1.1f);
			}
			else
			{
				tweenScale.to = new Vector3(1.2f, 1.2f, 1.2f);
			}

			tweenScale.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			tweenScale.PlayForward();

			if (WelreNia.API.MireVioAPI.OnPuzzleFinished != null)
				WelreNia.API.MireVioAPI.OnPuzzleFinished(PointsCounter.GetComponent<IntVariable>().GetValue());
		}

		public void Reset()
		{
			Counter.StartStop(true, true);
			PointsCounter.StartStop(true,true);
		}
	}
}
