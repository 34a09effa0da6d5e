/*
 * Lets the user scratch away a covering sprite. On activation it creates a white mask texture the
 * size of the sprite and sets it as the panel's clip texture. Pointer events from a
 * WidgetInputPosition then paint clear lines into the mask between successive texture positions.
 * On release it fires the stop trigger and measures the percentage of fully transparent pixels.
 * Above completeUnit, the mask is filled clear and scratching is turned off. Handlers are attached
 * in Init and detached in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class ScratchHelper : TBBase
	{
		#region public members
		public BaseTrigger scratchStartedTrigger;
		public BaseTrigger scratchStoppedTrigger;
		
		public UIPanel scratchPanel;
		public UniformScalePanelWrapper scaleWrapper;
		public UISprite scratchSprite;
		#endregion

		#region private members
		private Collider scratchCollider;
		private bool pressed;
		private bool scratchingAllowed;

		private WidgetInputPosition inputPosition;
		private Vector3 currentPos;
		private Vector3 lastPos;
		
		private Texture2D mainTex;
		private Color scratchColor = Color.clear;
		#endregion

		public List<TBScratchAnimation> scratchAnimations = new List<TBScratchAnimation>();
		
		public float brushPercent = 10;			//Should be around 10 
		public float brushHardness = 1000f;
		/// <summary>
		/// This is a percentage from 0 to 100 of fully clear mask pixels, and it must be exceeded,
		/// not just reached.
		/// </summary>
		public float completeUnit = 60f;
		public bool ignoreTouchesAfterCompleted = true;

		public float brushWidth
		{
			// brushPercent holds the book's brushSize, the brush's diameter as a fraction of the
			// sprite width; this is the radius: a 200 pixel wide sprite with 0.2 gives 200 * 0.2 / 2 = 20.
			get { return scratchSprite.width * brushPercent / 2f; }
		}

		protected override void Init()
		{
			base.Init();
			inputPosition = GameObjectExtension.GetOrAddComponent<WidgetInputPosition>(this.gameObject);
			inputPosition.usePressedMethod = false;
			inputPosition.PositionChanged += UpdateScratch;
			inputPosition.PressedDown += PressedScratch;
			inputPosition.PressedUp += FinishedScratch;
		}

		public void ActivateScratching(bool activate)
		{
			if (scratchCollider == null)
			{
				scratchCollider = GetComponent<Collider>();
			}
				
			if(scratchCollider != null)
			{
				scratchCollider.enabled = activate;
			}	
				
			scratchingAllowed = activate;
			
			// The mask is built only once, while none exists. OnDisable drops it, so activating
			// again after a disable starts from a fresh white mask.
			if(activate && mainTex == null)
			{
				mainTex = new Texture2D (scratchSprite.width, scratchSprite.height);
				TextureDrawing.FillTexture(mainTex, Color.white);
			
				scratchPanel.clipping = UIDrawCall.Clipping.TextureMask;
				scratchPanel.clipTexture = mainTex;

                // The clip region starts at the origin and spans the sprite's full pixel size,
                // which matches the mask texture.
                scaleWrapper.originalClippingRegion = new Vector4(0, 0, scratchSprite.width, scratchSprite.height);
                scaleWrapper.CorrectingScale(true);
			}
		}

		public bool IsScratching()
		{
			return pressed;
		}

		public bool IsActive()
		{
			return scratchingAllowed;
		}

		private void PressedScratch()
		{
			if (!scratchingAllowed)
			{
				return;
			}

			// The press point is stored here so that the first painted segment starts where the
			// finger went down.
			currentPos = inputPosition.GetTexturePosition ();
			pressed = true;
			SwipeInput.dragging = true;
			
			if (scratchStartedTrigger)
			{
				scratchStartedTrigger.Ignition();
			}
		}

		private void FinishedScratch()
		{
			if (!scratchingAllowed)
			{
				return;
			}
				
			// The final position is painted before pressed is cleared and the coverage is
			// measured, so the last segment counts toward completion.
			UpdateScratch ();
			pressed = false;
			
			if (scratchStoppedTrigger)
			{
				scratchStoppedTrigger.Ignition();
			}
			checkIfMinScratchedPixelsReached();
		}

		private void UpdateScratch()
		{
			if (!scratchingAllowed)
			{
				return;
			}

			if(mainTex == null)
			{
				return;
			}

			if (!SwipeInput.dragging)
			{
				SwipeInput.dragging = true;
			}
			lastPos = currentPos;
			currentPos = inputPosition.GetTexturePosition ();
			// Each update paints only the segment between the previous and current positions, so
			// fast movement still leaves a continuous line.
			TextureDrawing.PaintLine (currentPos, lastPos, scratchColor , brushWidth , brushHardness, mainTex);
	
			// Pixel edits stay on the CPU copy until Apply uploads them to the texture.
			mainTex.Apply();
		}
		
		public void ScratchAll()
		{
			if(mainTex != null)
			{
				TextureDrawing.FillTexture(mainTex, scratchColor);
			}
		}

		public void ResetScratchedPixels()
		{
			if(mainTex != null)
			{
				TextureDrawing.FillTexture(mainTex, Color.white);
			}
			// If OnDisable has dropped the mask, there is nothing to refill, and this call builds
			// a new white one instead.
			ActivateScratching(true);
		}

		private void checkIfMinScratchedPixelsReached()
		{
			float value = getScratchedPixelsInPercentage();
			
			// For example, a 100 by 100 mask with 6100 fully clear pixels gives 61, which exceeds
			// 60 and completes. Exactly 6000 clear pixels gives 60, which does not.
			if (value > completeUnit)
			{
				ScratchAll();
				ActivateScratching(false);
				// When touches are wanted after completion, the collider is turned back on.
				// Scratching itself stays off, so the handlers still return early.
				if(scratchCollider != null && !ignoreTouchesAfterCompleted)
				{
					scratchCollider.enabled = true;
				}
			}
		}

		private float getScratchedPixelsInPercentage()
		{
			if(mainTex == null)
			{
				return 0f;
			}
			Color[] pixels = mainTex.GetPixels();
			float pixelCount = 0;
			for(int i = 0; i < pixels.Length; i++)
			{
				// Only pixels with an alpha of exactly zero count, so partly cleared pixels do not
				// add to the percentage.
				if(pixels[i].a == 0.0f)
				{
					pixelCount++;
				}
			}
			return (pixelCount / pixels.Length) * 100;
		}

		void OnDisable()
		{
			mainTex = null;
		}

		void OnDestroy()
		{
			mainTex = null;
			inputPosition.PositionChanged -= UpdateScratch;
			inputPosition.PressedDown -= PressedScratch;
			inputPosition.PressedUp -= FinishedScratch;
		}
	}
}
