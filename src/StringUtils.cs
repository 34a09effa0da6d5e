/*
 * Parses number strings with the invariant culture, so a dot is the decimal separator whatever the
 * device locale.
 */
using System.Globalization;

namespace WelreNia
{
	public static class StringUtils
	{
		public static float CustomParseToFloat(string number)
		{
			// Malformed or null input throws rather than giving a default value.
			return float.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static int CustomParseToInt(string number)
		{
			return int.Parse(number, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
	}
}
