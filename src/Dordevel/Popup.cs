using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
	/// <summary>
	/// What one popup shows: title, text, up to two buttons, the close button and the ads icon.
	/// </summary>
	public class PopupBuilder
	{
		public string title;
		public string text;
		public string firstText;
		public System.Action firstAction;
		public Sprite firstIcon;
		public string firstValue;
		public Color? firstValueColor;
		public string secondText;
		public System.Action secondAction;
		public bool closeButton;
		public System.Action closeAction;
		public bool canBackgroundClose;
		public bool adsIcon;

		public static PopupBuilder Create()
		{
			return new PopupBuilder();
		}

		public PopupBuilder SetTitle(string title)
		{
			this.title = title;
			return this;
		}

		public PopupBuilder SetText(string text)
		{
			this.text = text;
			return this;
		}

		/// <summary>
		/// icon and value: a price shown on the button with its currency icon.
		/// </summary>
		public PopupBuilder SetFirstButton(string text, System.Action action, Sprite icon = null, string value = null)
		{
			firstText = text;
			firstAction = action;
			firstIcon = icon;
			firstValue = value;
			return this;
		}

		public PopupBuilder SetFirstButtonValueColor(Color color)
		{
			firstValueColor = color;
			return this;
		}

		public PopupBuilder SetSecondButton(string text, System.Action action)
		{
			secondText = text;
			secondAction = action;
			return this;
		}

		public PopupBuilder SetCloseButton(bool show, System.Action action)
		{
			closeButton = show;
			closeAction = action;
			return this;
		}

		/// <summary>
		/// A click on the background then acts as the close button.
		/// </summary>
		public PopupBuilder SetCanBackgroundClose(bool can)
		{
			canBackgroundClose = can;
			return this;
		}

		public PopupBuilder SetAdsIcon(bool show)
		{
			adsIcon = show;
			return this;
		}
	}

	/// <summary>
	/// One popup at a time, cloned from the prefab UI/Popup; a click closes it, then runs the
	/// button's action.
	/// </summary>
	public class Popup : MonoBehaviour
	{
		public Text title;
		public Text text;
		public Button firstButton;
		public Text firstText;
		public Image firstIcon;
		public Text firstValue;
		public Button secondButton;
		public Text secondText;
		public Button closeButton;
		public Button background;
		public GameObject adsIcon;

		static Popup current;

		public static bool IsVisible()
		{
			return current != null;
		}

		public static void Show(PopupBuilder builder)
		{
			if (current != null)
				Destroy(current.gameObject);
			current = ((GameObject)Instantiate(Resources.Load("UI/Popup"))).GetComponent<Popup>();
			current.Fill(builder);
		}

		void Fill(PopupBuilder b)
		{
			title.gameObject.SetActive(b.title != null);
			title.text = b.title;
			text.text = b.text;
			firstButton.gameObject.SetActive(b.firstText != null);
			firstText.text = b.firstText;
			firstIcon.gameObject.SetActive(b.firstIcon != null);
			firstIcon.sprite = b.firstIcon;
			firstValue.text = b.firstValue;
			if (b.firstValueColor.HasValue)
				firstValue.color = b.firstValueColor.Value;
			secondButton.gameObject.SetActive(b.secondText != null);
			secondText.text = b.secondText;
			closeButton.gameObject.SetActive(b.closeButton);
			adsIcon.SetActive(b.adsIcon);
			firstButton.onClick.AddListener(() => Click(b.firstAction));
			secondButton.onClick.AddListener(() => Click(b.secondAction));
			closeButton.onClick.AddListener(() => Click(b.closeAction));
			background.enabled = b.canBackgroundClose;
			background.onClick.AddListener(() => Click(b.closeAction));
		}

		void Click(System.Action action)
		{
			SoundManager.Play("click");
			Destroy(gameObject);
			if (action != null)
				action();
		}
	}
}
