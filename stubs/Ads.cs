// Stand-ins for the ad networks' SDKs (AdMob, Audience Network, AppLovin); they show nothing. A load
// answers on the next frame; each ad keeps whether it is showing and logs it. MobileAds.failLoads
// fails AdMob's loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdStandIn
{
	/// <summary>Runs the answers on the next frame; keeps AppLovin's ads.</summary>
	public class Pump : MonoBehaviour
	{
		static Pump instance;
		List<(int frame, Action answer)> queued = new List<(int, Action)>();
		Dictionary<string, Ad> ads = new Dictionary<string, Ad>();

		static Pump Get()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("ads_stand_in");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Pump>();
			}
			return instance;
		}

		public static void Next(Action answer) { Get().queued.Add((Time.frameCount, answer)); }

		public static Ad Own(string tag)
		{
			Ad ad;
			if (!Get().ads.TryGetValue(tag, out ad))
				instance.ads[tag] = ad = new Ad(tag);
			return ad;
		}

		void Update()
		{
			var now = queued.FindAll(q => q.frame < Time.frameCount);
			queued.RemoveAll(q => q.frame < Time.frameCount);
			now.ForEach(q => q.answer());
		}
	}

	public class Ad
	{
		public bool loaded, showing;
		readonly string tag;

		public Ad(string tag) { this.tag = tag; }

		public void Load(bool fail, Action onLoaded)
		{
			loaded = false;
			Pump.Next(() => {
				loaded = !fail;
				Debug.Log(tag + (fail ? " failed to load" : " loaded"));
				if (!fail) onLoaded?.Invoke();
			});
		}

		public void SetShown(bool on)
		{
			if (showing == on) return;
			showing = on;
			Debug.Log(tag + (on ? " shown" : " hidden"));
		}

		/// <summary>A full-screen ad, closed on the next frame.</summary>
		public void Play(Action onClosed)
		{
			if (!loaded) return;
			loaded = false;
			SetShown(true);
			Pump.Next(() => { SetShown(false); onClosed(); });
		}
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }
	public enum AdPosition { Bottom }

	public static class MobileAds { public static bool failLoads; }

	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// The id is dropped; the real builder adds it as a test device.
			/// </summary>
			public Builder AddTestDevice(string id) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView : AdStandIn.Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		/// <summary>
		/// Id, size and position are ignored; the real banner uses them to pick its unit and
		/// placement.
		/// </summary>
		public BannerView(string id, AdSize size, AdPosition position) : base("[Admob] banner") { }
		public void LoadAd(AdRequest request) { Load(MobileAds.failLoads, () => { OnAdLoaded?.Invoke(this, EventArgs.Empty); }); }
		public void Show() { SetShown(true); }
		public void Hide() { SetShown(false); }
	}

	public class InterstitialAd : AdStandIn.Ad
	{
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string id) : base("[Admob] interstitial") { }
		public void LoadAd(AdRequest request) { Load(MobileAds.failLoads, null); }
		public bool IsLoaded() { return loaded; }
		public void Show() { Play(() => { OnAdClosed?.Invoke(this, EventArgs.Empty); }); }
	}

	/// <summary>Always watched to the end.</summary>
	public class RewardedAd : AdStandIn.Ad
	{
		public event EventHandler<EventArgs> OnUserEarnedReward, OnAdClosed;
		public RewardedAd(string id) : base("[Admob] rewarded video") { }
		public void LoadAd(AdRequest request) { Load(MobileAds.failLoads, null); }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			Play(() => {
				OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	public static class AdSettings
	{
		/// <summary>
		/// Does nothing, unlike the real AdSettings, which registers the device for test ads.
		/// </summary>
		public static void AddTestDevice(string id) { }
	}

	/// <summary>Once disposed it answers nothing.</summary>
	public class AdView : AdStandIn.Ad
	{
		public Action AdViewDidLoad;
		public Action<string> AdViewDidFailWithError;
		bool disposed;

		public AdView(string id, AdSize size) : base("[Facebook] banner") { }
		/// <summary>
		/// Empty here; the real AdView registers the owner object.
		/// </summary>
		public void Register(GameObject owner) { }
		public void LoadAd() { Load(false, () => { if (!disposed) AdViewDidLoad?.Invoke(); }); }

		public void Show(double y) { SetShown(true); }
		public void Dispose() { disposed = true; SetShown(false); }
	}

	public class InterstitialAd : AdStandIn.Ad
	{
		public Action InterstitialAdDidClose;
		public InterstitialAd(string id) : base("[Facebook] interstitial") { }
		public void LoadAd() { Load(false, null); }
		public bool IsValid() { return loaded; }
		public void Show() { Play(() => { InterstitialAdDidClose?.Invoke(); }); }
	}
}

namespace AudienceNetwork.Utility
{
	public static class AdUtility
	{
		public static double height() { return Screen.height; }
	}
}

/// <summary>The banner shows at once.</summary>
public static class AppLovin
{
	static AdStandIn.Ad Banner { get { return AdStandIn.Pump.Own("[Applovin] banner"); } }
	static AdStandIn.Ad Interstitial { get { return AdStandIn.Pump.Own("[Applovin] interstitial"); } }

	/// <summary>
	/// The x and y are ignored; the real call places the banner there.
	/// </summary>
	public static void ShowAd(float x, float y) { Banner.SetShown(true); }
	public static void HideAd() { Banner.SetShown(false); }
	public static void PreloadInterstitial() { Interstitial.Load(false, null); }
	public static bool HasPreloadedInterstitial() { return Interstitial.loaded; }
	public static void ShowInterstitial(Action onClosed) { Interstitial.Play(onClosed); }
}
