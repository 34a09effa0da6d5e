/*
 * Base component whose ModifyGame hook does nothing until a subclass overrides it.
 */
using UnityEngine;

namespace WelreNia
{
  public class BaseGameModifier : TBBase
  {
    public virtual void ModifyGame()
    {

    }  
  } 
}
