/*
 * Compares colors channel by channel, either exactly or within a tolerance, and converts between a
 * six-digit hex string and a color. The RGB forms ignore alpha, and EqualsA looks only at alpha.
 * Hex conversion carries no alpha: writing drops it, and reading sets the color fully opaque.
 */
using UnityEngine;
using System.Globalization;

namespace WelreNia
{
  public static class ColorExtensions
  {
    public static bool EqualsRGB(this Color col, Color other)
    {
      if (col.r != other.r)
        return false;
      else if (col.g != other.g)
        return false;
      else if (col.b != other.b)
        return false;
      return true;
    }

    public static bool EqualsRGB(this Color col, Color other, float precision)
    {
      // The band is inclusive: with precision 0.25, channels 0.5 and 0.75 still match, and the
      // first channel outside the band returns false at once.
      if (col.r > other.r+precision || col.r < other.r-precision)
        return false;
      else if (col.g > other.g+precision || col.g < other.g-precision)
        return false;
      else if (col.b > other.b+precision || col.b < other.b-precision)
        return false;
      return true;
    }

    public static bool EqualsRGBA(this Color col, Color other)
    {
      if (col.r != other.r)
        return false;
      else if (col.g != other.g)
        return false;
      else if (col.b != other.b)
        return false;
      else if (col.a != other.a)
        return false;
      return true;
    }

    public static bool EqualsRGBA(this Color col, Color other, float precision)
    {
      if (col.r > other.r+precision || col.r < other.r-precision)
        return false;
      else if (col.g > other.g+precision || col.g < other.g-precision)
        return false;
      else if (col.b > other.b+precision || col.b < other.b-precision)
        return false;
      else if (col.a > other.a+precision || col.a < other.a-precision)
        return false;
      return true;
    }

    public static bool EqualsA(this Color col, Color other)
    {
      if (col.a != other.a)
        return false;
      return true;
    }

    public static bool EqualsA(this Color col, Color other, float precision)
    {
      if (col.a > other.a+precision || col.a < other.a-precision)
        return false;
      return true;
    }

    public static string ColorToHex(this Color32 color)
    {
      // X2 writes each byte as two uppercase hex digits, so red 255, green 0, blue 128 gives
      // FF0080.
      string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
      return hex;
    }

    public static Color HexToColor(this string hex)
    {
      // Reads fixed two-character pairs from the start. A string shorter than six characters
      // throws, anything past the sixth character is ignored, and a leading # makes the parse
      // throw.
      byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
      byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
      byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
      return new Color32(r,g,b, 255);
    }
  }
}
