using UnityEngine;

namespace WelreNia
{
    //from back button or escape behave as :
    //1)  if game, close game
    //2)  if ar active, close in full ar mode, else turn off ar
    //3)  if there is a different scene then home, go to home
    //4)  else exit the book or exit the app
    public class BackButtonBehaviour : TBBase
    {
        public ARModel arModel;
        public TBSceneModel sceneModel;
        public TBSceneCoordinator SceneCoordinator;
        public CloseBookController closeBookController;
        public GameSceneCoordinator gameCoordinator;
        public GamesModel gamesModel;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandleBackButtonPress();
            }
        }

        /// <summary>
        /// Checks run in priority order: game, then AR, then non-home scene, then closing.
        /// </summary>
        private void HandleBackButtonPress()
        {
            if (gamesModel.IsGameInProgress())
            {
                gameCoordinator.CloseGame();
            }
            else if (arModel.IsARActive())
            {
                // Full AR mode closes the reader instead of returning to a non-AR view.
                if (arModel.IsARMode(ARMode.Full))
                {
                    CloseReaderOrApp();
                }
                else if (arModel.IsARActive())
                {
                    arModel.ToggleAR();
                }

            }
            else if (sceneModel.CurrentSceneNumber() != 0)
            {
                // Scene 0 is home; any other scene goes back there first.
                sceneModel.LoadSpecificScene(0);
            }
            else
            {
                CloseReaderOrApp();
            }
        }

        /// <summary>
        /// A standalone book quits the app; inside a library only the book is closed.
        /// </summary>
        private void CloseReaderOrApp()
        {
            if (ReaderUtils.IsSingleApp())
            {
                Application.Quit();
            }
            else
            {
                closeBookController.CloseBook();
            }
        }
    }
}
