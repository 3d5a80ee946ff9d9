/*
 * Keeps a single TopPanel showing money, premium currency and fuel, finding it in the scene or
 * spawning it from a Resources prefab. Show fills the fields from PlayerInfo, while CountMoney and
 * CountPremium assume the instance already exists.
 */
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Dordevel
{
	public class TopPanel : MonoBehaviour {
		public Text money;
		public Text wings;
		public Text fuel;

		private static TopPanel instance = null;
		/// <summary>
		/// For 1000 or more, val/100 is integer division, so 1250 gives 12, then 1.2, shown as
		/// "1.2K".
		/// </summary>
		private static Counter.Formatter moneyFormatter = (long val) => val >= 1000 ? (Mathf.Round(val / 100) / 10f).ToString("0.0") + "K" : Mathf.Round(val).ToString();
		private static Counter.Formatter premiumFormatter = (long val) => val >= 1000 ? (Mathf.Round(val / 100) / 10f).ToString("0.0") + "K" : Mathf.Round(val).ToString();

		/// <summary>
		/// Hides straight after registering, so the panel stays hidden until Show is called.
		/// </summary>
		private void Awake() {
			GenerateTopPanel ();
			Hide ();
		}

		public static void Show() {
			GenerateTopPanel ();
			instance.gameObject.SetActive (true);
			instance.money.GetOrAddComponent<Counter> ().SetFormatter (moneyFormatter);
			instance.wings.GetOrAddComponent<Counter> ().SetFormatter (premiumFormatter);
			instance.money.GetOrAddComponent<Counter> ().ForceSetNumber(PlayerInfo.Get(PlayerInfo.Param.Money, false));
			instance.wings.GetOrAddComponent<Counter> ().ForceSetNumber (PlayerInfo.Get(PlayerInfo.Param.PremiumMoney, false));
			// Current fuel over the HangarPrefs Fuel value, for example "3/5".
			instance.fuel.text = string.Format("{0}/{1}",
				PlayerInfo.Get(PlayerInfo.Param.CurrentFuel, false),
				HangarPrefs.GetValue(PlayerInfo.Param.Fuel));
		}

		public static void Hide() {
			if (instance != null)
				instance.gameObject.SetActive (false);
		}

		public static void GenerateTopPanel() {
			if (instance == null) {
				// A panel already in the scene wins; the prefab is only loaded when none is found.
				instance = FindObjectOfType<TopPanel> ();
				if (instance == null) {
					GameObject obj = Instantiate (Resources.Load ("UI/TopPanel") as GameObject);
					instance = obj.GetComponent<TopPanel> ();
				}
			}
		}

		public static void CountMoney(int to, bool add = true) {
			// With add true, to is added to the counter's number: 500 plus 200 gives 700.
			instance.money.GetOrAddComponent<Counter> ().number = to + (add ? instance.money.GetOrAddComponent<Counter> ().number : 0);
		}

		public static void CountPremium(int to, bool add = true) {
			instance.wings.GetOrAddComponent<Counter> ().number = to + (add ? instance.wings.GetOrAddComponent<Counter> ().number : 0);
		}
	}

}
