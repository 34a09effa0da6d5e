// Stand-in for NGUI (not shipped): Localization (current language, key lookup) and UILocalize.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	// Raised after the language changes (UILocalize components update themselves too).
	public static OnLocalizeNotification onLocalize;

	// Values by key for the current language. Nothing ships a localization table, so this starts empty
	// and Get answers with the key itself.
	static readonly Dictionary<string, string> mValues = new Dictionary<string, string>();
	static string mLanguage;

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", "English");
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			foreach (UILocalize loc in UILocalize.active.ToArray()) if (loc != null) loc.OnLocalize();
			if (onLocalize != null) onLocalize();
		}
	}

	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return key;
		return mValues.TryGetValue(key, out string val) ? val : key;
	}
}

// Puts Localization.Get(key) into the UILabel on its object when enabled and when the language changes;
// an empty key is taken from the label's text.
public class UILocalize : MonoBehaviour
{
	internal static readonly List<UILocalize> active = new List<UILocalize>();

	public string key;

	bool mStarted = false;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UILabel lbl = GetComponent<UILabel>();
			if (lbl != null) lbl.text = value;
		}
	}

	protected virtual void OnEnable()
	{
		if (!active.Contains(this)) active.Add(this);
		if (mStarted) OnLocalize();
	}

	protected virtual void OnDisable() { active.Remove(this); }

	protected virtual void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	public void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			UILabel lbl = GetComponent<UILabel>();
			if (lbl != null) key = lbl.text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}
