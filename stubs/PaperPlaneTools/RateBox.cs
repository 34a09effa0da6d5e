// Stand-in for PaperPlaneTools' Rate Box (third-party, not shipped). RateBox is a store-review
// stand-in: Init keeps the texts, Show records that the prompt was asked for (ShowCount) and
// prints the prompt's texts on standard output; no store page is opened and no button is pressed.
// The project holds IAlertPlatformAdapter.
using System;

namespace PaperPlaneTools
{
	// A native alert dialog; only named by the project's IAlertPlatformAdapter.
	public class Alert
	{
	}

	[Serializable]
	public class RateBoxConditions
	{
		public int MinSessionCount;
		public int MinCustomEventsCount;
		public int DelayAfterInstallInSeconds;
		public int DelayAfterLaunchInSeconds;
		public int PostponeCooldownInSeconds;
		public bool RequireInternetConnection;
	}

	[Serializable]
	public class RateBoxTextSettings
	{
		public string Title;
		public string Message;
		public string RateButtonTitle;
		public string PostponeButtonTitle;
		public string RejectButtonTitle;
	}

	[Serializable]
	public class RateBoxSettings
	{
		public bool UseIOSReview;
	}

	public class RateBox
	{
		static readonly RateBox instance = new RateBox();
		public static RateBox Instance { get { return instance; } }

		RateBoxTextSettings texts;
		public int ShowCount { get; private set; }

		public void Init(string appUrl, RateBoxConditions conditions = null, RateBoxTextSettings textSettings = null, RateBoxSettings settings = null)
		{
			texts = textSettings;
		}

		// As the native alert would show it: title, message and the button labels.
		public void Show()
		{
			ShowCount++;
			RateBoxTextSettings t = texts ?? new RateBoxTextSettings();
			string buttons = "";
			foreach (string label in new[] { t.RateButtonTitle, t.PostponeButtonTitle, t.RejectButtonTitle })
			{
				if (label != null) buttons += " [" + label + "]";
			}
			Console.WriteLine("Alert: " + t.Title + " | " + t.Message + " |" + buttons);
		}
	}
}
