using UnityEngine;
using System;
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;

namespace WelreNia
{
	/// <summary>
	/// Opens a movie from an absolute path or URL and polls each frame until it can play. Then it
	/// reports to every registered tracker.
	/// </summary>
	public class MovieLoader : TBBase
	{
		public MediaPlayer moviePlayer;
		public string path = System.String.Empty;
		public TBMovieAnimation movieAnimation;
		public bool loadingInProgress = false;
		public List<MovieLoaderTracker> movieTrackers = new List<MovieLoaderTracker>();
		private int tryedLoading;
		private bool sendAlertOnce;
		
		public void LoadMovie()
		{
			// Opens without autoplay. Loading counts as done only once Update sees a playable
			// player and a bound texture.
			moviePlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, this.path, false);
			this.tryedLoading = 0;
			this.sendAlertOnce = false;
			loadingInProgress = true;
		}
		
		public void UnloadMovie()
		{
			loadingInProgress = false;
			moviePlayer.Stop();
			moviePlayer.Rewind(false);
			moviePlayer.CloseVideo();
			if (this.movieAnimation)
			{
				this.movieAnimation.uiTexture.mainTexture = null;
			}
		}
		
		void Update()
		{
			if(loadingInProgress && moviePlayer.Control != null)
			{
				if(moviePlayer.Control.CanPlay() == false)
				{
					// Counts frames in which the player exists but cannot play yet. After 10 such
					// frames, if the player reports an error, the open is issued again and the count restarts.
					tryedLoading ++;
					if(tryedLoading >= 10 && moviePlayer.Control.GetLastError() != ErrorCode.None)
					{
						tryedLoading = 0;
						LoadMovie();
					}
				}
				else
				{
					
					tryedLoading = 0;
					if (this.movieAnimation)
					{
						if (this.movieAnimation.uiTexture.mainTexture == null)
						{
							// Rewinds to the start before binding, so the first shown frame is the
							// movie's first frame.
							moviePlayer.Control.Seek(0.0f);
							this.movieAnimation.SetTexture();
						}
						
						// SetTexture can still leave the texture null. In that case loading stays
						// in progress and this check repeats next frame.
						if(this.movieAnimation.uiTexture.mainTexture != null)
						{
							loadingInProgress = false;
							TBAnimationController[] animationControllers = GetComponentsInChildren<TBAnimationController>(true);
							TBMovieAnimation movieAnimation = null;
							foreach(TBAnimationController animationController in animationControllers) 
							{
								movieAnimation = GetComponentInChildren<TBMovieAnimation>();
								if (movieAnimation)
								{
									// Example: a 12500 ms movie gives repetitionTime 12.5, totalFrames
									// ceil(12.5) + 1 = 14 and fps 13 / 12.5, so its 13 intervals last 12.5 s.
									animationController.repetitionTime = movieAnimation.mediaPlayer.Info.GetDurationMs()/1000f;
									animationController.totalFrames = Mathf.CeilToInt(animationController.repetitionTime) + 1;
									animationController.fps = (animationController.totalFrames - 1) / animationController.repetitionTime;
								}
							}
							foreach(MovieLoaderTracker tracker in movieTrackers)
							{
								tracker.MovieLoadDidFinish();
							}
						}
					}
					else
					{
						// Without an animation the trackers are still notified, so the scene is
						// not left waiting. This happens once per load, because sendAlertOnce is
						// cleared only when a load starts.
						if (!this.sendAlertOnce)
						{
							this.sendAlertOnce = true;
							Singleton<TBValidator>.Instance.SendAlert("Movie found", "There was a movie in your scene without a movie animation. Consider replacing it with an image or adding an animation.");
							foreach(MovieLoaderTracker tracker in movieTrackers)
							{
								tracker.MovieLoadDidFinish();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Counts finish reports from its loaders and tells the scene once the count reaches the number
	/// of loaders.
	/// </summary>
	public class MovieLoaderTracker : TBBase
	{
		[SerializeField]
		private List<MovieLoader> loaders = new List<MovieLoader>();
		private int moviesLoaded;
		public TBScene scene;
		
		public void AddMovieLoader(MovieLoader loader)
		{
			// The loader keeps each tracker once, and this list keeps each loader once. Each entry
			// raises the number of reports needed.
			if (!loader.movieTrackers.Contains(this))
			{
				loader.movieTrackers.Add(this);
			}
			if (!this.loaders.Contains(loader))
			{
				this.loaders.Add(loader);
			}
		}
		
		public void RemoveMovieLoaders(MovieLoader[] movieLoaders)
		{
			this.loaders.RemoveRange(movieLoaders);
		}
		
		public void UnloadMovies()
		{
			moviesLoaded = 0;
			foreach(MovieLoader loader in loaders)
			{
				loader.UnloadMovie();
			}
		}
		
		public void LoadMovie()
		{
			moviesLoaded = 0;
			// With no loaders no report will ever arrive, so the scene is told at once.
			if (this.loaders.Count == 0)
			{
				this.scene.AllMoviesLoadDidFinish();
			}
			else
			{
				foreach(MovieLoader loader in loaders)
				{
					loader.LoadMovie();
				}
			}
		}
		
		public void MovieLoadDidFinish()
		{
			this.moviesLoaded ++;
			// Every report at or beyond the loader count calls the scene again.
			if(moviesLoaded >= loaders.Count)
			{
				this.scene.AllMoviesLoadDidFinish();
			}
		}
	}
}
