/*
 * Configures the PaperPlaneTools RateBox for the current language and shows it on request.
 * Settings come from ratingsByLanguage, keyed by language, and are rebuilt whenever the language
 * model reports a change or ActivateRating is called. Rating counts as active only when
 * ReaderUtils.IsMobileAndEditor returns true and a URL has been set, so ActivateRating and
 * ShowRating do nothing until a language entry supplies a URL.
 */
using PaperPlaneTools;
using UnityEngine;

namespace WelreNia
{
    public class RateAppModel : TBBase
    {
        public LanguageModel languageModel;

        public string URL = string.Empty;
        public RatingDataDictionary ratingsByLanguage = new RatingDataDictionary();


        public RateBoxConditions condition = new RateBoxConditions() ;
        public RateBoxTextSettings textSetting = new RateBoxTextSettings();
        public RateBoxSettings setting = new RateBoxSettings();

        protected override void Init()
        {
            base.Init();
            // Keeps the rate box in step with later language changes.
            languageModel.OnLanguageChanged += OnLanguageChanged;
        }

        public void ActivateRating()
        {
            if (IsRatingActive())
            {
                OnLanguageChanged(languageModel.CurrentLanguage());
            }
        }

        private void OnLanguageChanged(string currentLanguage)
        {
            // A language with no entry leaves the current RateBox setup untouched and only logs.
            // If the entry exists but its rating is null, the previous URL, conditions and texts
            // are reused, and only the settings are rebuilt before RateBox.Instance.Init runs.
            if (ratingsByLanguage.ContainsKey(currentLanguage))
            {
                ProjectData.Rating rating = ratingsByLanguage[currentLanguage];
                if (rating != null)
                {
                    URL = rating.URL;

                    condition = new RateBoxConditions();
                    condition.MinSessionCount = rating.minSessionCount;
                    condition.MinCustomEventsCount = rating.minCustomEventsCount;
                    condition.DelayAfterInstallInSeconds = rating.delayAfterInstallInSeconds;
                    condition.DelayAfterLaunchInSeconds = rating.delayAfterLaunchInSeconds;
                    condition.PostponeCooldownInSeconds = rating.postponeCooldownInSeconds;
                    condition.RequireInternetConnection = rating.requireInternetConnection;

                    textSetting = new RateBoxTextSettings();
                    textSetting.Title = rating.title;
                    textSetting.Message = rating.message;
                    textSetting.RateButtonTitle = rating.rateButton;
                    textSetting.PostponeButtonTitle = rating.postponeButton;
                    // An empty reject title is passed on as null rather than as an empty string.
                    textSetting.RejectButtonTitle = string.IsNullOrEmpty(rating.rejectButton) ? null : rating.rejectButton;
                }
                setting = new RateBoxSettings();
                setting.UseIOSReview = true;

                Debug.Log("Rating was initialized");
                RateBox.Instance.Init(URL, condition, textSetting, setting);
            }else
            {
                Debug.Log("There was no rating for " + currentLanguage);
            }
        }

        private void OnPause(bool paused)
        {
            if (!paused)
            {
                ActivateRating();
            }
        }

        public void ShowRating()
        {
            if (IsRatingActive())
            {
                Debug.Log("Rating was activated");
                RateBox.Instance.Show();
            }
        }

        public bool IsRatingActive()
        {
            if ( ReaderUtils.IsMobileAndEditor())
            {
                return !string.IsNullOrEmpty(URL);
            }
            return false;
        }
    }
}
