/*
 * Runs the shop popup. Init caches the widgets, loads a cell prefab and the parts inside it, and
 * wires the tab and close buttons once. Show and each tab click call InvalidateViews, which clears
 * the list, highlights the tab for Constants.shopStage and clones the prefab once for each
 * MoneyList index. A cell's buy button calls BuyPack, which either plays a rewarded video or hands
 * the index to the buyer. Init must run before the other methods, since they use its cached
 * references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WindowShopController : IWindow
{
	public Sprite ButtonNotActive;
	public Sprite ButtonMoneyActive;
	public Sprite ButtonPremiumActive;
	public Sprite ButtonFuelActive;

	/// <summary>
	/// Tabs switch only between these two sprites: InvalidateViews sets all three tabs to
	/// TopButtonNormal, then sets the selected tab to TopButtonActive.
	/// </summary>
	public Sprite TopButtonNormal;
	public Sprite TopButtonActive;

	Image ButtonMoney;
	Image ButtonPremium;
	Image ButtonFuel;

	GameObject ShopObject;
	GameObject ShopInner;

	GameObject BMoney;
	GameObject BPremium;
	GameObject BFuel;

	Text ShopText;
	Text ShopPrice;
	Text ShopPriceText;
	Text ShopFreeText;
	Image ShopImg;
	Image ShopBestDeal;
	Image ShopAdIcon;

	GameObject CloseShop;
	GameObject BgClose;

	ScrollRect Scroll;

	public override void Init()
	{
		// ShopObject is the loaded prefab asset, not a scene instance, so the widget fields below
		// point into the template that every later Instantiate copies.
		ShopObject = Resources.Load("UI/ShopCell") as GameObject;

		Scroll = gameObject.getChildGameObject("shop_popup_scroll").GetComponent<ScrollRect>();
		ShopInner = gameObject.getChildGameObject("shop_popup_inner_scroll");

		ShopText = ShopObject.getChildGameObject("shop_popup_money_cell_text").GetComponent<Text>();
		ShopImg = ShopObject.getChildGameObject("shop_popup_money_cell_icon").GetComponent<Image>();
		ShopBestDeal = ShopObject.getChildGameObject("shop_popup_money_cell_bestdeal").GetComponent<Image>();
		ShopPriceText = ShopObject.getChildGameObject("shop_popup_money_cell_buy_text").GetComponent<Text>();
		ShopPrice = ShopObject.getChildGameObject("shop_popup_money_cell_buy_price").GetComponent<Text>();
		ShopFreeText = ShopObject.getChildGameObject("shop_popup_money_cell_free").GetComponent<Text>();
		ShopAdIcon = ShopObject.getChildGameObject("shop_popup_money_cell_buy_adicon").GetComponent<Image>();

		BMoney = gameObject.getChildGameObject("shop_popup_button_money");
		ButtonMoney = BMoney.GetComponent<Image>();
		// Listeners are added only here, so Init must run once; a second call would make each
		// click fire twice.
		BMoney.GetComponent<Button>().onClick.AddListener(() => { InitV(Constants.ShopStages.Money); });

		BPremium = gameObject.getChildGameObject("shop_popup_button_premium");
		ButtonPremium = BPremium.GetComponent<Image>();
		BPremium.GetComponent<Button>().onClick.AddListener(() => { InitV(Constants.ShopStages.Premium); });

		BFuel = gameObject.getChildGameObject("shop_popup_button_fuel");
		ButtonFuel = BFuel.GetComponent<Image>();
		BFuel.GetComponent<Button>().onClick.AddListener(() => { InitV(Constants.ShopStages.Fuel); });

		CloseShop = gameObject.getChildGameObject("popup_close");
		CloseShop.GetComponent<Button>().onClick.AddListener(() => { ShopWindow.Close(); });

		BgClose = gameObject.getChildGameObject("bg");
		BgClose.GetComponent<Button>().onClick.AddListener(() => { ShopWindow.Close(); });

		gameObject.getChildGameObject("shop_popup_button_money_text").GetComponent<Text>().text = "shop_money".s().ToUpper();
		gameObject.getChildGameObject("shop_popup_button_premium_text").GetComponent<Text>().text = "shop_premium".s().ToUpper();
		gameObject.getChildGameObject("shop_popup_button_fuel_text").GetComponent<Text>().text = "shop_fuel".s().ToUpper();
	}

	/// <summary>
	/// Called by the tab buttons: it stores the stage in MoneyList, rebuilds the cells, then plays
	/// the click sound.
	/// </summary>
	private void InitV(Constants.ShopStages ss)
	{
		MoneyList.SetStage(ss);
		InvalidateViews();
		SoundManager.Play("click");
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		InvalidateViews();
	}

	public void InvalidateViews()
	{
		// Destroying the old cells first means each rebuild starts empty, and the cells' buy
		// listeners go with them.
		ShopInner.transform.DestroyChildren();

		// Scrolling back to the left edge makes a new tab open on its first cell.
		Scroll.horizontalNormalizedPosition = 0;

		// All tabs are reset first, so a stage outside the three cases below leaves no tab
		// highlighted.
		ButtonMoney.sprite = TopButtonNormal;
		ButtonPremium.sprite = TopButtonNormal;
		ButtonFuel.sprite = TopButtonNormal;

		switch (Constants.shopStage)
		{
			case Constants.ShopStages.Money:
				ButtonMoney.sprite = TopButtonActive;
				break;
			case Constants.ShopStages.Premium:
				ButtonPremium.sprite = TopButtonActive;
				break;
			case Constants.ShopStages.Fuel:
				ButtonFuel.sprite = TopButtonActive;
				break;
		}

		// Covers GetCountStart up to but not including GetCountEnd; for example, start 3 and end 6
		// give shop_cell3 to shop_cell5.
		for (int i = MoneyList.GetCountStart(); i < MoneyList.GetCountEnd(); i++)
		{
			// The money video cell is left out while no rewarded video is loaded, so it is only
			// offered when an ad can play.
			if (!DordevelLocator.getPlugin().IsRewardedVideoLoaded && i == MoneyList.MONEY_VIDEO) continue;

			// These writes change the prefab template and must come before Instantiate, so each
			// clone carries its own index's values. The best-deal badge is always hidden and the
			// free text always shown.
			ShopImg.sprite = MoneyList.GetSprite(i);
			ShopText.text = MoneyList.GetCountText(i);
			ShopBestDeal.enabled = false;
			ShopFreeText.enabled = true;
			ShopFreeText.text = MoneyList.GetCellText(i);
			ShopPrice.text = MoneyList.GetPriceText(i);
			ShopPriceText.text = MoneyList.GetPriceTextBuy(i);
			ShopAdIcon.gameObject.SetActive(MoneyList.isVideoShow(i));

			GameObject AddShopObject = Instantiate(ShopObject, ShopObject.transform.position, ShopObject.transform.rotation);
			AddShopObject.transform.SetParent(ShopInner.transform);
			// SetParent keeps the world transform by default, which can change the clone's scale,
			// so the local scale is set back to one.
			AddShopObject.transform.localScale = new Vector3(1f, 1f, 1f);
			AddShopObject.name = "shop_cell" + i;

			// i is copied because a lambda that captured it would read its value at click time,
			// after the loop has ended.
			int btnNum = i;
			AddShopObject.transform.Find("shop_popup_money_cell_buy").GetComponent<Button>().onClick.AddListener(() => { BuyPack(btnNum); });
		}
	}

	/// <summary>
	/// Video cells go to ShowVideo. Any other cell first stores wp in the static BuyerManager.buyId
	/// and then asks the buyer to make the purchase.
	/// </summary>
	public void BuyPack(int wp)
	{
        SoundManager.Play("click");

        if (MoneyList.isVideoShow(wp))
        {
            ShowVideo(wp);
        }
        else
        {
            BuyerManager.buyId = wp;

            ShopWindow.instance.buyer.BuyMoney(wp);
        }
    }

    private void ShowVideo(int wp)
    {
        // The video is checked again here, because it may have stopped being loaded since the list
        // was built.
        if (DordevelLocator.getPlugin().IsRewardedVideoLoaded)
        {
            // Only the Money and Fuel stages have a branch, so in any other stage no video plays
            // and nothing is granted.
            switch (Constants.shopStage)
            {
                case Constants.ShopStages.Money:
                    DordevelLocator.getPlugin().ShowRewardedVideoAd((result) =>
                    {
                        // The reward is given only when the callback reports true: GetAdd(wp) is
                        // added to money, and then the buyer's values are refreshed.
                        if (result)
                        {
                            PlayerInfo.Add(PlayerInfo.Param.Money, MoneyList.GetAdd(wp));
                            ShopWindow.instance.buyer.SetValues(false);

                            var param = new System.Collections.Generic.Dictionary<string, object>();

                            // current_level is added only when there is no GameController
                            // instance. Each mission then adds its scene name as key and its state
                            // as value, and Dictionary.Add throws if two keys repeat.
                            if (GameController.instance == null)
                                param.Add("current_level", Constants.missionScenes[Constants.currentScene].ToString());

                            for (int i = 0; i < MissionList.GetCount(); i++)
                                param.Add(Constants.missionScenes[i].ToString(), MissionList.GetState(i).ToString());

                            Analytics.LogEvent("shop_video_money", param);
                        }
                    });

                    break;

                case Constants.ShopStages.Fuel:
                    DordevelLocator.getPlugin().ShowRewardedVideoAd((result) =>
                    {
                        if (result)
                        {
                            // This branch follows the money branch, but the amount goes to current
                            // fuel and the event is logged as shop_video_fuel.
                            PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, MoneyList.GetAdd(wp));
                            ShopWindow.instance.buyer.SetValues(false);

                            var param = new System.Collections.Generic.Dictionary<string, object>();

                            if (GameController.instance == null)
                                param.Add("current_level", Constants.missionScenes[Constants.currentScene].ToString());

                            for (int i = 0; i < MissionList.GetCount(); i++)
                                param.Add(Constants.missionScenes[i].ToString(), MissionList.GetState(i).ToString());

                            Analytics.LogEvent("shop_video_fuel", param);
                        }
                    });

                    break;
            }
        }
        else
        {
            VideoAdNotReady.Show();

            Debug.Log("Not ready");
        }
    }

    public override void Hide()
	{
		// Mission warnings are refreshed on each hide, but only when a main window instance
		// exists.
		if (WindowMainController.instance != null)
			WindowMainController.instance.RefreshMissionWarnings();

		gameObject.SetActive(false);
	}

	public override void OnClose()
	{

	}

	/// <summary>
	/// Going through Hide keeps the warning refresh; the interstitial is requested only after the
	/// shop is hidden.
	/// </summary>
	public void HideWithAds()
	{
		Hide();

		Debug.Log("! SHOW ADS");

        DordevelLocator.getPlugin().ShowInterstitial();
    }
}
