// Stand-in for the PreciseLocale plugin (native, not shipped): the device locale, read from
// System.Globalization.CultureInfo.CurrentUICulture. The invariant culture (as the start sets) has
// no language or region, so it answers English, United States: "en", "US", "en_US".
using System.Globalization;

public static class PreciseLocale
{
	public static string GetLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		return string.IsNullOrEmpty(culture.Name) ? "en" : culture.TwoLetterISOLanguageName;
	}

	public static string GetRegion()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		if (string.IsNullOrEmpty(culture.Name))
		{
			return "US";
		}
		try
		{
			return new RegionInfo(culture.IsNeutralCulture ? CultureInfo.CreateSpecificCulture(culture.Name).Name : culture.Name).TwoLetterISORegionName;
		}
		catch (System.ArgumentException)
		{
			return "US";
		}
	}

	// Language and region joined as Android writes them, e.g. "pt_BR" (with the script when the
	// culture names one, e.g. "zh_Hant_TW").
	public static string GetLanguageID()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		if (string.IsNullOrEmpty(culture.Name))
		{
			return "en_US";
		}
		string id = culture.Name.Replace('-', '_');
		return culture.IsNeutralCulture ? id + "_" + GetRegion() : id;
	}
}
