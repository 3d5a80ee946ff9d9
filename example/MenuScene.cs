/*
 * Builds the menu's scenes and UI prefabs in code and registers a reset for the menu classes'
 * static state. BuildMenu creates the top panel, a GameController, the start window, the main
 * window with three stage windows, and the shop. It then creates the WindowsManager holding those
 * windows, which the button lambdas reach through a captured local. Make, Label and Btn create
 * objects by name, the names that the Host's click command and the window controllers look up.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dordevel;

/// <summary>
/// The menu's scenes and prefabs, wired as the scene files would be: the "Menu" scene (start
/// window, main window with the stages, top panel and shop), the "LoadScene" scene and the prefabs
/// UI/TopPanel, UI/Popup, UI/ShopCell and UI/Shop.
/// </summary>
public static class MenuScene
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("LoadScene", () => new GameObject("loader").AddComponent<SceneLoader>());
		Engine.RegisterPrefab("UI/TopPanel", BuildTopPanel);
		Engine.RegisterPrefab("UI/Popup", BuildPopup);
		Engine.RegisterPrefab("UI/ShopCell", BuildShopCell);
		Engine.RegisterPrefab("UI/Shop", BuildShop);
		// Host.Setup empties ResetStatics after calling it, so this handler is added once per
		// setup rather than piling up.
		Host.ResetStatics += ResetStatics;
	}

	/// <summary>
	/// Puts the menu's static state back to a first launch: start window, Hangar stage, money shop
	/// tab, no last bought item, buyId 0, no playing sounds, no store prices.
	/// </summary>
	static void ResetStatics()
	{
		Constants.defaultWindow = Constants.Window.Start;
		Constants.shopStage = Constants.ShopStages.Money;
		WindowsManager.currentWindow = Constants.Window.Start;
		WindowsManager.currentStage = Constants.Stage.Hangar;
		ShopWindow.lastBuyedItem = null;
		BuyerManager.buyId = 0;
		SoundManager.playing.Clear();
		Store.answerPaid = false;
		Store.prices.Clear();
	}

	static void BuildMenu()
	{
		// The top panel first, so that its Awake (which hides it) runs before the windows show it.
		BuildTopPanel();
		// The button lambdas below capture this variable, not its value, and read it when clicked,
		// after the WindowsManager is assigned at the end.
		WindowsManager wm = null;

		GameController game = Make("GameController", null).AddComponent<GameController>();
		GameObject scene3D = Make("start_3d", null);
		var start = Make("StartWindow", null).AddComponent<WindowStartController>();
		// _3DScene is private, so it is set through reflection; if the field is renamed, GetField
		// returns null and this line throws.
		typeof(WindowStartController).GetField("_3DScene", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(start, scene3D);
		// Listeners run in the order given: show the main window, then call ShowStage().
		Btn("button_start", start.transform, "", () => wm.ShowWindow(Constants.Window.Main), () => wm.ShowStage());
		Btn("button_more", start.transform, "", game.ShowMoreGames);

		var main = Make("MainWindow", null).AddComponent<WindowMainController>();
		main.fuelWarning = Label("fuel_warning", main.transform, "Not enough fuel to fly").gameObject;
		Btn("button_shop", main.transform, "Shop", game.ShowShop);

		// Stage windows are named after Constants.Stage values 0 to 2, with titles in the same
		// order. i = 0 gives object Hangar with hangar_back and hangar_next; only the last stage's
		// next button reads Fight.
		var stages = new IWindow[3];
		string[] titles = { "Hangar", "Weapons", "Mission" };
		for (int i = 0; i < 3; i++)
		{
			string stage = ((Constants.Stage)i).ToString();
			string id = stage.ToLower();
			stages[i] = Make(stage, main.transform).AddComponent<WindowStageController>();
			Label(id + "_title", stages[i].transform, titles[i]);
			Btn(id + "_back", stages[i].transform, "Back", () => wm.ShowStage(false));
			Btn(id + "_next", stages[i].transform, i < 2 ? "Next" : "Fight", () => wm.ShowStage(true));
		}

		// The shop root stays in the scene; the object it returns is not needed here.
		BuildShop();

		wm = Make("WindowsManager", null).AddComponent<WindowsManager>();
		wm.windows = new IWindow[] { start, main };
		wm.stages = stages;
	}

	/// <summary>
	/// Serves both as the UI/TopPanel prefab and as the menu's own top panel.
	/// </summary>
	static GameObject BuildTopPanel()
	{
		var panel = Make("top_panel", null).AddComponent<TopPanel>();
		panel.money = Label("top_money", panel.transform);
		panel.wings = Label("top_wings", panel.transform);
		panel.fuel = Label("top_fuel", panel.transform);
		return panel.gameObject;
	}

	/// <summary>
	/// The shop: ShopWindow and BuyerManager on the root, the (hidden) window with the named
	/// children WindowShopController.Init looks up.
	/// </summary>
	static GameObject BuildShop()
	{
		GameObject root = Make("shop", null);
		var window = Make("ShopWindow", root.transform).AddComponent<WindowShopController>();
		window.gameObject.SetActive(false);
		window.ButtonNotActive = LoadSprite("UI/shop_tab_off");
		window.ButtonMoneyActive = LoadSprite("UI/shop_tab_money");
		window.ButtonPremiumActive = LoadSprite("UI/shop_tab_premium");
		window.ButtonFuelActive = LoadSprite("UI/shop_tab_fuel");
		window.TopButtonNormal = LoadSprite("UI/shop_top_normal");
		window.TopButtonActive = LoadSprite("UI/shop_top_active");
		// A null text gives a bare button, while an empty one still adds the NAME_text child,
		// which BuildPopup relies on.
		Btn("bg", window.transform, null);
		GameObject scroll = Make("shop_popup_scroll", window.transform);
		scroll.AddComponent<ScrollRect>();
		Make("shop_popup_inner_scroll", scroll.transform);
		Btn("shop_popup_button_money", window.transform, "");
		Btn("shop_popup_button_premium", window.transform, "");
		Btn("shop_popup_button_fuel", window.transform, "");
		Btn("popup_close", window.transform, null);

		var shop = root.AddComponent<ShopWindow>();
		shop.window = window;
		shop.buyer = root.AddComponent<BuyerManager>();
		return root;
	}

	static GameObject BuildShopCell()
	{
		GameObject cell = Make("shop_cell", null);
		Label("shop_popup_money_cell_text", cell.transform);
		Make("shop_popup_money_cell_icon", cell.transform).AddComponent<Image>();
		Make("shop_popup_money_cell_bestdeal", cell.transform).AddComponent<Image>();
		Label("shop_popup_money_cell_free", cell.transform);
		Button buy = Btn("shop_popup_money_cell_buy", cell.transform, "");
		Label("shop_popup_money_cell_buy_price", buy.transform);
		Make("shop_popup_money_cell_buy_adicon", buy.transform).AddComponent<Image>();
		return cell;
	}

	static GameObject BuildPopup()
	{
		var popup = Make("popup", null).AddComponent<Popup>();
		Transform t = popup.transform;
		popup.background = Btn("popup_background", t, null);
		popup.title = Label("popup_title", t);
		popup.text = Label("popup_text", t);
		popup.firstButton = Btn("popup_button_first", t, "");
		// Child 0 is the NAME_text label that Btn adds before anything else, so the value label
		// and icon added next become children 1 and 2.
		popup.firstText = popup.firstButton.transform.GetChild(0).GetComponent<Text>();
		popup.firstValue = Label("popup_button_first_value", popup.firstButton.transform);
		popup.firstIcon = Make("popup_button_first_icon", popup.firstButton.transform).AddComponent<Image>();
		popup.secondButton = Btn("popup_button_second", t, "");
		popup.secondText = popup.secondButton.transform.GetChild(0).GetComponent<Text>();
		popup.closeButton = Btn("popup_button_close", t, null);
		popup.adsIcon = Make("popup_adsicon", t);
		popup.adsIcon.AddComponent<Image>();
		return popup.gameObject;
	}

	static GameObject Make(string name, Transform parent)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button with an Image; with text, a NAME_text label child; the listeners as its onClick.
	/// </summary>
	static Button Btn(string name, Transform parent, string text, params UnityAction[] onClick)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		if (text != null)
			Label(name + "_text", go.transform, text);
		foreach (UnityAction action in onClick)
			button.onClick.AddListener(action);
		return button;
	}

	static Sprite LoadSprite(string path)
	{
		return Resources.Load<Sprite>(path);
	}
}
