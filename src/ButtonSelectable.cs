/*
 * Switches a UIButton between an unselected look and a selected look. Selecting first copies the
 * button's current colors, atlas and sprites into the unselected fields, then applies the public
 * selected values. Deselecting writes that copy back. Init takes an initial copy. UpdateColor,
 * ForceUpdateColor and UpdateButton look up the UIButton on this object when none is assigned.
 */
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Changes the button color if it's selected or not (not by default)
	/// </summary>
	public class ButtonSelectable : TBBase
	{
		public UIAtlas normalAtlas;
		public UIAtlas hoverAtlas;
		public UIAtlas pressedAtlas;
		public UIAtlas disabledAtlas;

		private UIAtlas unselectedNormalAtlas;
		private UIAtlas unselectedHoverAtlas;
		private UIAtlas unselectedPressedAtlas;
		private UIAtlas unselectedDisabledAtlas;

		
		public string normalSprite;
		public string hoverSprite;
		public string pressedSprite;
		public string disabledSprite;

		/// <summary>
		/// Sprite names read from the button by UpdateUnselectedColorsFromButton and restored on
		/// deselect. ChangeUnselectedNormalSprite can replace the normal one.
		/// </summary>
		private string unselectedNormalSprite;
		private string unselectedHoverSprite;
		private string unselectedPressedSprite;
		private string unselectedDisabledSprite;

		public UIButton button;
		private bool isSelected;
		public Color defaultColor = Color.white;
		public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f);
		public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f);

		public Color disabledColor = Color.grey;
		
		/// <summary>
		/// These initial values matter only until the first copy from the button replaces them.
		/// </summary>
		private Color unselectedDefaultColor = Color.white;
		private Color unselectedHover = new Color(225f / 255f, 200f / 255f, 150f / 255f);
		private Color unselectedPressed = new Color(183f / 255f, 163f / 255f, 123f / 255f);
		private Color unselectedDisabledColor = Color.grey;
		
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				// Setting the current value again does nothing, so the copy is not retaken while
				// already selected.
				if(isSelected != value)
				{
					isSelected = value;
					if(value == true)
					{
						// The copy must be taken before the overrides below. Otherwise deselecting
						// would restore the selected look.
						UpdateColor();
						button.defaultColor = defaultColor;
						button.hover = hover;
						button.pressed = pressed;
						button.disabledColor = disabledColor;
						// buttonAtlas holds one atlas, so when several of these are set, the last
						// non-null one in the order normal, hover, pressed, disabled stays
						// assigned.
						if (normalAtlas != null)
						{
							//Note that atlases should also be called when is not selected. In the case of updateUI
							button.buttonAtlas = normalAtlas;
						}
						
						if (hoverAtlas != null)
						{
							//Note that atlases should also be called when is not selected. In the case of updateUI
							button.buttonAtlas = hoverAtlas;
						}
						
						if (pressedAtlas != null)
						{
							//Note that atlases should also be called when is not selected. In the case of updateUI
							button.buttonAtlas = pressedAtlas;
						}
						
						if (disabledAtlas != null)
						{
							//Note that atlases should also be called when is not selected. In the case of updateUI
							button.buttonAtlas = disabledAtlas;
						}
						
						// A null or empty name leaves the button's current sprite in place.
						if (!string.IsNullOrEmpty(this.normalSprite))
						{
							button.normalSprite = normalSprite;
						}
						if (!string.IsNullOrEmpty(this.hoverSprite))
						{
							button.hoverSprite = hoverSprite;
						}
						if (!string.IsNullOrEmpty(this.pressedSprite))
						{
							button.pressedSprite = pressedSprite;
						}
						if (!string.IsNullOrEmpty(this.disabledSprite))
						{
							button.disabledSprite = disabledSprite;
						}
					}
					else
					{
						// Restores the copy without checks, including any null or empty sprite
						// names it holds.
						button.defaultColor = unselectedDefaultColor;
						button.hover = unselectedHover;
						button.pressed = unselectedPressed;
						button.disabledColor = unselectedDisabledColor;
						button.buttonAtlas = this.unselectedNormalAtlas;
						button.normalSprite = this.unselectedNormalSprite;
						button.hoverSprite = this.unselectedHoverSprite;
						button.pressedSprite = this.unselectedPressedSprite;
						button.disabledSprite = this.unselectedDisabledSprite;
					}
				}
			}
		}

		/// <summary>
		/// The copy is taken before base.Init runs.
		/// </summary>
		protected override void Init()		
		{
			UpdateColor();
			base.Init();
		}
		
		public void UpdateColor()
		{
			if(this.button == null)
			{
				this.button = GetComponent<UIButton>();
			}
			UpdateUnselectedColorsFromButton();
		}
		
		public void ForceUpdateColor()
		{
			// When unselected, the copy is retaken from the button, so an earlier
			// ChangeUnselectedNormalSprite value is replaced by the button's current sprite. When
			// selected, only the button reference is resolved.
			if(!this.IsSelected)
			{
				this.UpdateColor();
			}
			else if(this.button == null)
			{
				this.button = GetComponent<UIButton>();
			}
			myTransform = transform;
			// Unlike the setter, the selected branch assigns normalSprite even when it is empty.
			if(this.IsSelected)
			{
				button.normalSprite = normalSprite;
			}
			else
			{
				button.normalSprite = this.unselectedNormalSprite;
			}
		}
		
		public void UpdateButton()
		{
			if(this.button == null)
			{
				this.button = GetComponent<UIButton>();
			}
			if (this.button != null)
			{
				// Both calls pass true, and the button is put back into its Normal state.
				button.UpdateColor(true);
				button.SetState(UIButtonColor.State.Normal, true);
			}
		}

		/// <summary>
		/// Only changes the stored name. It reaches the button on the next deselect, unless a later
		/// UpdateColor overwrites it with the button's current sprite first.
		/// </summary>
		public void ChangeUnselectedNormalSprite (string spriteName)
		{
			this.unselectedNormalSprite = spriteName;
		}
		
		/// <summary>
		/// Without a button, this does nothing and the previous copy stays.
		/// </summary>
		private void UpdateUnselectedColorsFromButton()
		{
			if(button != null)
			{	unselectedDefaultColor = button.defaultColor;
				unselectedHover = button.hover;
				unselectedPressed = button.pressed;
				unselectedDisabledColor = button.disabledColor;
			
				unselectedDefaultColor = button.defaultColor;
				unselectedHover = button.hover;
				unselectedPressed = button.pressed;
				unselectedDisabledColor = button.disabledColor;
				unselectedNormalAtlas = button.buttonAtlas;
				
				
				
				unselectedNormalSprite = button.normalSprite;
				unselectedHoverSprite = button.hoverSprite;
				unselectedPressedSprite = button.pressedSprite;
				unselectedDisabledSprite = button.disabledSprite;
			}
		}
	}
}
