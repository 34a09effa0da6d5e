/*
 * Replaces game images of an installed book once its option data has loaded. Init registers
 * UpdatingBooks on the reader's onOptionDataFinished event, except in the single-app case. When
 * the book version is below 3, the handler scans the games for a puzzle and a doodle game. If a
 * puzzle exists, it copies replacement images from the streaming assets into the book's games
 * folders.
 */
using UnityEngine;

namespace WelreNia
{
public class RensaniaBookUpdater : TBBase
{
		public GamesModel gamesModel;

		protected override void Init ()
		{
			base.Init ();

			// In the single-app case no handler is registered, so no images are replaced.
			if (!ReaderUtils.IsSingleApp ()) {
				MireVio.Instance.onOptionDataFinished += UpdatingBooks;
			}
		}

		private void UpdatingBooks ()
		{
			//Updating Bea And Bahadir And same for Mamamuh
			if (MireVio.Instance.bookModel.bookVersion < 3) {
				bool fileExists = false;
				bool haspuzzle = false;
				bool hasDoodle = false;

				// Only flags are collected, so several puzzle or doodle games act like one.
				for (int i = 0; i < gamesModel.GetGamesCount (); i++) {
					if (gamesModel.GetGame (i).gameType == GameType.Puzzle) {
						haspuzzle = true;
					}
					if (gamesModel.GetGame (i).gameType == GameType.Doodle) {
						hasDoodle = true;
					}
				}

				// Books without a puzzle are left unchanged. With a doodle game, one image
				// replaces the doodle and another is copied over the 12, 6 and 24 puzzle images.
				// Without one, a different image fills the same three puzzle files.
				if (haspuzzle) {
					Debug.Log ("Updating Bea and Bahadir or Mama Muh Book");
					if (hasDoodle) {
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/BeaDoodle.png", MireVio.Instance.PathToCymevex + "games/doodle/Doodle.png", out fileExists);
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/BeaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle/Puzzle12.png", out fileExists);
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/BeaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle//Puzzle6.png", out fileExists);
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/BeaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle//Puzzle24.png", out fileExists);
					} else {
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/MamaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle//Puzzle12.png", out fileExists);
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/MamaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle//Puzzle6.png", out fileExists);
						Singleton<AssetLoader>.Instance.CopyToSystem (Application.streamingAssetsPath + "/UpdatingTigerreaderBooks/MamaPuzzle12.png", MireVio.Instance.PathToCymevex + "games/puzzle//Puzzle24.png", out fileExists);
					}
				}


			}
		}



}
}
