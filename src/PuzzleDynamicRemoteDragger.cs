/*
 * Forwards press and drag events from a piece to the UIDragObject above it, so dragging any piece
 * moves its whole container. Each drag start and end tries to snap neighbouring groups. The start
 * lifts the group to depth 100, and the end lets the game state renumber depths with this
 * container in front.
 */
using UnityEngine;

namespace WelreNia
{
	public class PuzzleDynamicRemoteDragger : TBBase
	{
		UIDragObject dragObject;

		private void OnPress(bool pressed)
		{
			dragObject = gameObject.GetComponentInParent<UIDragObject>();
			if (dragObject)
			{
					dragObject.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
			}
		}

		private void OnDrag(Vector2 delta)
		{
			dragObject = gameObject.GetComponentInParent<UIDragObject>();
			if (dragObject)
			{
					dragObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
		}

		private void OnDragStart()
		{
			PuzzleDynamicPieceContainer container = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
			if(container)
			{
				container.SnapNewPieces();
			}

			PuzzleDynamicPieceContainer pieceContainer = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
			pieceContainer.UpdateDepth(true);
		}

		private void OnDragEnd()
		{
			PuzzleDynamicGameState state = gameObject.GetComponentInParent<PuzzleDynamicGameState>();
			PuzzleDynamicPieceContainer container = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
			if (container)
			{
				container.SnapNewPieces();
			}

			state.UpdateDepth(container);
		}
	}
}
