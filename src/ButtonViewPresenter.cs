/*
 * Wraps an NGUI button as a view presenter. Its properties read and write the label text, the
 * localization key and the normal sprite. It switches clickability through the collider and the
 * button state, and tracks selection through a ButtonSelectable, an icon or a tween. During Init,
 * InitUnityMsg wires the button's onClick to OnButtonClicked, which then raises Clicked and then
 * ClickedWithID with iD. Every optional reference is null-checked, so a part that is not assigned
 * is skipped.
 */
using System;

namespace WelreNia
{
	public class ButtonViewPresenter : ViewPresenter 
	{
		public Action Clicked;
		public Action<string> ClickedWithID;
		
		public UIButton Button;
		public UnityEngine.Collider buttonCollider;
		
		public UILabel ButtonLabel;
		public UILocalize ButtonLocalize;
		public ButtonSelectable selectButton;
		public UnityEngine.GameObject selectedIcon;

		public UITweener selectTween;
		/// <summary>
		/// Guards selectTween, so repeated Select or UnSelect calls play it forward or back only
		/// once per change of state.
		/// </summary>
		private bool selected = false;
		
		/// <summary>
		/// Passed to ClickedWithID; the submenus set it to a game number or a language code.
		/// </summary>
		public string iD = string.Empty;
		
		public string Text
		{
			get
			{
				return (ButtonLabel != null) ? ButtonLabel.text : string.Empty;
			}
			set
			{
				if(ButtonLabel != null)
				{
					ButtonLabel.text = value;
				}
			}
		}
		
		public string LocaKey
		{
			get
			{
				return (ButtonLocalize != null) ? ButtonLocalize.key : string.Empty;
			}
			set
			{
				if(ButtonLocalize != null)
				{
					ButtonLocalize.key = value;
				}
			}
		}
		
		public string ImageSpriteName
		{
			get
			{
				return (Button != null) ? Button.normalSprite : string.Empty;
			}
			
			set
			{
				if(Button != null)
				{
					Button.normalSprite = value;
				}
			}
		}
		
		public override void Enable()
		{
			base.Enable();
		}
		
		public override void Disable()
		{
			base.Disable();
		}
		
		public bool IsClickable
		{
			get
			{
				if(buttonCollider == null)
				{
					// The collider is looked up lazily and cached, here and in Clickable and
					// UnClickable.
					buttonCollider = GetComponent<UnityEngine.Collider>();
				}

				return (buttonCollider != null && buttonCollider.enabled);
			}
		}

		public void Clickable(bool immediately = false)
		{
			if (buttonCollider == null)
			{
				buttonCollider = GetComponent<UnityEngine.Collider>();
			}

			if(buttonCollider != null)
			{
				buttonCollider.enabled = true;
			}

			if (Button != null)
			{
				Button.SetState(UIButtonColor.State.Normal, immediately);
			}
		}

		public void UnClickable(bool immediately = false)
		{
			if (buttonCollider == null)
			{
				buttonCollider = GetComponent<UnityEngine.Collider>();
			}

			if(buttonCollider != null)
			{
				buttonCollider.enabled = false;
			}

			if (Button != null)
			{
				Button.SetState(UIButtonColor.State.Disabled, immediately);
			}
		}

		public bool IsSelected
		{
			// The ButtonSelectable state takes priority over the icon; with neither, the button
			// counts as unselected.
			get
			{
				if(selectButton != null)
				{
					return selectButton.IsSelected;
				}
				else if(selectedIcon != null)
				{
					return selectedIcon.activeInHierarchy;
				}
				else
				{
					return false;
				}
			}
		}
		
		public void Select()
		{
			if(selectButton != null)
			{
				selectButton.IsSelected = true;

			}

			if (selectedIcon != null)
			{
				selectedIcon.SetActive(true);

			}

			if (selectTween != null && !selected)
			{
				selected = true;
				selectTween.Play(true);
			}
		}

		public void UnSelect()
		{
			if(selectButton != null)
			{
				selectButton.IsSelected = false;
			}

			if (selectedIcon != null)
			{
				selectedIcon.SetActive(false);
			}

			if (selectTween != null && selected)
			{
				selected = false;
				selectTween.Play(false);
			}
		}
		
		protected virtual void OnButtonClicked()
		{
			if(Clicked != null)
			{
				Clicked();
			}
			
			if(ClickedWithID != null)
			{
				ClickedWithID(iD);
			}
		}
		
		
		
		protected override void InitUnityMsg()
		{			
			base.InitUnityMsg();
			
			WireUIEvents();
		}
		
		#region UI Wireframe
		protected virtual void WireUIEvents()
		{
			// Adds the delegate only when onClick is empty, so a repeated Init does not make
			// clicks fire twice and handlers set in the inspector are kept instead.
			if(Button != null && Button.onClick.Count <= 0)
			{
				// The handler is bound by method name, so renaming OnButtonClicked would unbind
				// it.
				Button.onClick.Add(new EventDelegate(this, "OnButtonClicked"));
			}
		}
		#endregion
	}
}
