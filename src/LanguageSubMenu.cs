/*
 * Fills the submenu grid with one button per supported language. Each sprite is named
 * LanguageIcon_ plus the language code, the code also serves as the ID, and the current language
 * is marked as selected.
 */
using TigerForge;
using UnityEngine;

namespace WelreNia
{
	public class LanguageSubMenu : SubMenuTransformer 
	{
		public GameObject buttonPrefab;
		public LanguageController languageController;
		public LanguageModel languageModel;
		
		private int previous;
		
		protected override void FillGrid()
		{
			base.FillGrid();
			
			string[] supported = languageModel.GetSupportedLanguage();
			string current = string.Empty;
			
			current = languageModel.CurrentLanguage();
			
			for(int i = 0; i < supported.Length; ++i)
			{
				GameObject child = grid.gameObject.AddChild(buttonPrefab, false);
				child.name = supported[i] + "_" + child.name;
				var presenter = child.GetComponent<ButtonViewPresenter>();
				presenter.ImageSpriteName = "LanguageIcon_" + supported[i];
				presenter.Button.SetState(UIButtonColor.State.Normal, true);
				presenter.iD = supported[i];
				child.SetActive(true);
				
				// Selection and registration with LanguageController happen only when
				// centerOnChild is set; without it the buttons are created but not registered.
				if(centerOnChild)
				{
					centerOnChild.childs.Add(child.transform);
					
					if(supported[i] == current)
					{
						// previous keeps the index from the last fill, so centring moves from the
						// old language to the current one; switching from index 0 to 2 gives
						// previous 0 and current 2.
						centerOnChild.previousChild = previous;
						centerOnChild.currentChild = i;
						
						previous = i;
						presenter.Select();
						languageController.AddLanguageButton(presenter);
					}
					else
					{
						presenter.UnSelect();
						languageController.AddLanguageButton(presenter);
					}
				}
			}
		}
		
		protected override void Center()
		{
			base.Center();
			
			if(centerOnChild)
			{
				centerOnChild.Center();
			}
		}
	}
}
