using Dordevel;

/// <summary>
/// The popup saying no video is ready.
/// </summary>
public static class VideoAdNotReady
{
	public static void Show()
	{
		Popup.Show(PopupBuilder.Create().SetTitle("video_not_ready_title".s()).SetText("video_not_ready".s())
			.SetFirstButton("button_ok".s(), null).SetCanBackgroundClose(true));
	}
}
