/*
 * Fills the radio buttons by passing the supported language list twice plus the current language,
 * before the base fill runs.
 */
using UnityEngine;
using WelreNia;

namespace TBNativeMenu
{
	public class TCNativeMenuLanguages : TBNativeMenuRadioButtonParent 
	{
		public LanguageModel languageModel;
		public TCNativeMenuLanguages()
		{
		}

		public override void FillRadioButtons()
		{
			string language = languageModel.CurrentLanguage();
			SetupRadioButtons(languageModel.GetSupportedLanguage(), languageModel.GetSupportedLanguage(), language);
			base.FillRadioButtons();
		}
	}
}
