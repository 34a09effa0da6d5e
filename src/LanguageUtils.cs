/*
 * Converts between English language names such as "German", short upper-case codes such as "DE",
 * and the device's system language. Two switches form a matched pair: each name in
 * ConvertToShortLocaString maps to a code that ConvertToLongLocaString maps back to the same name.
 * ValidateLanguageKey accepts those same names plus three spaced spellings.
 * ConvertSystemLanguageToLongLocaString reads the platform locale through PreciseLocale and
 * returns one of the names, so its result can be passed straight to ConvertToShortLocaString.
 * Unknown input yields the string "NotAvailable" in the converters and false in the validator,
 * never an exception.
 */
using System;
using UnityEngine;
using System.Linq;

namespace WelreNia
{
	public static class LanguageUtils
	{
		/// <summary>
		/// Extension on string, so it can be called as "English".ConvertToShortLocaString();
		/// matching is exact and case-sensitive, so "english" or "Brazilian Portuguese" fall
		/// through to "NotAvailable".
		/// </summary>
		public static string ConvertToShortLocaString(this string longLoca)
		{
			// A null argument matches no case and also falls through to "NotAvailable".
			switch(longLoca)
			{
				case "Afrikaans":
				return "AF"; 
				case "Akan":
				return "AK"; 
				case "Albanian":
				return "SQ"; 
				case "Amharic":
				return "AM"; 
				case "Aragonese":
				return "AN"; 
				case "Armenian":
				return "HY"; 
				case "Azerbaijani":
				return "AZ"; 
				case "Bambara":
				return "BM"; 
				case "Basque":
				return "EU"; 
				case "Belarusian":
				return "BE"; 
				case "Bengali":
				return "BN"; 
				case "Bosnian":
				return "BS"; 
				// The Brazilian variant gets its own code "BR", separate from "PT", so the two
				// Portuguese names stay distinct after conversion.
				case "BrazilianPortuguese":
				return "BR"; 
				case "Bulgarian":
				return "BG"; 
				case "Burmese":
				return "MY"; 
				case "Catalan":
				return "CA"; 
				case "Chechen":
				return "CE"; 
				// The two Chinese scripts are told apart by code: "ZH" is traditional and "CN" is
				// simplified; ConvertToLongLocaString relies on this same split.
				case "TraditionalChinese":
				return "ZH"; 
				case "SimplifiedChinese":
				return "CN"; 
				case "Czech":
				return "CS"; 
				case "Danish":
				return "DA"; 
				case "Dutch":
				return "NL"; 
				case "English":
				return "EN"; 
				case "Esperanto":
				return "EO"; 
				case "Finnish":
				return "FI"; 
				case "French":
				return "FR"; 
				case "Georgian":
				return "KA"; 
				case "German":
				return "DE"; 
				case "Greek":
				return "EL"; 
				case "Hindi":
				return "HI"; 
				case "Hungarian":
				return "HU"; 
				case "Indonesian":
				return "ID"; 
				case "Italian":
				return "IT"; 
				case "Japanese":
				return "JA"; 
				// The only three-letter code in the table.
				case "Klingon":
				return "TLH"; 
				case "Korean":
				return "KO"; 
				case "Macedonian":
				return "MK"; 
				case "Malay":
				return "MS"; 
				case "Maltese":
				return "MT"; 
				case "Nepali":
				return "NE"; 
				case "Norwegian":
				return "NO"; 
				case "Polish":
				return "PL"; 
				case "Portuguese":
				return "PT"; 
				case "Romanian":
				return "RO"; 
				case "Russian":
				return "RU"; 
				case "Croatian":
				return "HR"; 
				case "Spanish":
				return "ES"; 
				case "Swahili":
				return "SW"; 
				case "Swedish":
				return "SV"; 
				case "Tamil":
				return "TA"; 
				case "Thai":
				return "TH"; 
				case "Turkish":
				return "TR"; 
				case "Ukrainian":
				return "UK"; 
				case "Vietnamese":
				return "VI"; 
		}
			// Sentinel for any name not listed above; callers compare against this string rather
			// than null.
			return "NotAvailable"; 
		}
 
