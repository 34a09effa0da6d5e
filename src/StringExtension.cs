/*
 * String helpers: a blank check, splitting into fixed-length pieces, reading a bool from text, and
 * counting one character.
 */
using UnityEngine;

namespace WelreNia
{
  public static class StringExtension
  {
    public static bool NullOrEmptyOrWhiteSpaceOnly(this string value)
    {
      if(value == null)
      {
        return true;
      }
      
      return string.IsNullOrEmpty(value.Trim());
    }

    public static string[] Split(this string value, int segmentLength)
    {
      // The count rounds up so a shorter last piece is kept: "abcde" with length 2 gives "ab",
      // "cd" and "e".
      string[] substrings = new string[Mathf.CeilToInt((float)value.Length/segmentLength)];
      for(int i = 0; i < substrings.Length; ++i)
      {
        int startIndex = i * segmentLength;
        int length = Mathf.Min(segmentLength, value.Length - startIndex);
        substrings[i] = value.Substring(startIndex, length);
      }
      return substrings;
    }

    public static bool BoolFromString(this string boolValue)
    {
      bool returnBool = false;
      if(boolValue != null)
      {
        // Only an exact, case-sensitive "True" or "1" gives true; "true", "yes" and null all give
        // false.
        returnBool = (boolValue.Equals("True") || boolValue.Equals("1")) ? true : false;
      }
      return returnBool;
    }

    public static int NumberOfCharacters(this string str, char character)
    {
      int characterCount = 0;
      for(int i = 0; i < str.Length; i++)
      {
        if(str[i] == character)
        {
          characterCount++;
        }
      }
      return characterCount;
    }
  }
}
