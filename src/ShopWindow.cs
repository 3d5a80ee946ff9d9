using UnityEngine;
using Dordevel;
using Dordevel.Purchasing;

/// <summary>
/// Opens and closes the shop (WindowShopController) and takes the store's answers. The scene's
/// shop is used, else one is made from the prefab UI/Shop.
/// </summary>
public class ShopWindow : MonoBehaviour
{
	public static ShopWindow instance;
	/// <summary>
	/// The product id of the last pack bought.
	/// </summary>
	public static string lastBuyedItem;

	public WindowShopController window;
	public BuyerManager buyer;

	static System.Action onClose;
	static System.Action onBuySuccess;
	bool inited;

	void Awake()
	{
		instance = this;
	}

	public static void Show(Constants.ShopStages stage, System.Action onClose, System.Action onBuySuccess)
	{
		if (instance == null)
			Instantiate(Resources.Load("UI/Shop"));
		ShopWindow.onClose = onClose;
		ShopWindow.onBuySuccess = onBuySuccess;
		if (!instance.inited)
		{
			instance.window.Init();
			instance.inited = true;
		}
		MoneyList.SetStage(stage);
		instance.window.Show();
		instance.buyer.SetValues(false);
	}

	public static void ShowPremium(System.Action onClose, System.Action onBuySuccess)
	{
		Show(Constants.ShopStages.Premium, onClose, onBuySuccess);
	}

	/// <summary>
	/// Hides the shop, with an interstitial, and runs onClose.
	/// </summary>
	public static void Close()
	{
		SoundManager.Play("click");
		instance.window.HideWithAds();
		if (onClose != null)
			onClose();
	}

	public static void PackBuyed(PlayerInfo.Param param)
	{
		PlayerInfo.Add(param, MoneyList.GetAdd(BuyerManager.buyId));
		lastBuyedItem = Purchases.list[MoneyList.GetPurchase(BuyerManager.buyId)].title;
		instance.buyer.SetValues(param != PlayerInfo.Param.CurrentFuel);
		if (onBuySuccess != null)
			onBuySuccess();
	}

	public static void PackFail()
	{
		Popup.Show(PopupBuilder.Create().SetTitle("purchase_failed_title".s()).SetText("purchase_failed".s())
			.SetFirstButton("button_ok".s(), null).SetCanBackgroundClose(true));
	}
}
