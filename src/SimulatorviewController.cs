/*
 * Links the simulator's native menu bar to SimulatorViewModel. Camera and tilt resets,
 * instructions, overlay toggles, device choice and zoom are sent to the model, and the model's
 * device, zoom and clickability events update the menu in return. The simulator UI is hidden when
 * not running in the simulator. Device frame layouts follow the model's device state, and
 * AR-related entries are hidden when the AR mode becomes None. Once the native menu reports it is
 * ready, the zoom group and device toggle are set to the model's current values.
 */
using UnityEngine;
using TBNativeMenu;

namespace WelreNia
{
	public class SimulatorviewController : TBBase
	{
		public TBNativeMenuBarRoot nativeMenuRoot;
		public TBNativeMenuEntry ResetCamera;
		public TBNativeMenuEntry ResetAccelormeter;
		public TBNativeMenuEntry Instructions;
		public TBNativeMenuToggleEntry showClickArea;
		public TBNativeMenuToggleEntry showPhysicshape;
		public TBNativeMenuToggleEntry hideARTarget;
		public TBNativeMenuRadioButtonParent deviceButton;
		public TBNativeMenuRadioButtonParent zoomButton;
		public Transform tiltVisualization;
		public SimulatorViewModel viewModel;
		public BookModel bookModel;
		public ARModel arModel;

		public TBNativeMenuRadioButtonParent arScenesMenu;
		public TBNativeMenuEntry resetARCamera;

		public GameObject simUI;
		public GameObject iPhoneXLayout;
		public GameObject samsungS8Layout;
		public string iPhoneXStateName = "iPhoneX";
		public string samsungS8StateName = "SamsungS8";

		protected override void Init()
		{
			base.Init();

			// Only the visible UI is hidden outside the simulator; the wiring below still happens.
			if (!ReaderUtils.IsTCSimulator())
			{
				simUI.SetActive(false);
			}

			// DeviceChanged only ever switches layouts on, so both are cleared before the first
			// call picks the matching one.
			iPhoneXLayout.SetActive(false);
			samsungS8Layout.SetActive(false);
			DeviceChanged();

			ResetCamera.Clicked += viewModel.ResetARCamera;
			ResetAccelormeter.Clicked += viewModel.ResetTilt;
			Instructions.Clicked += viewModel.ShowInstructions;
			showClickArea.Clicked += ClickAreClicked;
			showPhysicshape.Clicked += PhysicshapesClicked;
			hideARTarget.Clicked += ARTargetClicked;
			deviceButton.Clicked += ChangeDeviceClicked;
			zoomButton.Clicked += ZoomClicked;

			nativeMenuRoot.nativeMenuInitialized += NativeMenuInitialized;

			arModel.OnARModeChanged += ARModeChanged;
			viewModel.OnMenusClickable += MenusClickable;
			viewModel.OnDeviceChanged += DeviceChanged;
			viewModel.OnZoomChanged += ZoomChanged;
		}
		private void ARModeChanged(ARMode mode)
		{
			// Only ARMode.None hides these entries; any other mode leaves them as they are.
			if (mode == ARMode.None)
			{
				hideARTarget.gameObject.SetActive(false);
				arScenesMenu.gameObject.SetActive(false);
				resetARCamera.gameObject.SetActive(false);
			}
		}


		private void DeviceChanged()
		{
			if (viewModel.IsDevice(iPhoneXStateName))
			{
				iPhoneXLayout.SetActive(true);
			}

			if (viewModel.IsDevice(samsungS8StateName))
			{
				samsungS8Layout.SetActive(true);
			}
		}

		private void NativeMenuInitialized()
		{
			// Matches the zoom float's string form to the radio group's order: 0.5, 1, 2 and 4 map
			// to indices 0 to 3, the same order as ZoomClicked's labels. Any other value leaves
			// the group unchanged.
			switch (viewModel.GetCurrentZoom().ToString())
			{
				case "0.5":
					zoomButton.UpdateToIndex(0);
					break;
				case "1":
					zoomButton.UpdateToIndex(1);
					break;
				case "2":
					zoomButton.UpdateToIndex(2);
					break;
				case "4":
					zoomButton.UpdateToIndex(3);
					break;
			}

			// Without a current device state there is no toggle to activate.
			if(viewModel.deviceStateMachine.CurrentState != null)
			{
				deviceButton.ActivateToggle(viewModel.deviceStateMachine.CurrentState.stateName);
			}
		}

		private void ClickAreClicked()
		{
			viewModel.ShowClickArea(showClickArea.IsSelected());
		}

		private void PhysicshapesClicked()
		{
			viewModel.ShowPhysicShapes(showPhysicshape.IsSelected());
		}

		private void ARTargetClicked()
		{
			// The toggle means "hide", so it is inverted: when selected, the target is not shown.
			viewModel.ShowARTarget(!hideARTarget.IsSelected());
		}

		private void ChangeDeviceClicked(string deviceName)
		{
			viewModel.ChangeDevice(deviceName);
		}

		private void ZoomClicked(string zoomFactor)
		{
			switch (zoomFactor)
			{
				case "0.5x":
					viewModel.Zoom(0.5f);
					break;
				case "1x":
					viewModel.Zoom(1f);
					break;
				case "2x":
					viewModel.Zoom(2f);
					break;
				case "4x":
					viewModel.Zoom(4f);
					break;
				// An unknown label falls back to 1x zoom.
				default:
					viewModel.Zoom(1f);
					break;
			}
		}

		private void ZoomChanged(int index)
		{
			zoomButton.UpdateToIndex(index);
		}

		/// <summary>
		/// Only these six entries follow the flag; the tilt reset and AR-target toggle keep their
		/// current clickability.
		/// </summary>
		private void MenusClickable(bool clickable)
		{
			if (clickable)
			{
				ResetCamera.Clickable();
				Instructions.Clickable();
				showClickArea.Clickable();
				showPhysicshape.Clickable();
				deviceButton.Clickable();
				zoomButton.Clickable();
			}
			else
			{
				ResetCamera.UnClickable();
				Instructions.UnClickable();
				showClickArea.UnClickable();
				showPhysicshape.UnClickable();
				deviceButton.UnClickable();
				zoomButton.UnClickable();
			}
		}
	}
}
