/*
 * Drives page navigation. On-screen previous and next buttons, thumbnail buttons and, in
 * single-app builds, native menu entries all call TBSceneModel. Scene-model events set up custom
 * UI, fade the UI in, show or hide the arrow buttons and keep the native scene radio groups on the
 * current page. Normal and AR scenes have separate groups: picking a scene from the group for the
 * inactive mode stores the number with ForceLastSceneNumber and toggles AR instead of loading it
 * directly. Thumbnail buttons are registered through AddThumbnailButton, and the list is cleared
 * when the submenu closes.
 */
using UnityEngine;
using System.Collections.Generic;
using TBNativeMenu;

namespace WelreNia
{
	public class TBSceneController : TBBase
	{
		[Header("NativeMenu UI Elements")]
		public TBNativeMenuBarRoot nativeMenuRoot;
		public TBNativeMenuEntry previousNativeButton;
		public TBNativeMenuEntry nextNativeButton;
		public TBNativeMenuEntry reloadNativeButton;
		public TBNativeMenuRadioButtonParent sceneNativeButton;
		public TBNativeMenuRadioButtonParent arSceneNativeButton;

		[Header("NGUI UI Elements")]
		public ButtonViewPresenter previousPageButton;
		public ButtonViewPresenter nextPageButton;
		public ButtonViewPresenter freezeCameraButton;

		[Header("Models")]
		public TBSceneModel sceneModel;
		public ARModel arModel;
		public NavbarModel navbarModel;
		public GlobalUIModel globalModel;
		public SimulatorViewModel viewModel;

		private List<ButtonViewPresenter> thumbnailButtons = new List<ButtonViewPresenter>();

		protected override void Init()
		{
			base.Init();

			// The native menu is wired only in single-app builds; the page handlers below apply
			// the same check before touching the native groups.
			if (ReaderUtils.IsSingleApp())
			{
				previousNativeButton.Clicked += sceneModel.LoadPreviousScene;
				nextNativeButton.Clicked += sceneModel.LoadNextScene;
				reloadNativeButton.Clicked += sceneModel.ReloadScene;
				sceneNativeButton.Clicked += SceneClicked;
				arSceneNativeButton.Clicked += ARSceneClicked;

				nativeMenuRoot.nativeMenuInitialized += NativeMenuInitialized;
				viewModel.OnMenusClickable += MenusClickable;
			}

			previousPageButton.Clicked += PreviousClicked;
			nextPageButton.Clicked += NextClicked;

			navbarModel.OnSubMenuChanged += SubmenuChanged;
			sceneModel.OnNormalPageChanged += NormalPageChanged;
			sceneModel.OnARPageChanged += ARPageChanged;
			sceneModel.OnSceneButtonChanged += SceneButtonChanged;
		}

		private void NativeMenuInitialized()
		{
			// Starts from the model's last scene numbers. A recorded SimulatorViewModel.lastScene
			// (not -1) overrides the group of the mode that was active; for example, lastScene 3
			// with arWasActive set puts the AR group on 3 and leaves the normal group on
			// lastNormalSceneNumber.
			int arIndex = sceneModel.lastARSceneNumber;
			int normalIndex = sceneModel.lastNormalSceneNumber;
			if(SimulatorViewModel.lastScene != -1)
			{
				if(SimulatorViewModel.arWasActive)
				{
					arIndex = SimulatorViewModel.lastScene;
				}
				else
				{
					normalIndex = SimulatorViewModel.lastScene;
				}
			}

			arSceneNativeButton.UpdateToIndex(arIndex);
			sceneNativeButton.UpdateToIndex(normalIndex);
		}

		private void PreviousClicked()
		{
			sceneModel.LoadPreviousScene();
		}

		private void NextClicked()
		{
			sceneModel.LoadNextScene();
		}

		private void SceneClicked(string scene)
		{
			// The radio entry's ID must be an integer string for int.Parse.
			int sceneNumber = int.Parse(scene);

			// While AR is active, the number is stored first and AR is toggled off, so the model
			// picks the scene up when it switches modes.
			if (arModel.IsARActive())
			{
				sceneModel.ForceLastSceneNumber(sceneNumber);
				arModel.ToggleAR();
			}
			else
			{
				sceneModel.LoadSpecificScene(sceneNumber);
			}
		}

		private void ARSceneClicked(string scene)
		{
			int sceneNumber = int.Parse(scene);

			if (!arModel.IsARActive())
			{
				sceneModel.ForceLastSceneNumber(sceneNumber);
				arModel.ToggleAR();
			}
			else if (arModel.arSceneCount > 1)
			{
				sceneModel.LoadSpecificScene(sceneNumber);
			}
		}

		private void NormalPageChanged(int pageNumber)
		{
			sceneModel.SetupCustomUI();
			globalModel.FadeUIIn();

			if (ReaderUtils.IsSingleApp())
			{
				sceneNativeButton.UpdateToIndex(pageNumber);
			}
		}

		private void ARPageChanged(int pageNumber)
		{
			sceneModel.SetupCustomUI();
			globalModel.FadeUIIn();

			if (ReaderUtils.IsSingleApp())
			{
				arSceneNativeButton.UpdateToIndex(pageNumber);
			}

			// The freeze-camera button is only shown on AR pages on mobile or in the editor;
			// nothing in this class hides it again.
			if (ReaderUtils.IsMobileAndEditor())
			{
				freezeCameraButton.Show();
			}
		}

		private void SceneButtonChanged(SceneButtonState state)
		{
			switch (state)
			{
				case SceneButtonState.Default:
					previousPageButton.Show();
					nextPageButton.Show();
					break;
				case SceneButtonState.FirstScene:
					previousPageButton.Hide();
					nextPageButton.Show();
					break;
				case SceneButtonState.LastScene:
					previousPageButton.Show();
					nextPageButton.Hide();
					break;
				case SceneButtonState.NoOtherScene:
					previousPageButton.Hide();
					nextPageButton.Hide();
					break;
				// Disabled hides both arrows, the same as NoOtherScene.
				case SceneButtonState.Disabled:
					previousPageButton.Hide();
					nextPageButton.Hide();
					break;
			}
		}

		private void SubmenuChanged(bool open)
		{
			if (!open)
			{
				// Closing the submenu drops the registered thumbnails so the next opening
				// registers a fresh set.
				thumbnailButtons.Clear();
			}
		}

		public void AddThumbnailButton(ButtonViewPresenter presenter)
		{
			thumbnailButtons.Add(presenter);
			// The thumbnail's ID is passed to LoadSpecificSceneAnimated when it is clicked.
			presenter.ClickedWithID += sceneModel.LoadSpecificSceneAnimated;
		}

		/// <summary>
		/// Subscribed only in single-app builds, so this runs only when the native entries are
		/// wired.
		/// </summary>
		private void MenusClickable(bool clickable)
		{
			if (clickable)
			{
				previousNativeButton.Clickable();
				nextNativeButton.Clickable();
				reloadNativeButton.Clickable();
				sceneNativeButton.Clickable();
				arSceneNativeButton.Clickable();
			}
			else
			{
				previousNativeButton.UnClickable();
				nextNativeButton.UnClickable();
				reloadNativeButton.UnClickable();
				sceneNativeButton.UnClickable();
				arSceneNativeButton.UnClickable();
			}
		}
	}
}
