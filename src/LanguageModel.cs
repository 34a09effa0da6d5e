/*
 * Builds the set of selectable languages from the children of a state machine and picks the
 * starting one. SetupLanguages reads the saved language, or else the system language, and applies
 * fallbacks between the Chinese and Portuguese variants. It then removes child states the project
 * does not list, fills each remaining state's screenshot dictionary, and switches the machine to
 * the matching or default state. Child and state names have no spaces, while dictionary keys and
 * Localization.language use spaced names; SpacedLanguageName converts between them. ChangeLanguage
 * later updates localisation, the state machine and the saved preference, then reloads the scene.
 */
using System;
using System.Collections.Generic;
using WelreNia.API;
using static global::Localization;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Object = UnityEngine.Object;

namespace WelreNia
{
    public class LanguageModel : TBBase
    {
        public Action<String> OnLanguageChanged;
        public Action OnLanguageSetup;

        public StateMachine languageMachine;
        public int languageCount;

        public ARModel arModel;
        public TBSceneModel sceneModel;

        public void SetupLanguages(Dictionary<string, ProjectData.Language> languageDic)
        {
            // Uses the value saved by an earlier ChangeLanguage call, or else the system language
            // converted by LanguageUtils.
            String language = PlayerPrefs.GetString(MireVioAPI.lastLanguagePlayerprefKey, LanguageUtils.ConvertSystemLanguageToLongLocaString());

            State defaultState = null;
            State firstState = null;
            
            // Each variant falls back to its partner when the project lacks it; for example, a
            // saved "BrazilianPortuguese" with only "Portuguese" in the dictionary becomes
            // "Portuguese". The swap happens only once, so if neither variant exists no state
            // matches and the default path below is used.
            switch (language)
            {
                case "SimplifiedChinese":
                    if (!languageDic.ContainsKey("Simplified Chinese"))
                    {
                        // Fallback to the related variant
                        language = "TraditionalChinese";
                    }
                    break;
                case "TraditionalChinese":
                    if (!languageDic.ContainsKey("Traditional Chinese"))
                    {
                        // Fallback to the related variant
                        language = "SimplifiedChinese";
                    }
                    break;
                case "BrazilianPortuguese":
                    if (!languageDic.ContainsKey("Brazilian Portuguese"))
                    {
                        // Fallback to the related variant
                        language = "Portuguese";
                    }
                    break;
                case "Portuguese":
                    if (!languageDic.ContainsKey("Portuguese"))
                    {
                        // Fallback to the related variant
                        language = "BrazilianPortuguese";
                    }
                    break;
                default:
                    break;
            }

            for (int i = 0; i < languageMachine.myTransform.childCount; i++)
            {
                var child = languageMachine.myTransform.GetChild(i);
                
                // Dictionary keys are spaced, so a child named "SimplifiedChinese" is looked up as
                // "Simplified Chinese".
                String childName = SpacedLanguageName(child.gameObject.name);

                if (languageDic.ContainsKey(childName))
                {
                    State state = child.GetComponent<State>();

                    // The unspaced language name is compared with the state name, while
                    // Localization receives the spaced name.
                    if (language == state.stateName)
                    {
                        defaultState = state;
                        Localization.language = childName;
                    }

                    // firstState is the first supported child unless a language is flagged
                    // defaultt; each flagged language replaces it, so the last flagged one wins.
                    if (firstState == null)
                    {
                        firstState = state;
                    }

                    if (languageDic[childName].defaultt)
                    {
                        firstState = state;
                    }

                    ScreenshotDictionary screenshotDic = state.GetComponent<ScreenshotDictionary>();
                    if (languageDic[childName].screenshots != null)
                    {
                        foreach (var screenshot in languageDic[childName].screenshots)
                        {
                            // Screenshot keys are parsed as scene numbers; a key that is not
                            // numeric makes Int32.Parse throw.
                            screenshotDic.sceneNameToScreenshots.Add(Int32.Parse(screenshot.Key), screenshot.Value);
                        }
                    }
                }
                else
                {
                    // Unsupported languages are detached and destroyed, so GetSupportedLanguage
                    // lists only the rest at once.
                    child.SetParent(null);
                    Object.Destroy(child.gameObject);
                    // Detaching moves each later child down one index, so i is decremented to
                    // visit the child that now occupies this slot.
                    i--;
                }
            }

            // This counts dictionary entries, which can include languages that have no matching
            // child.
            languageCount = languageDic.Count;

            if (defaultState == null)
            {
                // No system language defaults, switch to saved or default language
                defaultState = firstState;
                // Uses the spaced name, as set in the loop.
                Localization.language = SpacedLanguageName(firstState.gameObject.name);
            }

            languageMachine.ChangeState(defaultState);
            if (OnLanguageSetup != null)
            {
                OnLanguageSetup();
            }
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged(defaultState.stateName);
            }
        }

        public String CurrentLanguage()
        {
            return languageMachine.CurrentState.stateName;
        }

        public ScreenshotDictionary CurrentScreenshots()
        {
            State currentState = languageMachine.CurrentState;

            if (currentState != null)
            {
                return currentState.GetComponent<ScreenshotDictionary>();
            }
            else
            {
                return null;
            }
        }

        public void ChangeLanguage(string languageCode)
        {
            // languageCode must be the unspaced state name. It is spaced for Localization but
            // stored unchanged in the state machine and in PlayerPrefs, so SetupLanguages can
            // match it on the next launch.
            Localization.language = SpacedLanguageName(languageCode);
            languageMachine.ChangeState(languageCode);
            PlayerPrefs.SetString(MireVioAPI.lastLanguagePlayerprefKey, languageCode);

            // The scene reloads after the localisation and state have changed, and listeners are
            // notified only after the reload call.
            sceneModel.ReloadScene();

            if (OnLanguageChanged != null)
            {
                OnLanguageChanged(languageCode);
            }
        }

        private static String SpacedLanguageName(String name)
        {
            switch (name)
            {
                case "SimplifiedChinese": return "Simplified Chinese";
                case "TraditionalChinese": return "Traditional Chinese";
                case "BrazilianPortuguese": return "Brazilian Portuguese";
                default: return name;
            }
        }

        public String[] GetSupportedLanguage()
        {
            // Relies on SetupLanguages having detached unsupported children, so the array holds
            // only supported state names, in child order.
            String[] result = new String[languageMachine.myTransform.childCount];
            for (int i = 0; i < languageMachine.myTransform.childCount; i++)
            {
                State state = languageMachine.myTransform.GetChild(i).GetComponent<State>();
                result[i] = state.stateName;
            }
            return result;
        }
    }
}
