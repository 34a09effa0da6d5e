/*
 * Keeps the language UI in step with the model. That UI covers the navbar icon in both
 * orientations, the submenu buttons registered through AddLanguageButton, and the native radio
 * menu. Submenu buttons are forgotten when the submenu closes. LanguageChanged marks whichever
 * buttons are registered at that moment.
 */
using UnityEngine;
using System.Collections.Generic;


namespace WelreNia
{
    /// <summary>
    /// UI Controlling
    /// </summary>
    public class LanguageController : TBBase
    {
        //Which language button is the bottom button on the menu
        public ButtonViewPresenter landscapeLanguage;
        public ButtonViewPresenter portraitLanguage;

        [Header("NativeMenu UI Elements")]
        public GameObject languageNativeRoot;
        public TBNativeMenu.TBNativeMenuRadioButtonParent languageNativeButton;

        // *********************************  Models ***********************
        [Header("Models")]
        public LanguageModel languageModel;
        public NavbarModel navbarModel;

        /// <summary>
        /// Holds only the buttons of the open submenu; it is emptied when the submenu closes.
        /// </summary>
        private List<ButtonViewPresenter> languageButtons = new List<ButtonViewPresenter>();

        protected override void Init()
        {
            base.Init();

            navbarModel.OnSubMenuChanged += SubmenuChanged;
            languageModel.OnLanguageChanged += LanguageChanged;
            languageModel.OnLanguageSetup += LanguageSetup;
            languageNativeButton.Clicked += languageModel.ChangeLanguage;
        }

        void SubmenuChanged(bool open)
        {
            if (!open)
            {
                languageButtons.Clear();
            }
        }

        /// <summary>
        /// With zero or one language there is nothing to choose, so the native menu root is hidden.
        /// </summary>
        void LanguageSetup()
        {
            if (languageModel.languageCount <= 1)
            {
                languageNativeRoot.SetActive(false);
            }
        }

        /// <summary>
        /// The icon sprite name is built from the code: "en" gives "LanguageIcon_en".
        /// SetState(Normal, true) resets both navbar buttons' visual state right away.
        /// </summary>
        void LanguageChanged(string languageCode)
        {

            //Language Navbar button
            landscapeLanguage.ImageSpriteName = "LanguageIcon_" + languageCode;
            landscapeLanguage.Button.SetState(UIButtonColor.State.Normal, true);
            portraitLanguage.ImageSpriteName = "LanguageIcon_" + languageCode;
            portraitLanguage.Button.SetState(UIButtonColor.State.Normal, true);


            // Selects each registered button whose iD equals the code and unselects the rest.
            for (int i = 0; i < languageButtons.Count; i++)
            {
                if (languageButtons[i].iD == languageCode)
                {
                    languageButtons[i].Select();
                }
                else
                {
                    languageButtons[i].UnSelect();
                }
            }

            // The native menu is indexed by position in the supported list: for {"en","de"} and
            // "de" it moves to index 1. If the code is absent, the menu is not moved.
            string[] supported = languageModel.GetSupportedLanguage();
            for (int i = 0; i < supported.Length; i++)
            {
                if (supported[i] == languageCode)
                {
                    languageNativeButton.UpdateToIndex(i);
                }
            }
        }

        /// <summary>
        /// A registered button calls ChangeLanguage with its own ID when clicked.
        /// </summary>
        public void AddLanguageButton(ButtonViewPresenter presenter)
        {
            languageButtons.Add(presenter);
            presenter.ClickedWithID += languageModel.ChangeLanguage;
        }
    }

}
