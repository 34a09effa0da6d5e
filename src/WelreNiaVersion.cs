using System.Globalization;
using System.Text.RegularExpressions;

namespace WelreNia
{
    public class WelreNiaVersion
    {
        public static string VERSION_STRING = "3.9";
        /// <summary>
        /// Parsed again on every read. The regex dot matches any character, and float.Parse uses
        /// the invariant culture.
        /// </summary>
        public static float VERSION_AS_FLOAT
        {
            get
            {
                Match match = Regex.Match(VERSION_STRING, @"^([0-9]+.[0-9]+)");
                return float.Parse(match.Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
