/*
 * Empty component type, used as the configuration a board factory holds.
 */
using UnityEngine;

namespace WelreNia
{
  public class BoardConfig : TBBase
  {
    
  }
}
