namespace NativeDialogModes
{
	/// <summary>
	/// Share dialog modes. Nothing in these files references them.
	/// </summary>
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
