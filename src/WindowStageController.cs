/// <summary>
/// The panel of one stage (Hangar, Weapon or Mission); its object is named after the stage.
/// </summary>
public class WindowStageController : IWindow
{
	public override void Init()
	{
	}

	public override void Show()
	{
		gameObject.SetActive(true);
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
	}

	public override void OnClose()
	{
	}
}
