/*
 * Maps NGUI input messages on this object to Ignition according to the chosen
 * AnimationOrTween.Trigger. Plain variants fire on both states, while the True and False variants
 * fire on one state only. IgniteTrigger passes the trigger name as ButtonEvent and a direction
 * flag as ButtonForward.
 */
using TigerForge;

namespace WelreNia
{
	public class UIButtonTrigger : BaseTrigger 
	{
		public AnimationOrTween.Trigger buttonTrigger;
		
		private bool mStarted = false;
		private bool mHighlighted = false;
		
		private void Start()
		{
			mStarted = true;
		}
		
		private void OnEnable()
		{
			// On re-enable, once Start has run and the object was highlighted, the current hover
			// state is sent again, so a hover change that happened while disabled is caught.
			if (mStarted && mHighlighted)
			{
				OnHover(UICamera.IsHighlighted(gameObject));
			}
		}

		private void OnHover (bool isOver)
		{
			if (enabled)
			{
				if (buttonTrigger == AnimationOrTween.Trigger.OnHover ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnHoverTrue &&  isOver) ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnHoverFalse && !isOver))
				{
					IgniteTrigger(isOver);
				}
				// mHighlighted is updated on every hover while enabled, whatever trigger is
				// chosen.
				mHighlighted = isOver;
			}
		}

		private void OnPress (bool isPressed)
		{
			if (enabled)
			{
				if (buttonTrigger == AnimationOrTween.Trigger.OnPress ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnPressTrue &&  isPressed) ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnPressFalse && !isPressed))
				{
					IgniteTrigger(isPressed);
				}
			}
		}

		private void OnClick ()
		{
			// Click and double click carry no state and always pass true.
			if (enabled && buttonTrigger == AnimationOrTween.Trigger.OnClick)
			{
				IgniteTrigger(true);
			}
		}

		private void OnDoubleClick ()
		{
			if (enabled && buttonTrigger == AnimationOrTween.Trigger.OnDoubleClick)
			{
				IgniteTrigger(true);
			}
		}

		private void OnSelect (bool isSelected)
		{
			if (enabled)
			{
				if (buttonTrigger == AnimationOrTween.Trigger.OnSelect ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnSelectTrue &&  isSelected) ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnSelectFalse && !isSelected))
				{
					// Unlike hover, press and activate, selection always passes forward as true,
					// even on deselect.
					IgniteTrigger(true);
				}
			}
		}
		
		private void OnActivate (bool isActive)
		{
			if (enabled)
			{
				if (buttonTrigger == AnimationOrTween.Trigger.OnActivate ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnActivateTrue &&  isActive) ||
				   (buttonTrigger == AnimationOrTween.Trigger.OnActivateFalse && !isActive))
				{
					IgniteTrigger(isActive);
				}
			}
		}
		
		public void IgniteTrigger(bool forward)
		{
			Parameter parameter = new Parameter();
			parameter["ButtonEvent"] = buttonTrigger.ToString();
			parameter["ButtonForward"] = forward;
			Ignition(parameter);
		}
	}
}
