/*
 * Groups joined pieces as children, with Container as a widget recentred on their bounds.
 * SnapNewPieces absorbs neighbouring groups, and UpdateDepth gives every widget in the group one
 * drawing depth.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class PuzzleDynamicPieceContainer : TBBase
	{
		public UIWidget Container;
		public UIWidget initialPiece;

		public int myDepth;
		public int totalPuzzlePieces;

		public int Size()
		{
			return GetComponentsInChildren<PuzzleDynamicPiece>().Length;
		}

		public void SnapNewPieces()
		{
			List<PuzzleDynamicPiece> snapped = new List<PuzzleDynamicPiece>();

			PuzzleDynamicPiece[] pieces = GetComponentsInChildren<PuzzleDynamicPiece>();
			foreach (PuzzleDynamicPiece item in pieces)
			{
				snapped.AddRange(item.GetSnappingPieces());
			}

			bool change = false;
			foreach (PuzzleDynamicPiece snapper in snapped)
			{
				//parent container of piece to merge with this container
				PuzzleDynamicPieceContainer otherContainer = snapper.gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
				// After the first merge, the other group's pieces are children here, so later
				// snapped pieces from that group resolve to this container and are not merged
				// twice.
				if (otherContainer != this)
				{
					Vector3 parentDelta = snapper.snappingDelta;
					//every piece of the piece to merge must be at right position
					PuzzleDynamicPiece[] _pieces = otherContainer.GetComponentsInChildren<PuzzleDynamicPiece>();
					foreach (PuzzleDynamicPiece piece in _pieces)
					{
						piece.myTransform.position -= parentDelta;
						piece.myTransform.parent = myTransform;
					}

					//combine both Actor containers
					change = true;
					// Destroyed immediately so the board's child count already shows the merge
					// when TriggerSnapped reaches the game state.
					otherContainer.DestroyContainer();
				}
			}

			ResizeContainer();

			if (change)
			{
				// Moves this transform to the Container widget's position, 100 lower on local Y,
				// and puts Container back at (0, 100, 0). It then shifts the pieces by the same
				// delta so nothing moves on screen.
				Vector3 position = this.myTransform.localPosition;
				myTransform.position = Container.transform.position;
				//reset Y position
				myTransform.SetLocalPositionY(myTransform.localPosition.y - 100);
				//go back
				Container.transform.localPosition = new Vector3(0, 100, 0);
				//restore
				Vector3 delta = position - myTransform.localPosition;

				//Container keeps its position, thats why all childs must move their position
				PuzzleDynamicPiece[] _pieces = GetComponentsInChildren<PuzzleDynamicPiece>();
				foreach (PuzzleDynamicPiece piece in _pieces)
				{
					piece.myTransform.localPosition += delta;
				}
			}

			if (snapped != null && snapped.Count > 0)
			{
				snapped[0].TriggerSnapped();
			}
		}

		public void ResizeContainer()
		{
			// Container is switched off while measuring so that the bounds come from the piece
			// widgets.
			Container.enabled = false;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(myTransform);
			Container.enabled = true;
			Container.transform.localPosition = new Vector3(bounds.center.x, bounds.center.y, 0);
		}

		public void UpdateDepth(bool draged)
		{
			// Dragged groups draw at 100. Otherwise 3 pieces of 12 with myDepth 2 give -(36 + 2) =
			// -38, so bigger groups sit further back.
			int depth = draged ? 100 : ((Size() * totalPuzzlePieces) + myDepth) * -1;

			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			foreach (UIWidget item in widgets)
			{
				item.depth = depth;
			}
		}

		public void DestroyContainer()
		{
			DestroyImmediate(gameObject);
		}
	}
}
