/*
 * Switches the app between portrait and landscape. A request comes either as a direct call or
 * through the static flags that Update reads. SetOrientation records the current screen size and
 * forces a fixed orientation, or on desktop swaps the window size. A coroutine then waits for the
 * size to change. It re-enables auto-rotation limited to that orientation's two sides and finally
 * invokes doAfterOrientationChange.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WelreNia
{
	public class OrientationChanger : Singleton<OrientationChanger>
	{
		/// <summary>
		/// Raised by SetOrientation with the requested landscape flag on every call, whether or not
		/// the screen actually changes.
		/// </summary>
		public static Action<bool> OnOrientationChanged = null;
		/// <summary>
		/// Request flags set by DoOrientationChange and consumed by Update, so a change asked for
		/// by any code runs on this instance's next eligible frame.
		/// </summary>
		public static bool changeOrientation;
		public static bool changeToAutoLand;
		public Action doAfterOrientationChange;
		public Action<bool> onFullScreenChange;
		/// <summary>
		/// Update ignores requests until Time.frameCount reaches this value; with the default 5,
		/// frames 0 to 4 do nothing and a pending request waits.
		/// </summary>
		public int startWorkingAtFrame = 5;
		public bool EditorHelper = false;

		/// <summary>
		/// Tracks windowed versus full-screen state; when true, SetOrientation skips the desktop
		/// resolution swap.
		/// </summary>
		private bool fullScreen = false;

		/// <summary>
		/// In the editor helper path the coroutine raises showeditorButton, loops until
		/// editorWindowChanged is true, then clears both.
		/// </summary>
		private bool editorWindowChanged = false;
		private bool showeditorButton = false;

		/// <summary>
		/// Size recorded by SetOrientation; the coroutines treat any difference in width or height
		/// from it as the change having happened.
		/// </summary>
		private int	preChangeScreenWidth;
		private int preChangeScreenHeight;

		/// <summary>
		/// True only when SetOrientation forced a new orientation on a non-desktop platform;
		/// otherwise the coroutine skips its wait loop.
		/// </summary>
		private bool waitForScreenChange = false;

		protected override void Init()
		{
			base.Init();
			// Seeds the full-screen flag so the first SetOrientation call knows whether it may
			// resize the window.
			fullScreen = Screen.fullScreen;
		}

		public  void SetAutoLandscape(ScreenOrientation landscapeScreenOrientation = ScreenOrientation.LandscapeLeft)
		{
			// The fixed orientation is applied first; only after the screen has resized does
			// WaitSetAutoLandscape open auto-rotation to both landscape sides.
			Instance.waitForScreenChange = SetOrientation(true, ScreenOrientation.Portrait, landscapeScreenOrientation);
			if (Instance)
			{
				Instance.StartCoroutine("WaitSetAutoLandscape");
			}
			else
			{
				Debug.LogWarning("No OrientationBinding found in Scene");
			}
		}

		public  void SetAutoPortrait(ScreenOrientation portraitScreenOrientation = ScreenOrientation.Portrait)
		{
			Instance.waitForScreenChange = SetOrientation(false, portraitScreenOrientation, ScreenOrientation.LandscapeLeft);
			if (Instance)
			{
				Instance.StartCoroutine("WaitSetAutoPortrait");
			}
			else
			{
				Debug.LogWarning("No OrientationBinding found in Scene");
			}
		}

		private IEnumerator WaitSetAutoPortrait()
		{
			// Two end-of-frame waits let the orientation set just before take effect before the
			// size check begins.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			if (ReaderUtils.IsMobileOnly())
			{
				// Polls once per frame and ends only when width or height differs from the
				// recorded size.
				while  (waitForScreenChange)
				{
					if (Screen.width != preChangeScreenWidth)
					{
						waitForScreenChange = false;
					}
					else if (Screen.height != preChangeScreenHeight)
					{
						waitForScreenChange = false;
					}

					yield return null;
				}

				// AutoRotation limited to the two portrait sides lets the device turn upside down
				// but not back to landscape.
				Screen.orientation = ScreenOrientation.AutoRotation;

				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;

				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;

				// Only the portrait path pauses half a second before the callback.
				yield return new WaitForSeconds(0.5f);
			}
			else if (Application.isEditor && EditorHelper)
			{
				showeditorButton = true;
				while (!editorWindowChanged)
				{
					yield return null;
				}

				showeditorButton = false;
				editorWindowChanged = false;
			}

			// Reached from every branch, including desktop builds where neither branch above
			// applies.
			doAfterOrientationChange?.Invoke();
		}

		private IEnumerator WaitSetAutoLandscape()
		{
			
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			if (ReaderUtils.IsMobileOnly())
			{
				while  (waitForScreenChange)
				{
					if (Screen.width != preChangeScreenWidth)
					{
						waitForScreenChange = false;
					}
					else if (Screen.height != preChangeScreenHeight)
					{
						waitForScreenChange = false;
					}

					yield return null;
				}

				Screen.orientation = ScreenOrientation.AutoRotation;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;

				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
			}
			else if (Application.isEditor && EditorHelper)
			{
				showeditorButton = true;
				while (!editorWindowChanged)
				{
					yield return null;
				}

				showeditorButton = false;
				editorWindowChanged = false;
			}

			doAfterOrientationChange?.Invoke();
		}

		/// <summary>
		/// Immediate variants with no size wait or callback; this one is static and needs no
		/// instance.
		/// </summary>
		public static void SetAutoPort()
		{
			

			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}

		public void SetAutoLand()
		{
			
			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}

		public bool IsLandscape()
		{
			// Strict comparison, so a square 800x800 screen counts as portrait.
			return Screen.height < Screen.width;
		}

		public void LockOrientation(bool locked)
		{
			// Locking pins the current side's default orientation unless the screen is already on
			// a side of that kind; unlocking restores auto-rotation for the current side.
			if (locked)
			{
				SetOrientation(IsLandscape(), ScreenOrientation.Portrait, ScreenOrientation.LandscapeLeft);
			}
			else
			{
				if (IsLandscape())
				{
					SetAutoLandscape(ScreenOrientation.LandscapeLeft);
				}
				else
				{
					SetAutoPortrait();
				}
			}
		}

		private bool SetOrientation(bool landscape, ScreenOrientation portraitScreenOrientation = ScreenOrientation.Portrait, ScreenOrientation landscapeScreenOrientation = ScreenOrientation.LandscapeLeft)
		{
			Instance.preChangeScreenWidth = Screen.width;
			Instance.preChangeScreenHeight = Screen.height;

			bool setScreenSize = false;
			if (landscape)
			{
				// On desktop or in the editor, a windowed portrait window is turned by swapping
				// its size, e.g. 720x1280 becomes 1280x720.
				if (ReaderUtils.IsStandaloneOrEditor())
				{
					if ((!fullScreen)
						&& (Instance.preChangeScreenWidth < Instance.preChangeScreenHeight))
					{
						Screen.SetResolution(Instance.preChangeScreenHeight, Instance.preChangeScreenWidth, false);
					}
				}
				else
				{
					// Already on either landscape side, it stays and needs no wait; otherwise the
					// requested side is forced and the caller must wait for resizing.
					switch (Screen.orientation)
					{
						case ScreenOrientation.LandscapeLeft:
							Screen.orientation = ScreenOrientation.LandscapeLeft;
							setScreenSize = false;
							break;
						case ScreenOrientation.LandscapeRight:
							Screen.orientation = ScreenOrientation.LandscapeRight;
							setScreenSize = false;
							break;

						default:
							Instance.preChangeScreenWidth = Screen.width;
							Instance.preChangeScreenHeight = Screen.height;

							Screen.orientation = landscapeScreenOrientation;
							setScreenSize = true;
							break;
					}
				}
			}
			else 
			{
				if (ReaderUtils.IsStandaloneOrEditor())
				{
					if ((!fullScreen)
					&& (Instance.preChangeScreenWidth > Instance.preChangeScreenHeight))
					{
						// Mirror of the landscape case: a windowed 1280x720 window becomes
						// 720x1280.
						Screen.SetResolution(Instance.preChangeScreenHeight, Instance.preChangeScreenWidth, false);
					}
				}
				else
				{
					switch (Screen.orientation)
					{

						case ScreenOrientation.Portrait:
							Screen.orientation = ScreenOrientation.Portrait;
							setScreenSize = false;
							break;
						case ScreenOrientation.PortraitUpsideDown:
							Screen.orientation = ScreenOrientation.PortraitUpsideDown;
							setScreenSize = false;
							break;
						
						default:
							Screen.orientation = portraitScreenOrientation;
							setScreenSize = true;
							break;
					}
				}
			}

			OnOrientationChanged?.Invoke(landscape);
			return setScreenSize;
		}

		public void DoOrientationChange(bool landscape)
		{
			if (landscape)
			{
				changeOrientation = true;
				changeToAutoLand = true;
			}
			else
			{
				changeOrientation = true;
				changeToAutoLand = false;
			}
		}

		public void ChangeToFullScreen(bool fullscreenOn)
		{
			Screen.fullScreen = fullscreenOn;
			fullScreen = fullscreenOn;
		}

		private void Update()
		{
			if (Time.frameCount < startWorkingAtFrame)
				return;
			
			if (changeOrientation)
			{
				// Cleared before acting so one request triggers exactly one change.
				changeOrientation = false;

				if (changeToAutoLand)
				{
					SetAutoLandscape();
				}
				else
				{
					SetAutoPortrait();
				}
			}
		}
	}
}
