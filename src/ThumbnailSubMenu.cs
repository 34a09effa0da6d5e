using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// The navbar's page submenu: one button per screenshot of the current language, in page
	/// order. A button's iD is its page number, its SubMenuButtonHelper shows the screenshot and,
	/// where the page has a recorded narration, the record icon.
	/// </summary>
	public class ThumbnailSubMenu : SubMenuTransformer
	{
		public GameObject buttonPrefab;

		public TBSceneController sceneController;
		public TBSceneModel sceneModel;
		public LanguageModel languageModel;

		protected override void FillGrid()
		{
			base.FillGrid();

			ScreenshotDictionary screenshots = languageModel.CurrentScreenshots();
			if (screenshots == null)
			{
				return;
			}

			int index = 0;
			foreach (KeyValuePair<int, string> entry in screenshots.sceneNameToScreenshots.OrderBy(e => e.Key))
			{
				GameObject child = grid.gameObject.AddChild(buttonPrefab, false);
				child.name = "Scene" + entry.Key + "_" + child.name;
				var presenter = child.GetComponent<ButtonViewPresenter>();
				presenter.iD = entry.Key.ToString();

				SubMenuButtonHelper helper = child.GetComponent<SubMenuButtonHelper>();
				if (helper != null)
				{
					if (helper.recordIcon != null)
					{
						helper.recordIcon.SetActive(sceneModel.SceneHasAudioRecord(entry.Key));
					}
					if (helper.screenshot != null)
					{
						UITexture screenshot = helper.screenshot;
						Singleton<AssetLoader>.Instance.LoadTexture(MireVio.Instance.PathToCymevex + "images/" + entry.Value,
							(texture, parameter) => { if (screenshot != null) screenshot.mainTexture = texture; },
							error => Debug.LogWarning("Thumbnail " + entry.Value + " not loaded: " + error), FilterMode.Bilinear);
					}
				}
				child.SetActive(true);

				sceneController.AddThumbnailButton(presenter);

				// The menu opens centred on the page shown now.
				if (centerOnChild)
				{
					centerOnChild.childs.Add(child.transform);
					if (entry.Key == sceneModel.CurrentSceneNumber())
					{
						centerOnChild.previousChild = index;
						centerOnChild.currentChild = index;
					}
				}
				index++;
			}
		}

		protected override void Center()
		{
			base.Center();

			if (centerOnChild)
			{
				centerOnChild.Center();
			}
		}
	}
}
