/*
 * Converts strings to enum values only when Enum.IsDefined accepts the string as an exact member
 * name. Otherwise ToEnum returns the given default, and TryParse returns false with
 * default(TEnum).
 */
using System;

namespace WelreNia
{
  public static class EnumExtension
  {
    public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
    {
      if (!Enum.IsDefined(typeof(TEnum), strEnumValue))
      {
        return defaultValue;
      }

      return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
    }

    public static bool TryParse<TEnum>(string str, out TEnum result)
    {
      result = default(TEnum);
      if (Enum.IsDefined(typeof(TEnum), str))
      {
        result = (TEnum)Enum.Parse(typeof(TEnum), str);
        return true;
      }
      return false;
    }
  }
}
