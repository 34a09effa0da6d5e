/*
 * Base board factory holding a config and an atlas; CreateBoard is an empty hook, and
 * TryCreatingBoard only calls EnsureInitialized.
 */
using UnityEngine;

namespace WelreNia
{
  public class BoardFactory : TBBase
  {
    public BoardConfig Config;
    public UIAtlas Atlas;
  
    public virtual void CreateBoard()
    {

    }

    public virtual void TryCreatingBoard()
    {
      EnsureInitialized();
    }
  }
}