		/// <summary>
		/// Inverse of ConvertToShortLocaString; not an extension method, and codes must be upper
		/// case, so "de" returns "NotAvailable" while "DE" returns "German".
		/// </summary>
		public static string ConvertToLongLocaString(string shortLoca)
		{
			switch(shortLoca)
			{
				case "AF":
				return "Afrikaans"; 
				case "AK":
				return "Akan"; 
				case "SQ":
				return "Albanian"; 
				case "AM":
				return "Amharic"; 
				case "AN":
				return "Aragonese"; 
				case "HY":
				return "Armenian"; 
				case "AZ":
				return "Azerbaijani"; 
				case "BM":
				return "Bambara"; 
				case "EU":
				return "Basque"; 
				case "BE":
				return "Belarusian"; 
				case "BN":
				return "Bengali"; 
				case "BS":
				return "Bosnian"; 
				case "BR":
				return "BrazilianPortuguese"; 
				case "BG":
				return "Bulgarian"; 
				case "MY":
				return "Burmese"; 
				case "CA":
				return "Catalan"; 
				case "CE":
				return "Chechen"; 
				case "ZH":
				return "TraditionalChinese"; 
				case "CN":
				return "SimplifiedChinese"; 
				case "CS":
				return "Czech"; 
				case "DA":
				return "Danish"; 
				case "NL":
				return "Dutch"; 
				case "EN":
				return "English"; 
				case "EO":
				return "Esperanto"; 
				case "FI":
				return "Finnish"; 
				case "FR":
				return "French"; 
				case "KA":
				return "Georgian"; 
				case "DE":
				return "German"; 
				case "EL":
				return "Greek"; 
				case "HI":
				return "Hindi"; 
				case "HU":
				return "Hungarian"; 
				case "ID":
				return "Indonesian"; 
				case "IT":
				return "Italian"; 
				case "JA":
				return "Japanese"; 
				case "TLH":
				return "Klingon"; 
				case "KO":
				return "Korean"; 
				case "MK":
				return "Macedonian"; 
				case "MS":
				return "Malay"; 
				case "MT":
				return "Maltese"; 
				case "NE":
				return "Nepali"; 
				case "NO":
				return "Norwegian"; 
				case "PL":
				return "Polish"; 
				case "PT":
				return "Portuguese"; 
				case "RO":
				return "Romanian"; 
				case "RU":
				return "Russian"; 
				case "HR":
				return "Croatian"; 
				case "ES":
				return "Spanish"; 
				case "SW":
				return "Swahili"; 
				case "SV":
				return "Swedish"; 
				case "TA":
				return "Tamil"; 
				case "TH":
				return "Thai"; 
				case "TR":
				return "Turkish"; 
				case "UK":
				return "Ukrainian"; 
				case "VI":
				return "Vietnamese"; 
			}
			// Same sentinel as the forward conversion, so a failed round trip reads the same
			// either way.
			return "NotAvailable";
		}

		/// <summary>
		/// Returns true for every name ConvertToShortLocaString knows, written without spaces.
		/// </summary>
		public static bool ValidateLanguageKey(string key)
		{
			switch(key)
			{
				case "Afrikaans":
				return true;
				case "Akan":
				return true;
				case "Albanian":
				return true;
				case "Amharic":
				return true;
				case "Aragonese":
				return true;
				case "Armenian":
				return true;
				case "Azerbaijani":
				return true;
				case "Bambara":
				return true;
				case "Basque":
				return true;
				case "Belarusian":
				return true;
				case "Bengali":
				return true;
				case "Bosnian":
				return true;
				// The spaced form is accepted here too, but ConvertToShortLocaString only matches
				// "BrazilianPortuguese", so it gives "NotAvailable" for the spaced form.
				case "BrazilianPortuguese":
				case "Brazilian Portuguese":
				return true;
				case "Bulgarian":
				return true;
				case "Burmese":
				return true;
				case "Catalan":
				return true;
				case "Chechen":
				return true;
				case "SimplifiedChinese":
				case "Simplified Chinese":
				return true;
				case "TraditionalChinese":
				case "Traditional Chinese":
				return true;
				case "Czech":
				return true;
				case "Danish":
				return true;
				case "Dutch":
				return true;
				case "English":
				return true;
				case "Esperanto":
				return true;
				case "Finnish":
				return true;
				case "French":
				return true;
				case "Georgian":
				return true;
				case "German":
				return true;
				case "Greek":
				return true;
				case "Hindi":
				return true;
				case "Hungarian":
				return true;
				case "Indonesian":
				return true;
				case "Italian":
				return true;
				case "Japanese":
				return true;
				case "Klingon":
				return true;
				case "Korean":
				return true;
				case "Macedonian":
				return true;
				case "Malay":
				return true;
				case "Maltese":
				return true;
				case "Nepali":
				return true;
				case "Norwegian":
				return true;
				case "Polish":
				return true;
				case "Portuguese":
				return true;
				case "Romanian":
				return true;
				case "Russian":
				return true;
				case "Croatian":
				return true;
				case "Spanish":
				return true;
				case "Swahili":
				return true;
				case "Swedish":
				return true;
				case "Tamil":
				return true;
				case "Thai":
				return true;
				case "Turkish":
				return true;
				case "Ukrainian":
				return true;
				case "Vietnamese":
				return true;
			}
			// Null, empty or unlisted keys, and any spelling differing in case, are rejected.
			return false;
		}
 
