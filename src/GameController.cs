using UnityEngine;
using Dordevel;

/// <summary>
/// The menu scene's controller; instance is set while the menu is open.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		DordevelLocator.getPlugin().ShowBanner();
	}

	/// <summary>
	/// The menu's shop button: opens the shop on the Money tab.
	/// </summary>
	public void ShowShop()
	{
		SoundManager.Play("click");
		ShopWindow.Show(Constants.ShopStages.Money, null, null);
	}

	/// <summary>
	/// The start window's MORE GAMES button: opens the promoted app's link.
	/// </summary>
	public void ShowMoreGames()
	{
		SoundManager.Play("click");
		DordevelLocator.getPlugin().LoadButton(button => Application.OpenURL(button.url));
	}
}
