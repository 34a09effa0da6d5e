/*
 * Page-curl transition. The current-page screenshot goes on both the curling page and the flat
 * page. The next-page screenshot then replaces the flat page on a forward flip, or the curling
 * page on a backward one. On start, the controller plays the flip sound, fits the planes and curl
 * position to the screen, and starts the curl unless its animation is already playing. OnPageFlip,
 * reached through PageFlipHelper, clears all page textures and tells the model the change is
 * finished.
 */
using UnityEngine;

namespace WelreNia
{
	public class PageFlipController : BaseTransitionController
	{
		[SerializeField]
		PageCurl curler;
		[SerializeField]
		GameObject activateHelper;
		[SerializeField]
		AudioSourceController audioController;

		public Renderer curlRenderer;
		public Renderer nonCurlRenderer;

		public FitPlaneToScreen curlFit;
		public FitPlaneToScreen nextPageFit;

		public PositionToScreen curlPosition;

		Animation curlAnimation;

		protected override void Init()
		{
			base.Init();

			if (curler == null)
			{
				curler = GetComponentInChildren<PageCurl>();
			}

			activateHelper.SetActive(false);
		}

		void FillCurlPage(Texture tex)
		{
			// These are shared materials, so the change reaches every renderer that uses them.
			// Slot 0 gets the page image and slot 1 is cleared.
			curlRenderer.sharedMaterials[0].mainTexture = tex;
			curlRenderer.sharedMaterials[1].mainTexture = null;
		}

		void FillNonCurlPage(Texture tex)
		{
			nonCurlRenderer.sharedMaterial.mainTexture = tex;
		}

		Animation GetCurlAnimation()
		{
			if (curlAnimation == null)
			{
				curlAnimation = curler.GetComponent<Animation>();
			}

			return curlAnimation;
		}


		public void OnPageFlip()
		{
			activateHelper.SetActive(false);

			curlRenderer.sharedMaterials[0].mainTexture = null;
			curlRenderer.sharedMaterials[1].mainTexture = null;
			nonCurlRenderer.sharedMaterial.mainTexture = null;

			// The base TweenFinished is not used here; the curl's end, through OnPageFlip,
			// finishes the change.
			sceneChangeModel.SceneChangeFinished();
		}

		protected override void ReceiveCurrentScreenshot(Texture tex)
		{
			base.ReceiveCurrentScreenshot(tex);
			FillCurlPage(tex);
			FillNonCurlPage(tex);
			// The curl is reset for the flip direction before the helper object is shown.
			curler.Reset(sceneChangeModel.IsForward());
			activateHelper.SetActive(true);

			curlFit.Fit();
			nextPageFit.Fit();
			curlPosition.relativeScreenPosition = VirtualScreen.Instance.RelativeVirtualScreenPos();
			curlPosition.Fit();
		}

		protected override void ReceiveNextScreenshot(Texture tex)
		{
			base.ReceiveNextScreenshot(tex);

			if (sceneChangeModel.IsForward())
			{
				FillNonCurlPage(tex);
			}
			else
			{
				FillCurlPage(tex);
			}
		}

		protected override void ChangeStarted()
		{
			base.ChangeStarted();

			AudioPitchModule pitch = audioController.GetComponent<AudioPitchModule>();

			if (pitch)
			{
				// The pitch is randomised only when the audio object has a pitch module.
				pitch.RandomizePitch(0.1f);
			}

			audioController.Play(false);

			activateHelper.SetActive(true);

			curlFit.Fit();
			nextPageFit.Fit();
			curlPosition.relativeScreenPosition = VirtualScreen.Instance.RelativeVirtualScreenPos();
			curlPosition.Fit();

			if (GetCurlAnimation() != null && !GetCurlAnimation().isPlaying)
			{
				// The curl starts only if its Animation exists and is idle, so a flip already
				// running is not restarted.
				curler.Flip(!sceneChangeModel.IsForward());
			}
		}
	}
}