		/// <summary>
		/// Maps the lower-case language code from PreciseLocale.GetLanguage() to a long name; "zh"
		/// and "pt" also consult the full language ID or region to pick a variant.
		/// </summary>
		public static string ConvertSystemLanguageToLongLocaString()
		{
			switch(PreciseLocale.GetLanguage())
			{
				case "af":
					return "Afrikaans";
				case "ak":
					return "Akan";
				case "sq":
					return "Albanian";
				case "am":
					return "Amharic";
				case "an":
					return "Aragonese";
				case "hy":
					return "Armenian";
				case "az":
					return "Azerbaijani";
				case "bm":
					return "Bambara";
				case "eu":
					return "Basque";
				case "be":
					return "Belarusian";
				case "bn":
					return "Bengali";
				case "bs":
					return "Bosnian";
				// A system language of "br" gives the Brazilian name directly, in addition to the
				// "pt_BR" path further down.
				case "br":
					return "BrazilianPortuguese";
				case "bg":
					return "Bulgarian";
				case "my":
					return "Burmese";
				case "ca":
					return "Catalan";
				case "ce":
					return "Chechen";
				case "cn":
					return "SimplifiedChinese";
				// For "zh" the language alone cannot choose the script, so the branch below looks
				// further; every path returns, so control never falls into the next case.
				case "zh":

				// When ReaderUtils.IsRunning reports the iPhone player, the script is read from
				// the language ID, which is tested for "zh_Hans" before "zh_Hant".
				if(ReaderUtils.IsRunning(RuntimePlatform.IPhonePlayer))
				{
					if(PreciseLocale.GetLanguageID().Contains("zh_Hans"))
					{
						return "SimplifiedChinese";
					}
					else if(PreciseLocale.GetLanguageID().Contains("zh_Hant"))
					{
						return "TraditionalChinese";
					}
					else
					{
						// An iPhone language ID containing neither marker defaults to simplified.
						return "SimplifiedChinese";
					}
				}
				else
				{
					// On other platforms the region decides: "CN" gives simplified, "TW"
					// traditional.
					if(PreciseLocale.GetRegion() == "CN")
					{
						return "SimplifiedChinese";
					}
					else if(PreciseLocale.GetRegion() == "TW")
					{
						return "TraditionalChinese";
					}
					else
					{
						// Any other region, for example "HK", gives simplified.
						return "SimplifiedChinese";
					}
				}
				case "cs":
					return "Czech";
				case "da":
					return "Danish";
				case "nl":
					return "Dutch";
				case "en":
					return "English";
				case "eo":
					return "Esperanto";
				case "fi":
					return "Finnish";
				case "fr":
					return "French";
				case "ka":
					return "Georgian";
				case "de":
					return "German";
				case "el":
					return "Greek";
				case "hi":
					return "Hindi";
				case "hu":
					return "Hungarian";
				case "id":
					return "Indonesian";
				case "it":
					return "Italian";
				case "ja":
					return "Japanese";
				case "tlh":
					return "Klingon";
				case "ko":
					return "Korean";
				case "mk":
					return "Macedonian";
				case "ms":
					return "Malay";
				case "mt":
					return "Maltese";
				case "ne":
					return "Nepali";
				case "no":
					return "Norwegian";
				case "pl":
					return "Polish";
				case "pt":

					// The full language ID must equal "pt_PT" or "pt_BR" exactly; a different form
					// such as "pt-BR" falls to the plain Portuguese default.
					if(PreciseLocale.GetLanguageID() == "pt_PT")
					{
						return "Portuguese";
					}
					else if(PreciseLocale.GetLanguageID() == "pt_BR")
					{
						return "BrazilianPortuguese";
					}
					else
					{
						return "Portuguese";
					}
				case "ro":
					return "Romanian";
				case "ru":
					return "Russian";
				case "hr":
					return "Croatian";
				case "es":
					return "Spanish";
				case "sw":
					return "Swahili";
				case "sv":
					return "Swedish";
				case "ta":
					return "Tamil";
				case "th":
					return "Thai";
				case "tr":
					return "Turkish";
				case "uk":
					return "Ukrainian";
				case "vi":
					return "Vietnamese";
			}
			// Reached for languages outside the table, giving the same sentinel as the other
			// converters.
			return "NotAvailable";
		}
	}
}
