using System;
using UnityEngine;

namespace WelreNia.API
{
    /// <summary>
    /// Provides methods for accessing the welrenia externally.
    /// </summary>
    public class MireVioAPI
    {
        /// <summary>
        /// The string key for the player pref that saves the last page.
        /// </summary>
        public static string lastPagePlayerprefKey = "LastPage";
        /// <summary>
        /// The string key for the player pref that saves the last scene progress.
        /// </summary>
        public static string lastPageProgressPlayerprefKey = "LastPageProgress";
        /// <summary>
        /// The string key for the player pref that saves the last language.
        /// </summary>
        public static string lastLanguagePlayerprefKey = "LastLanguage";

        /// <summary>
        /// Every single-app build shares this fixed identifier, and it is copied into the book
        /// model's ID.
        /// </summary>
        public static string uniqueIdentifier = "Notthatuniquebutenoughforsingleapp";

        /// <summary>
        /// Receives the page number each time a scene activates; MireVio.StartReader adds this
        /// subscription.
        /// </summary>
        public static Action<int> OnSceneLoaded;
        public static Action<int> OnSceneUnloaded;
        public static Action OnFinishedLoadingBook;
        public static Action<string> OnErrorLoadingBook;

        /// <summary>
        /// Fires if the memory is finished. It gives the percentage back.
        /// </summary>
        public static Action<float> OnMemoryFinished;
        /// <summary>
        /// Fires if the puzzle is finished. It gives the percentage back.
        /// </summary>
        public static Action<float> OnPuzzleFinished;
        /// <summary>
        /// Fires if the doodle is finished.
        /// </summary>
        public static Action OnDoodleFinished;
        /// <summary>
        /// Fires if the match is finished. It gives the percentage back.
        /// </summary>
        public static Action<float> OnMatchFinished;

        /// <summary>
        /// Fires if user closed reader. It gives the last screenshot back.
        /// </summary>
        public static Action<Texture> OnReaderClosed;

        /// <summary>
        /// Sets the loading screen cover. It will only show until the book has loaded.
        /// </summary>
        /// <param name="tex">The loading screen cover.</param>
        public static void SetCoverLoadingScreen(Texture tex)
        {
            // Finds only an active LoadingScreenCover; without one the call does nothing.
            LoadingScreenCover cover = GameObject.FindObjectOfType<LoadingScreenCover>();

            if (cover)
            {
                cover.SetLoadingScreen(tex);
            }
        }

        /// <summary>
        /// Opens book with given path.
        /// </summary>
        /// <param name="pathToBook">The path to book root folder.</param>
        public static void StartBook(string pathToBook)
        {
            // Does nothing when no reader exists; the path is set before StartReader so it
            // overrides the default path.
            MireVio mireVio = MireVio.Instance;

            if (mireVio)
            {
                mireVio.PathToCymevex = pathToBook;
                mireVio.StartReader();
            }
        }

        /// <summary>
        /// Closes reader and returns to start screen.
        /// </summary>
        public static void CloseBook()
        {
            if (CloseBookController.Instance)
            {
                CloseBookController.Instance.CloseBook();
            }
        }

        public static int GetBookPageCount()
        {
            if (MireVio.Instance != null)
            {
                return MireVio.Instance.bookModel.normalSceneCount;
            }

            // 0 is returned when no reader exists as well as for a book without normal pages.
            return 0;
        }
    }
}
