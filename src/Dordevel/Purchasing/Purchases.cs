/*
 * Declares the in-app purchase catalogue: a static array of Purchase entries, each pairing a
 * product identifier with a consumable flag and callbacks that credit the player through
 * ShopWindow or disable ads. Store code can fill in an entry's display price with SetPrice and
 * then call Success, Fail or FailInit to run the matching callback. Ids come from one static
 * counter shared by every Purchase, so they follow construction order.
 */
using System;
using UnityEngine;

namespace Dordevel.Purchasing {
	public class Purchases {

		/// <summary>
		/// One store product; its callbacks are plain delegates, and any of them may be null.
		/// </summary>
		public class Purchase {
			
			/// <summary>
			/// Shared by all instances and incremented in the constructor; the array below builds
			/// its entries in written order, so they take consecutive ids (0 to 15 if no other
			/// Purchase was built first).
			/// </summary>
			static private int currentId = 0;
			public int id;
			public string title;
			/// <summary>
			/// Empty until SetPrice is called, so UI that reads it before a price arrives shows
			/// nothing.
			/// </summary>
			public string priceStr = string.Empty;
			public System.Action callback;
			public System.Action failCallback;
			public System.Action failInitCallback;
			public bool consumable;

			public Purchase(string title, bool consumable, System.Action callback, System.Action failCallback = null, System.Action failInitCallback = null) {
				this.title = title;
				this.consumable = consumable;
				this.callback = callback;
				this.failCallback = failCallback;
				this.failInitCallback = failInitCallback;
				// Post-increment: the first instance gets 0 and leaves the counter at 1.
				this.id = currentId++;
			}

			public void SetPrice(string price) {
				priceStr = price;
			}
			
			/// <summary>
			/// Success, Fail and FailInit each skip a null delegate, so an entry built without that
			/// handler ignores the outcome instead of throwing.
			/// </summary>
			public void Success() {
				if (callback != null) {
					callback();
				}
			}

			public void Fail() {
				if (failCallback != null) {
					failCallback();
				}
			}

			public void FailInit() {
				if (failInitCallback != null) {
					failInitCallback();
				}
			}
		}

		/// <summary>
		/// Sixteen entries: five money packs, one ad removal, five premium packs and five fuel
		/// packs. No entry passes failInitCallback, so FailInit does nothing for any of them.
		/// </summary>
		static public Purchase[] list = new Purchase[] {
			new Purchase("com.welvenex.warplane.money_pack_5000k", true, delegate {
                // Every money pack hands the same parameter to ShopWindow, so this callback does
                // not carry the pack size.
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, delegate {
                ShopWindow.PackFail();
            }),
			new Purchase("com.welvenex.warplane.money_pack_1000k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, delegate {
                ShopWindow.PackFail();
            }),
			new Purchase("com.welvenex.warplane.money_pack_500k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.money_pack_250k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.money_pack_50k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.no_ads", false, delegate {                
                DordevelLocator.getPlugin().DisableAds();
            }, delegate {
            }),
            
            new Purchase("com.welvenex.warplane.premium_pack_10k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.premium_pack_4k", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.premium_pack_1500", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.premium_pack_750", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.premium_pack_250", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, delegate {
                ShopWindow.PackFail();
            }),
            
            new Purchase("com.welvenex.warplane.fuel_pack_500", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.fuel_pack_150", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.fuel_pack_50", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.fuel_pack_20", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, delegate {
                ShopWindow.PackFail();
            }),
            new Purchase("com.welvenex.warplane.fuel_pack_10", true, delegate {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, delegate {
                ShopWindow.PackFail();
            })
        };

	}
}
