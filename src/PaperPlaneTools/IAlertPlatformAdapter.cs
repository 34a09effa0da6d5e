/*
 * Platform hook for alerts: show, dismiss, a dismiss callback and named events.
 */
using System;

namespace PaperPlaneTools
{
	public interface IAlertPlatformAdapter
	{
		void SetOnDismiss(Action action);
		void Show(global::PaperPlaneTools.Alert alert);
		void Dismiss();
		void HandleEvent(string name, string value);
	}
}
