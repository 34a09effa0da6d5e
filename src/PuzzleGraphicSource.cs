/*
 * Chooses and loads the background for each puzzle size, either a bundled texture or movie or a
 * live web texture, and shows it on the matching underlay widget. SetDefaultSources fills
 * defaultSources per index; LoadDefault or LoadLive then load, and their callbacks size the
 * underlays and raise onSourceReady. defaultSources, textureLoader, movieLoader, underlays and
 * updateMovie are indexed in parallel.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class PuzzleGraphicSource : TBBase
	{
		public Action onSourceReady;

		private int currentLoadIndex;
		private BaseSingleAssetLoader currentSource_Backingfield;
		public BaseSingleAssetLoader currentSource { get { return currentSource_Backingfield; } }

		public BookModel bookModel;

		public BaseSingleAssetLoader[] defaultSources;
		public SingleTextureLoader[] textureLoader;
		public SingleMovieLoader[] movieLoader;
		public SingleWebTextureLoader webLoader;

		public UITexture[] underlays;
		/// <summary>
		/// True for an index whose loaded source is a movie loader; Update then reassigns its
		/// texture every frame.
		/// </summary>
		public bool[] updateMovie;

		private bool fallbackIsTexture = true;

		public bool isMoviePlaying()
		{
			foreach (bool play in updateMovie)
			{
				if (play)
				{
					return true;
				}
			}

			return false;
		}

		public bool hasSound()
		{
			for (int i = 0; i < updateMovie.Length; i++)
			{
				// Only the first index flagged as a movie is checked.
				if(updateMovie[i])
					return movieLoader[i].mediaPlayer.Info.HasAudio();
			}

			return false;
		}

		#region Default Source
		public void SetDefaultSources()
		{
			for (int i = 0; i < updateMovie.Length; i++)
			{
				updateMovie[i] = false;
				defaultSources[i] = null;
			}

			for (int i = 0; i < textureLoader.Length; i++)
			{
				if (AssetExist.Instance.FileExists(textureLoader[i].pathToTexture))
				{
					defaultSources[i] = textureLoader[i];
					// Index 0's result sets the fallback type for later indices that have neither
					// asset, and these reuse index 0's path; if index 0 has a texture and index 2
					// has nothing, index 2 loads index 0's texture.
					if (i == 0) fallbackIsTexture = true;
					continue;
				}
				else
				{
					if (i == 0) fallbackIsTexture = false;
					if (AssetExist.Instance.FileExists(movieLoader[i].pathToTexture))
					{
						defaultSources[i] = movieLoader[i];
						continue;
					}
					else if ( fallbackIsTexture)
					{
						defaultSources[i] = textureLoader[i];
						defaultSources[i].pathToTexture = defaultSources[0].pathToTexture;
						continue;
					}
					else
					{
						defaultSources[i] = movieLoader[i];
						defaultSources[i].pathToTexture = defaultSources[0].pathToTexture;
						continue;
					}
				}
			}
		}

		public void LoadDefault(int loadIndex)
		{
			foreach (var item in defaultSources)
			{
				item.UnloadTexture();
			}
			foreach (UITexture item in underlays)
			{
				item.transform.SetLocalEulerZ(0);
			}
			webLoader.UnloadTexture();

			currentLoadIndex = loadIndex;
			currentSource_Backingfield = defaultSources[loadIndex];
			// Removing before adding keeps a repeated load from subscribing the handler twice.
			defaultSources[loadIndex].onTextureReady -= OnDefaultLoaded;
			defaultSources[loadIndex].onTextureReady += OnDefaultLoaded;
			
			defaultSources[loadIndex].LoadTexture();
		}

		private void OnDefaultLoaded()
		{
			defaultSources[currentLoadIndex].onTextureReady -= OnDefaultLoaded;
			if (defaultSources[currentLoadIndex].isVerticalFlipped)
			{
				underlays[currentLoadIndex].flip = UIBasicSprite.Flip.Vertically;
			}
			else
			{
				underlays[currentLoadIndex].flip = UIBasicSprite.Flip.Nothing;
			}

			underlays[currentLoadIndex].mainTexture = defaultSources[currentLoadIndex].texture;

			// Pixel-perfect sizing runs with a free aspect, then the aspect is locked to the
			// height so that setting the height below scales the width to match.
			underlays[currentLoadIndex].keepAspectRatio = UIWidget.AspectRatioSource.Free;
			underlays[currentLoadIndex].MakePixelPerfect();
			underlays[currentLoadIndex].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;

			if (bookModel.IsBookLandscape())
			{
				underlays[currentLoadIndex].height = 638;
			}
			else
			{
				underlays[currentLoadIndex].height = 1268;
			}

			underlays[currentLoadIndex].ForceUpdate();

			updateMovie[currentLoadIndex] = (defaultSources[currentLoadIndex].GetComponent<SingleMovieLoader>() != null);

			if(onSourceReady != null)
			{
				onSourceReady();
			}
		}
		#endregion

		#region Live Source
		public void LoadLive(bool front)
		{
			foreach (var item in defaultSources)
			{
				item.UnloadTexture();
			}

			currentSource_Backingfield = webLoader;
			// The web texture is kept only when frontLoading is requested with the same value
			// again.
			if(webLoader.frontLoading != front)
			{
				webLoader.UnloadTexture();
			}
			webLoader.frontLoading = front;
			webLoader.onTextureReady -= OnLiveLoaded;
			webLoader.onTextureReady += OnLiveLoaded;

			webLoader.LoadTexture();
		}

		private void OnLiveLoaded()
		{
			webLoader.onTextureReady -= OnLiveLoaded;
			foreach (UITexture item in underlays)
			{
				if (webLoader.isVerticalFlipped)
				{
					item.flip = UIBasicSprite.Flip.Vertically;
				}
				else
				{
					item.flip = UIBasicSprite.Flip.Nothing;
				}
				// Counter-rotates by the source rotation; at 90 or 270 degrees width and height
				// swap, so 1280 by 720 becomes 720 by 1280.
				item.transform.SetLocalEulerZ(-webLoader.textureRotation);
				item.mainTexture = webLoader.texture;
				item.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				item.width = webLoader.actualWidth;
				item.height = webLoader.actualHeight;
				if (webLoader.textureRotation % 180 != 0)//axis swapping
				{
					int buffer = item.width;
					item.width = item.height;
					item.height = buffer;
				}
			}

			// The live texture is set directly, so the per-frame movie copy in Update is switched
			// off.
			for (int i = 0; i < updateMovie.Length; i++)
			{
				updateMovie[i] = false;
			}

			if (onSourceReady != null)
			{
				onSourceReady();
			}
		}
		#endregion

		public void Unload()// clear data
		{
			for (int i = 0; i < updateMovie.Length; i++)
			{
				updateMovie[i] = false;
				underlays[i].mainTexture = null;
				defaultSources[i].UnloadTexture();
			}
			webLoader.UnloadTexture();
		}

		private void Update()
		{
			// While the flag is set, the loader's texture is reassigned every frame so the
			// underlay follows the movie's current texture.
			if (updateMovie[currentLoadIndex])
			{
				underlays[currentLoadIndex].mainTexture = defaultSources[currentLoadIndex].texture;
			}
		}
	}
}
