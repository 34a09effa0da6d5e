/*
 * Builds a jigsaw board from one of three overlay textures, chosen by the configured maximum piece
 * count. CreateBoard picks the image, loads the edge masks and searches for the grid whose pieces
 * are closest to square. It then creates one piece per cell at a random spot between two border
 * anchors and gives each piece a slice of the image. Every piece is linked to its left and upper
 * neighbours with paired snappers and matching bump masks. TryCreatingBoard clears the earlier
 * board first and defers the build to Update while old children remain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class PuzzleBoardDynamicFactory : BoardFactory
	{
		/// <summary>
		/// The thresholds "below 12" and "below 30" pieces pick the 6, 12 or 24 texture, the same
		/// way in every method below.
		/// </summary>
		public UITexture overlayTexture6;
		public UITexture overlayTexture12;
		public UITexture overlayTexture24;

		public string quality = "_sd";

		public string SDSuffix = "_sd";

		public string HDSuffix = "_hd";

		public BookModel bookModel;
		public PuzzleGameModel puzzleModel;

		public GameObject PuzzlePiecePrefab;

		public PuzzleDynamicGameState GameState;

		public AudioSourceController ClickSound;

		/// <summary>
		/// Grid result; the factors are the column or row count divided by three, and pieceWidth
		/// and pieceHeight are three cells wide and high.
		/// </summary>
		private int widthAmount = 3;
		private int heightAmount = 3;
		private float widthFactor = 0.33f;
		private float pieceWidth = 1;
		private float heightFactor = 0.33f;
		private float pieceHeight = 1;
		private float imageWidth = 1;
		private float imageHeight = 1;

		private Texture connectorUp;
		private Texture invertedConnectorUp;
		private Texture maskUp;
		private Texture connectorRight;
		private Texture invertedConnectorRight;
		private Texture maskRight;
		private Texture pictureTex;

		public TCAnchor TopLeftBorder;
		public TCAnchor BottomRightBorder;
		public bool usesMovie;
		public bool textureFlipped;

		/// <summary>
		/// Set when destroying the pieces still leaves children behind; Update builds the board
		/// once the transform is empty.
		/// </summary>
		private bool waitingForOldBoardDestroyed;

		private float rotation;

		public override void CreateBoard()
		{
			base.CreateBoard();

			// The template is deactivated so the pieces cloned from it stay inactive until
			// configured, and their OnEnable then resizes colliders and containers with the final
			// sizes.
			PuzzlePiecePrefab.SetActive(false);
			PuzzleBoardDynamicConfig config = Config as PuzzleBoardDynamicConfig;

			// Nothing is built unless Config is a PuzzleBoardDynamicConfig.
			if (config)
			{
				//innen ausrichten
				TopLeftBorder.RePosition();
				BottomRightBorder.RePosition();

				//load puzzle picture
				LoadPuzzleImageAndSet(config.maxPieces);

				//load masks for the edges
				LoadMaskTextures();

				//set width and height depending on what amount (6 or 12 or 24 amounts)
				SetWidthAndHeight(config.maxPieces);

				CalculatePieceAmountPerRowAndColumn(imageWidth, imageHeight, config.minPieces, config.maxPieces);
				List<PuzzleDynamicPiece> pieces = new List<PuzzleDynamicPiece>();

				// n is the running cell index, j * widthAmount + i, and matches the piece's
				// position in the pieces list.
				int n = 0;
				for (int j = 0; j < heightAmount; j++)
				{
					for (int i = 0; i < widthAmount; i++)
					{
						GameObject piecePrefab = myTransform.gameObject.AddChild(PuzzlePiecePrefab, false);
						piecePrefab.name = "Piece_" + i + "_" + j;
						float x = Random.Range(TopLeftBorder.transform.position.x, BottomRightBorder.transform.position.x);
						float y = Random.Range(BottomRightBorder.transform.position.y, TopLeftBorder.transform.position.y);
						piecePrefab.transform.position = new Vector3(x, y, 0);

						PuzzleDynamicPieceContainer pieceContainer = piecePrefab.GetComponent<PuzzleDynamicPieceContainer>();

						// This is the initial stacking order; j * i is zero for the whole first
						// row and column, and GameState.UpdateDepth renumbers it after each row.
						pieceContainer.myDepth = j * i;
						// UpdateDepth renumbers only containers that carry the same total, and the
						// container depth formula multiplies by it.
						pieceContainer.totalPuzzlePieces = (widthAmount * heightAmount);

						PuzzleDynamicPiece piece = piecePrefab.GetComponentInChildren<PuzzleDynamicPiece>(true);

						piece.myTransform.SetLocalEulerZ(rotation);

						// The widget is one cell in size, while the textured sprite is three cells
						// wide and high, which leaves one cell of margin on every side.
						piece.SetPieceSize((int)(pieceWidth / 3), (int)(pieceHeight / 3), (int)pieceWidth, (int)pieceHeight);
						// Scale and offset show three cells of the image centred on cell (i, j).
						// With 4 columns the scale is 0.75 and the x offset for i = 0 is about
						// -0.25, one cell left of the image edge.
						Vector2 scale = new Vector2(1 / widthFactor, 1 / heightFactor);
						Vector2 offset = new Vector2((0.33f / widthFactor) * i - (0.33f / widthFactor), (0.33f / heightFactor) * j - (0.33f / heightFactor));

						if (usesMovie)
						{
							RefTextureFromUITexture refTexture = piece.gameObject.GetOrAddComponent<RefTextureFromUITexture>();
							// Movie mode takes its frames from the same overlay the image branch
							// would pick, copied onto the piece's texture by
							// RefTextureFromUITexture.
							if (config.maxPieces < 12)
							{
								refTexture.takeTexture = overlayTexture6;
							}
							else if (config.maxPieces < 30)
							{
								refTexture.takeTexture = overlayTexture12;
							}
							else
							{
								refTexture.takeTexture = overlayTexture24;
							}
							refTexture.setTexture = piece.uiTexture;
							refTexture.SetTexture();

							piece.SetTexture(refTexture.takeTexture.mainTexture, maskUp, maskRight, scale, offset, textureFlipped);
						}
						else
						{
							piece.SetTexture(pictureTex, maskUp, maskRight, scale, offset, textureFlipped);

						}
						piece.snapSound = ClickSound;
						piece.snappingTreshold = config.snappingTreshold;
						

						if (pieces != null && pieces.Count > 0)//at least one neighbor
						{
							//set field neighbors
							//left piece
							if (n % widthAmount != 0)//not first
							{
								//set reference between pieces, to have the ability to combine it later
								AssignPuzzleNeighbors(piece, pieces[pieces.Count - 1], false);
							}
							// From the second row on, the entry widthAmount places back is the
							// piece directly above.
							if (pieces.Count >= widthAmount)
							{
								//set reference between pieces, to have the ability to combine it later
								AssignPuzzleNeighbors(piece, pieces[n - widthAmount], true);
							}
						}

						pieces.Add(piece);
						n++;
						
						piecePrefab.SetActive(true);
					}
					// Runs once per row, renumbering all containers built so far and putting the
					// first piece's container in front.
					GameState.UpdateDepth(pieces[0].gameObject.GetComponentInParent<PuzzleDynamicPieceContainer>());
				}

				// Only the factory's references are dropped; the piece materials keep the textures
				// already assigned to them.
				UnloadTextures();
			}
		}

		private void SetWidthAndHeight(int maxPieces)
		{
			float w = 1;
			float h = 1;
			if (maxPieces < 12)
			{
				w = overlayTexture6.width;
				h = overlayTexture6.height;
			}
			else if (maxPieces < 30)
			{
				w = overlayTexture12.width;
				h = overlayTexture12.height;
			}
			else
			{
				w = overlayTexture24.width;
				h = overlayTexture24.height;
			}

			imageWidth = w;
			imageHeight = h;
		}

		/// <summary>
		/// Picks the image and its rotation by the same thresholds, and falls back to the 12-piece
		/// overlay if the chosen one has no texture.
		/// </summary>
		private void LoadPuzzleImageAndSet(int maxPieces)
		{
			pictureTex = null;
			if (maxPieces < 12)
			{
				pictureTex = overlayTexture6.mainTexture;
				rotation = overlayTexture6.transform.localEulerAngles.z;
			}
			else if (maxPieces < 30)
			{
	            pictureTex = overlayTexture12.mainTexture;
				rotation = overlayTexture12.transform.localEulerAngles.z;
			}
			else
			{
	            pictureTex = overlayTexture24.mainTexture;
				rotation = overlayTexture24.transform.localEulerAngles.z;
			}

            if (pictureTex == null)
            {
                pictureTex = overlayTexture12.mainTexture;
                rotation = overlayTexture12.transform.localEulerAngles.z;
            }
		}

		private void LoadMaskTextures()
		{
			quality = ReaderUtils.IsHD() ? HDSuffix : SDSuffix;

			connectorUp = Resources.Load<Texture>("Textures/Puzzle/ConnectorUp" + quality);
			invertedConnectorUp = Resources.Load<Texture>("Textures/Puzzle/InverseConnectorUp" + quality);
			maskUp = Resources.Load<Texture>("Textures/Puzzle/NoConnectorUp" + quality);
			connectorRight = Resources.Load<Texture>("Textures/Puzzle/ConnectorRight" + quality);
			invertedConnectorRight = Resources.Load<Texture>("Textures/Puzzle/InverseConnectorRight" + quality);
			maskRight = Resources.Load<Texture>("Textures/Puzzle/NoConnectorRight" + quality);
		}

		private void UnloadTextures()
		{
			connectorUp = null;
			invertedConnectorUp = null;
			maskUp = null;
			connectorRight = null;
			invertedConnectorRight = null;
			maskRight = null;
			pictureTex = null;
		}

		/// <summary>
		/// Links two adjacent pieces both ways, giving each a Snapper that mirrors the other's own
		/// and foreign points so either piece can detect the join. The shared edge then gets a
		/// connector mask on one side and the inverted one on the other, with a random choice of
		/// which side gets which, replacing the flat masks from SetTexture. topBottom means the
		/// neighbour lies in the previous row, and textureFlipped swaps which snap points face each
		/// other.
		/// </summary>
		private void AssignPuzzleNeighbors(PuzzleDynamicPiece puzzlePiece, PuzzleDynamicPiece neighborPiece, bool topBottom)
		{
			Snapper neighborSnapper = new Snapper();
			if (topBottom)
			{
				if (textureFlipped)
				{
					neighborSnapper.ForeignPoint = neighborPiece.SnapBottom;
					neighborSnapper.OwnPoint = puzzlePiece.SnapTop;
				}
				else
				{
					neighborSnapper.ForeignPoint = neighborPiece.SnapTop;
					neighborSnapper.OwnPoint = puzzlePiece.SnapBottom;
				}
			}
			else
			{
				neighborSnapper.ForeignPoint = neighborPiece.SnapRight;
				neighborSnapper.OwnPoint = puzzlePiece.SnapLeft;
			}
			puzzlePiece.Neighbors.Add(neighborSnapper);

			Snapper puzzleSnapper = new Snapper();
			puzzleSnapper.ForeignPoint = neighborSnapper.OwnPoint;
			puzzleSnapper.OwnPoint = neighborSnapper.ForeignPoint;
			neighborPiece.Neighbors.Add(puzzleSnapper);

			//set border masks randomly, if a border or no border
			if (Random.Range(0, 2) == 0)
			{
				if(topBottom)
				{
					neighborPiece.GetMaterial().SetTexture("_MaskBumpTop", invertedConnectorUp);
					puzzlePiece.GetMaterial().SetTexture("_MaskBumpBottom", connectorUp);
				}
				else
				{
					neighborPiece.GetMaterial().SetTexture("_MaskBumpRight", invertedConnectorRight);
					puzzlePiece.GetMaterial().SetTexture("_MaskBumpLeft", connectorRight);
				}
			}
			else
			{
				if (topBottom)
				{
					neighborPiece.GetMaterial().SetTexture("_MaskBumpTop", connectorUp);
					puzzlePiece.GetMaterial().SetTexture("_MaskBumpBottom", invertedConnectorUp);
				}
				else
				{
					neighborPiece.GetMaterial().SetTexture("_MaskBumpRight", connectorRight);
					puzzlePiece.GetMaterial().SetTexture("_MaskBumpLeft", invertedConnectorRight);
				}
			}
		}

		/// <summary>
		/// Tries column and row counts from 2 to ceil(maxPieces / 2) and keeps the first grid whose
		/// product is within minPieces..maxPieces and whose sprite aspect is nearest 1. If no grid
		/// deviates by less than 1, the 3 by 3 default stays. For a 1200 by 900 image with min 6
		/// and max 12: 3 by 2 gives 0.89, then 4 by 3 gives 900 by 900, a ratio of 1, and wins.
		/// </summary>
		private void CalculatePieceAmountPerRowAndColumn(float width, float height, int minPieces, int maxPieces)
		{
			//defaults: 3 * 3 -> 9 (always 1 texture)
			widthAmount = 3;
			heightAmount = 3; 
			widthFactor = 0.33f;
			pieceWidth = width / widthFactor;
			heightFactor = 0.33f;
			pieceHeight = height / heightFactor;

			//result: next one is most nice?
			float currentDelta = 1;

			//calculate amountwidth
			int iterationCount = Mathf.CeilToInt(maxPieces / 2f);

			for (int widthAmountIterator = 2; widthAmountIterator <= iterationCount; widthAmountIterator++)//check the width
			{
				for (int heightAmountIterator = 2; heightAmountIterator <= iterationCount; heightAmountIterator++)//check the height
				{
					int currentTotalAmount = widthAmountIterator * heightAmountIterator;
					if (currentTotalAmount >= minPieces)//check minimal pieces
					{
						if (currentTotalAmount > maxPieces)//more than maximum?
						{
							// Ends the inner loop, because larger row counts only make the product
							// bigger.
							heightAmountIterator = iterationCount + 1;//exit (because it is sorted ascending the rest is too large)
						}
						else
						{
							float currentPieceWidth = width / (widthAmountIterator / 3f);
							float currentPieceHeight = height / (heightAmountIterator / 3f);
							float c1 = currentPieceWidth / currentPieceHeight;
							float c2 = Mathf.Abs(1 - c1);
							if (c2 < currentDelta)
							{
								widthAmount = widthAmountIterator;
								heightAmount = heightAmountIterator;
								widthFactor = widthAmountIterator / 3f;
								pieceWidth = currentPieceWidth;
								heightFactor = heightAmountIterator / 3f;
								pieceHeight = currentPieceHeight;
								currentDelta = c2;
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Resets the counters, then asks every existing piece to destroy its puzzle object; the
        /// new board is built at once only if that empties this transform.
        /// </summary>
        public override void TryCreatingBoard()
        {
            base.TryCreatingBoard();
            GameState.Reset();
			if (myTransform.childCount > 0)
            {
                PuzzleDynamicPiece[] puzzlePieces = GetComponentsInChildren<PuzzleDynamicPiece>();
                foreach (var item in puzzlePieces)
                {
                    item.TriggerDestroy();
                }

				if(myTransform.childCount > 0)
				{
					waitingForOldBoardDestroyed = true;
				}
				else
				{
					CreateBoard();
				}
            }
            else
            {
                CreateBoard();
            }
        }

		private void Update()
		{
			if(waitingForOldBoardDestroyed && myTransform.childCount <= 0)
			{
				waitingForOldBoardDestroyed = false;
				CreateBoard();
			}
		}
	}
}
