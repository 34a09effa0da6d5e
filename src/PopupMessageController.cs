/*
 * Shows a modal popup whose title, text and button labels are localization keys read from
 * PopupMessageModel. The model's OnPopupActiveChanged event chooses one of three button layouts.
 * Each button forwards to the model's confirm, deny or cancel action and then hides the popup.
 */
using UnityEngine;

namespace WelreNia
{
	public class PopupMessageController : TBBase
	{
		[Header("NGUI UI Elements")]
		public ButtonViewPresenter oneButtonConfirm;
		public ButtonViewPresenter twoButtonConfirm;
		public ButtonViewPresenter twoButtonCancel;
		public ButtonViewPresenter threeButtonYes;
		public ButtonViewPresenter threeButtonNo;
		public ButtonViewPresenter threeButtonCancel;

		[Header("Layout Elements")]
		public UILocalize TitleLocalize;
		public UILocalize ExplanationLocalize;
		public GameObject OneButtonSetup;
		public GameObject TwoButtonSetup;
		public GameObject ThreeButtonSetup;
		public GameObject popupParent;

		[Header("Models")]
		public PopupMessageModel popupModel;

		protected override void Init()
		{
			base.Init();

			popupModel.OnPopupActiveChanged += ShowPopup;

			// Each action is subscribed before HidePopup, so it runs before HidePopup calls
			// popupModel.Reset on the same click.
			oneButtonConfirm.Clicked += popupModel.ConfirmAction;
			twoButtonConfirm.Clicked += popupModel.ConfirmAction;
			twoButtonCancel.Clicked += popupModel.CancelAction;
			threeButtonYes.Clicked += popupModel.ConfirmAction;
			threeButtonNo.Clicked += popupModel.DenyAction;
			threeButtonCancel.Clicked += popupModel.CancelAction;

			oneButtonConfirm.Clicked += HidePopup;
			twoButtonConfirm.Clicked += HidePopup;
			twoButtonCancel.Clicked += HidePopup;
			threeButtonYes.Clicked += HidePopup;
			threeButtonNo.Clicked += HidePopup;
			threeButtonCancel.Clicked += HidePopup;
		}

		/// <summary>
		/// Only the chosen layout is switched on here. Any other layout value gets no buttons, only
		/// the title, text and parent.
		/// </summary>
		private void ShowPopup(PopupMessageButtonLayout layout)
		{
			TitleLocalize.key = popupModel.titleKey;
			ExplanationLocalize.key = popupModel.explanationKey;

			switch (layout)
			{
				case PopupMessageButtonLayout.OneButton:
					oneButtonConfirm.LocaKey = popupModel.confirmKey;
					OneButtonSetup.SetActive(true);
					break;
				case PopupMessageButtonLayout.TwoButtons:
					twoButtonConfirm.LocaKey = popupModel.confirmKey;
					twoButtonCancel.LocaKey = popupModel.cancelKey;
					TwoButtonSetup.SetActive(true);
					break;
				case PopupMessageButtonLayout.ThreeButtons:
					threeButtonYes.LocaKey = popupModel.confirmKey;
					threeButtonCancel.LocaKey = popupModel.cancelKey;
					threeButtonNo.LocaKey = popupModel.denyKey;
					ThreeButtonSetup.SetActive(true);
					break;
			}

			popupParent.SetActive(true);
		}

		private void HidePopup()
		{
			// All three layouts are switched off whichever one was shown, so the next ShowPopup
			// starts from none.
			popupModel.Reset();
			OneButtonSetup.SetActive(false);
			TwoButtonSetup.SetActive(false);
			ThreeButtonSetup.SetActive(false);

			popupParent.SetActive(false);
		}
	}
}
