/*
 * Platform layer for alerts: shows or dismisses an Alert, registers a dismiss callback, and
 * receives named events.
 */
using System;

namespace PaperPlaneTools
{
	public interface IAlertPlatformAdapter
	{
		void SetOnDismiss(Action action);

		void Show(Alert alert);

		void Dismiss();

		void HandleEvent(string name, string value);
	}
}
