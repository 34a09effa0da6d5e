/*
 * Fills the submenu grid with one button per game in GamesModel. Each button uses the scene name
 * as its sprite and the game number as its ID, and is registered with GameMenuController and added
 * to the centring list.
 */
using UnityEngine;

namespace WelreNia
{
	public class GameSubMenu : SubMenuTransformer 
	{
		public GameObject buttonPrefab;
		
		public GameMenuController gameController;
		public GamesModel gamesModel;
		
		protected override void FillGrid()
		{
			base.FillGrid();
			
			for(int i = 0; i < gamesModel.GetGamesCount(); ++i)
			{
				string sceneName = string.Empty;
				int number = 0;
				
				gamesModel.SetGameSceneAndNumber(gamesModel.GetGame(i).gameType, out sceneName, out number);
				
				GameObject child = grid.gameObject.AddChild(buttonPrefab, false);
				child.name = gamesModel.GetGame(i).ToString() + "_" + child.name;
				var presenter = child.GetComponent<ButtonViewPresenter>();
				presenter.ImageSpriteName = sceneName;
				presenter.iD = number.ToString();
				child.SetActive(true);
				
				gameController.AddGameButton(presenter);
				
				if(centerOnChild)
				{
					centerOnChild.childs.Add(child.transform);
					// These are reset for every added button, so after the loop centring starts at
					// child 1 with child 0 as the previous child.
					centerOnChild.previousChild = 0;
					centerOnChild.currentChild = 1;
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
