// Stand-in for PaperPlaneTools' Rate Box and Alert (third-party, not shipped). RateBox is a
// store-review stand-in: Init keeps the settings, Show records that the prompt was asked for
// (ShowCount, WasShown) and prints the prompt's texts as an Alert on standard output; no store
// page is opened and no button is pressed by itself. The project holds IAlertPlatformAdapter.
using System;

namespace PaperPlaneTools
{
	// A native alert dialog: Show prints its title, message and button labels; the handlers wait
	// for a press that nothing here makes.
	public class Alert
	{
		readonly string title, message;
		string positive, negative, neutral;
		Action onPositive, onNegative, onNeutral;

		public Alert(string title, string message)
		{
			this.title = title;
			this.message = message;
		}

		public Alert SetPositiveButton(string label, Action action = null) { positive = label; onPositive = action; return this; }
		public Alert SetNegativeButton(string label, Action action = null) { negative = label; onNegative = action; return this; }
		public Alert SetNeutralButton(string label, Action action = null) { neutral = label; onNeutral = action; return this; }

		public void Show()
		{
			string buttons = "";
			foreach (string label in new[] { positive, neutral, negative })
			{
				if (label != null) buttons += " [" + label + "]";
			}
			Console.WriteLine("Alert: " + title + " | " + message + " |" + buttons);
		}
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

		public string AppUrl { get; private set; }
		public RateBoxConditions Conditions { get; private set; }
		public RateBoxTextSettings TextSettings { get; private set; }
		public RateBoxSettings Settings { get; private set; }
		public int ShowCount { get; private set; }
		public bool WasShown { get { return ShowCount > 0; } }

		public void Init(string appUrl, RateBoxConditions conditions = null, RateBoxTextSettings textSettings = null, RateBoxSettings settings = null)
		{
			AppUrl = appUrl;
			Conditions = conditions ?? new RateBoxConditions();
			TextSettings = textSettings ?? new RateBoxTextSettings();
			Settings = settings ?? new RateBoxSettings();
		}

		public void Show()
		{
			ShowCount++;
			RateBoxTextSettings texts = TextSettings ?? new RateBoxTextSettings();
			new Alert(texts.Title, texts.Message)
				.SetPositiveButton(texts.RateButtonTitle)
				.SetNeutralButton(texts.PostponeButtonTitle)
				.SetNegativeButton(texts.RejectButtonTitle)
				.Show();
		}
	}
}
