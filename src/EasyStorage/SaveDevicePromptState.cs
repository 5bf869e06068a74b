namespace EasyStorage
{
	/// <summary>
	/// Represents the state of a save device.
	/// </summary>
	internal enum SaveDevicePromptState
	{
		/// <summary>There is no save device state event to handle.</summary>
		None,
		/// <summary>The device needs to be prompted for.</summary>
		ShowSelector,
		/// <summary>Prompting for a device was canceled.</summary>
		PromptForCanceled,
		/// <summary>Prompting for a previously forced device was canceled.</summary>
		ForceCanceledReselection,
		/// <summary>Prompting for a device was disconnected.</summary>
		PromptForDisconnected,
		/// <summary>Prompting for a previously forced device was disconnected.</summary>
		ForceDisconnectedReselection
	}
}
