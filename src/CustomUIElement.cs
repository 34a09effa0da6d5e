/*
 * Applies one sprite name from one atlas to up to six optional NGUI parts: landscape and portrait
 * versions of a sprite, a button and a ButtonSelectable. Set atlas and spriteName before calling
 * SetElement. A part is skipped when it is null or when the atlas is null.
 */
using TigerForge;

namespace WelreNia
{
	public class CustomUIElement : TBBase 
	{
		public CustomizableUIElement uiElement = CustomizableUIElement.LanguageSeleceted;
		public string spriteName = string.Empty;
		public UIAtlas atlas;
		
		public UIButton button;
		public ButtonSelectable selectable;
		public UISprite sprite;
		
		public UIButton buttonPortrait;
		public ButtonSelectable selectablePortrait;
		public UISprite spritePortrait;
		
		public bool leaveSizeAlone;
		
		private bool isHD;
		
		public void SetElement()
		{
			// isHD is refreshed only when ReaderUtils.IsMobileAndEditor() is true, which is the
			// same condition that gates the size doubling below.
			if(ReaderUtils.IsMobileAndEditor())
			{
				isHD = ReaderUtils.IsHD();
			}
			
			if(sprite != null && atlas != null)
			{
				sprite.atlas = atlas;
				sprite.spriteName = spriteName;				
				if(!leaveSizeAlone)
				{
					// The pixel-perfect size is then doubled on non-HD screens, so 64x32 becomes
					// 128x64.
					sprite.MakePixelPerfect();
					
					if(ReaderUtils.IsMobileAndEditor())
					{
						if(!isHD)
						{
							sprite.width *= 2;
							sprite.height *= 2;
						}
					}
				}				
				// Invalidate(true) refreshes the widget after its atlas, sprite and size have
				// changed.
				sprite.Invalidate(true);
			}
			
			if(spritePortrait != null && atlas != null)
			{
				spritePortrait.atlas = atlas;
				spritePortrait.spriteName = spriteName;
				
				if(!leaveSizeAlone)
				{
					spritePortrait.MakePixelPerfect();
					
					if(ReaderUtils.IsMobileAndEditor())
					{
						if(!isHD)
						{
							spritePortrait.width *= 2;
							spritePortrait.height *= 2;
						}
					}
				}
				spritePortrait.Invalidate(true);
			}
			
			if(button != null && atlas != null)
			{
				button.buttonAtlas = atlas;
				button.normalSprite = spriteName;
				button.UpdateColor(true);
				button.SetState(UIButtonColor.State.Normal, true);
				// The collider is resized to the new sprite only while the button is active in the
				// hierarchy.
				if(button.gameObject.activeInHierarchy)
				{
					NGUITools.UpdateWidgetCollider(button.gameObject);
				}
			}
			
			if(buttonPortrait != null && atlas != null)
			{
				buttonPortrait.buttonAtlas = atlas;
				buttonPortrait.normalSprite = spriteName;
				buttonPortrait.UpdateColor(true);
				buttonPortrait.SetState(UIButtonColor.State.Normal, true);
				if(buttonPortrait.gameObject.activeInHierarchy)
				{
					NGUITools.UpdateWidgetCollider(buttonPortrait.gameObject);
				}
			}
			
			if(selectable != null && atlas != null)
			{
				selectable.normalAtlas = atlas;
				selectable.normalSprite = spriteName;
				selectable.ForceUpdateColor();
			}
			
			if(selectablePortrait != null && atlas != null)
			{
				selectablePortrait.normalAtlas = atlas;
				selectablePortrait.normalSprite = spriteName;
				selectablePortrait.ForceUpdateColor();
			}
		}
	}
}
