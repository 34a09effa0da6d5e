/*
 * Gives a button the same color for its normal, hover, pressed and disabled states, and tints the
 * sprite on its tween target right away.
 */
using UnityEngine;

namespace WelreNia
{
  public static class UIButtonExtension
  {
    public static void SetAllColors(this UIButton button, Color color)
    {
      button.defaultColor = color;
      button.hover = color;
      button.pressed = color;
      button.disabledColor = color;
      UISprite sprite = button.tweenTarget.GetComponent<UISprite>();
      if(sprite != null)
      {
        sprite.color = color;
      }
    }
  }
}
