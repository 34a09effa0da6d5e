/*
 * Represents one puzzle piece: its textured widget, four snap points and the Snappers that link it
 * to adjacent pieces. While a group is dragged, GetSnappingPieces finds neighbours that are close
 * enough. It removes each link from both sides so a join happens once, and records the offset the
 * container then uses to align the neighbour's group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class PuzzleDynamicPiece : TBBase
	{
		public UITexture uiTexture;
		public UIWidget Widget;
		public Transform SnapTop;
		public Transform SnapBottom;
		public Transform SnapLeft;
		public Transform SnapRight;
		public GameObject puzzleGameObject;

		public AudioSourceController snapSound;
		public List<Snapper> Neighbors = new List<Snapper>();
		/// <summary>
		/// Stays at Epsilon until the factory assigns the screen-scaled value from the config.
		/// </summary>
		public float snappingTreshold = Mathf.Epsilon;
		public Vector3 snappingDelta = Vector3.zero;

		public PuzzleDynamicGameState GameState;

		public void TriggerDestroy()
		{
			if (puzzleGameObject)
			{
				DestroyImmediate(puzzleGameObject);
			}
		}

		public void TriggerSnapped()
		{
			//directly play
			snapSound.Play(false);

			// The game state is looked up in the parents and cached after the first snap.
			if (GameState == null)
			{
				GameState = gameObject.GetComponentInParent<PuzzleDynamicGameState>();
			}
			if (GameState)
			{
				GameState.PuzzleSnapped();
			}
		}

		//share one material instance
		public Material GetMaterial()
		{
			return uiTexture.material;
		}

		public void SetTexture(Texture tex, Texture upNonConnector, Texture rightNonConnector, Vector2 textureScale, Vector2 textureOffset, bool flippedVertical)
		{
			//flipped texture do vertical flip
			if(flippedVertical)
			{
				uiTexture.flip = UIBasicSprite.Flip.Vertically;
			}
			else
			{
				uiTexture.flip = UIBasicSprite.Flip.Nothing;
			}

			uiTexture.mainTexture = tex;

			// Each piece gets its own material, with flat no-connector masks on all four edges.
			// AssignPuzzleNeighbors later replaces the masks on shared edges, so outer edges stay
			// flat.
			Material material = new Material(Shader.Find("Unlit/FourWay Masked Bump"));
			material.SetTextureScale("_MainTex", textureScale);
			material.SetTextureOffset("_MainTex", textureOffset);

			material.SetTexture("_MaskBumpTop", upNonConnector);
			material.SetTexture("_MaskBumpBottom", upNonConnector);
			material.SetTexture("_MaskBumpLeft", rightNonConnector);
			material.SetTexture("_MaskBumpRight", rightNonConnector);
			uiTexture.material = material;
		}

		public void SetPieceSize(int width, int height, int spriteWidth, int spriteHeight)
		{
			uiTexture.SetDimensions(spriteWidth, spriteHeight);
			Widget.SetDimensions(width, height);

			TCAnchor[] anchors = Widget.GetComponentsInChildren<TCAnchor>(true);
			foreach (TCAnchor item in anchors)
			{
				item.RePosition();
			}
		}

		public void RemoveSnapper(Transform ownPoint, Transform foreignPoint)
		{
			// Matches are collected first and removed afterwards, because Neighbors cannot change
			// while it is being enumerated.
			List<Snapper> removeThese = new List<Snapper>();
			foreach (Snapper snapper in Neighbors)
			{
				if (snapper.OwnPoint == ownPoint && snapper.ForeignPoint == foreignPoint)
				{
					removeThese.Add(snapper);
				}
			}

			Neighbors.RemoveRange(removeThese);
		}

		public PuzzleDynamicPiece[] GetSnappingPieces()
		{
			List<PuzzleDynamicPiece> pieces = new List<PuzzleDynamicPiece>();
			List<Snapper> usedSnappers = new List<Snapper>();
			foreach (Snapper snapper in Neighbors)
			{
				if (snapper.IsNearEnough(snappingTreshold))
				{
					PuzzleDynamicPiece pieceToSnapTo = snapper.ForeignPoint.GetComponentInParent<PuzzleDynamicPiece>();
					pieceToSnapTo.RemoveSnapper(snapper.ForeignPoint, snapper.OwnPoint);
					usedSnappers.Add(snapper);
					pieces.Add(pieceToSnapTo);
					// This is the offset from this piece's snap point to the neighbour's;
					// SnapNewPieces subtracts it from the neighbour's whole group.
					pieceToSnapTo.snappingDelta = snapper.ForeignPoint.position - snapper.OwnPoint.position;
				}
			}

			Neighbors.RemoveRange(usedSnappers);
			return pieces.ToArray();
		}

		private void OnEnable()
		{
			// Runs when the factory activates the piece: it refits the collider and recentres the
			// enclosing container on its pieces.
			Widget.ResizeCollider();

			PuzzleDynamicPieceContainer pieceContainer = gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>();
			if (pieceContainer)
			{
				pieceContainer.ResizeContainer();
			}
		}
	}
}
