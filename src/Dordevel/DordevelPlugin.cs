using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using Dordevel.IDChecker;

namespace Dordevel
{
	/// <summary>
	/// The ad and analytics service over the networks' SDKs: the banner rotation, interstitials,
	/// rewarded video and events.
	/// </summary>
	public class DordevelPlugin : MonoBehaviour, IDordevel
	{
		const string NO_ADS_KEY = "dordevel_no_ads";

		/// <summary>
		/// Banner and interstitial order: Admob first, Applovin last, as its banner arms no load
		/// timeout and would hold the slot until the next refresh.
		/// </summary>
		static readonly AdNetwork[] queue = { AdNetwork.Admob, AdNetwork.Facebook, AdNetwork.Applovin };

		public bool admobEnabled = true;
		public bool facebookEnabled = true;
		public bool applovinEnabled = true;
		/// <summary>The promoted app LoadButton gives; none when null.</summary>
		public DordevelButton promotedApp = new DordevelButton { title = "More games", url = "https://example.com/more-games" };

		DordevelBannerWrapper banner;
		InterstitialAd admobInterstitial;
		AudienceNetwork.InterstitialAd facebookInterstitial;
		RewardedAd video;
		Action<bool> videoCallback;
		bool videoWatched;

		public event Action OnInterstitialAdClosed;

		public bool IsInterstitialLoaded { get { return Array.Exists(queue, IsInterstitialReady); } }
		public bool IsRewardedVideoLoaded { get { return video.IsLoaded(); } }
		public bool IsRewardedVideoShowing { get { return video.showing; } }

		public GameObject GetGameObject()
		{
			return gameObject;
		}

		public bool IsNetworkEnabled(AdNetwork network)
		{
			switch (network)
			{
				case AdNetwork.Admob: return admobEnabled;
				case AdNetwork.Facebook: return facebookEnabled;
				default: return applovinEnabled;
			}
		}

		/// <summary>Loads each network's interstitial and the rewarded video.</summary>
		public void Init()
		{
			admobInterstitial = new InterstitialAd(DordevelIDChecker.GetTokenByType(TokenType.AdMob_Interstitial));
			admobInterstitial.OnAdClosed += (s, e) => { admobInterstitial.LoadAd(new AdRequest.Builder().Build()); InterstitialClosed(); };
			admobInterstitial.LoadAd(new AdRequest.Builder().Build());

			facebookInterstitial = new AudienceNetwork.InterstitialAd(FacebookSettings.Instance.FacebookInterstitialId);
			facebookInterstitial.InterstitialAdDidClose = () => { facebookInterstitial.LoadAd(); InterstitialClosed(); };
			facebookInterstitial.LoadAd();

			AppLovin.PreloadInterstitial();

			video = new RewardedAd(DordevelIDChecker.GetTokenByType(TokenType.AdMob_RewardedVideo));
			video.OnUserEarnedReward += (s, e) => videoWatched = true;
			video.OnAdClosed += (s, e) => VideoClosed();
			video.LoadAd(new AdRequest.Builder().Build());
		}

		/// <summary>Kept in PlayerPrefs: no banner or interstitial from now on.</summary>
		public void DisableAds()
		{
			PlayerPrefs.SetInt(NO_ADS_KEY, 1);
			HideBanner();
		}

		bool AdsDisabled()
		{
			return PlayerPrefs.GetInt(NO_ADS_KEY) == 1;
		}

		/// <summary>Loads the banner rotation the first time, then shows the next banner.</summary>
		public void ShowBanner()
		{
			if (AdsDisabled())
				return;
			if (banner == null)
			{
				banner = new DordevelBannerWrapper(queue);
				banner.Load();
			}
			else
				banner.Show();
		}

		public void HideBanner()
		{
			if (banner != null)
				banner.Hide();
		}

		/// <summary>Unscaled time, so the rotation goes on while the game is paused.</summary>
		void Update()
		{
			if (banner != null)
				banner.OnUpdate(Time.unscaledDeltaTime);
		}

		public void ShowInterstitial(AdNetwork exclude)
		{
			ShowFirstInterstitial(n => n != exclude);
		}

		public void ShowInterstitial()
		{
			ShowFirstInterstitial(n => true);
		}

		/// <summary>Shows the first loaded interstitial in queue order among the allowed networks.</summary>
		void ShowFirstInterstitial(Predicate<AdNetwork> allowed)
		{
			if (AdsDisabled())
				return;
			AdNetwork[] ready = Array.FindAll(queue, n => allowed(n) && IsInterstitialReady(n));
			if (ready.Length == 0)
				return;
			switch (ready[0])
			{
				case AdNetwork.Admob: admobInterstitial.Show(); break;
				case AdNetwork.Facebook: facebookInterstitial.Show(); break;
				default: AppLovin.ShowInterstitial(() => { AppLovin.PreloadInterstitial(); InterstitialClosed(); }); break;
			}
		}

		bool IsInterstitialReady(AdNetwork network)
		{
			if (!IsNetworkEnabled(network))
				return false;
			switch (network)
			{
				case AdNetwork.Admob: return admobInterstitial.IsLoaded();
				case AdNetwork.Facebook: return facebookInterstitial.IsValid();
				default: return AppLovin.HasPreloadedInterstitial();
			}
		}

		void InterstitialClosed()
		{
			if (OnInterstitialAdClosed != null)
				OnInterstitialAdClosed();
		}

		/// <summary>A video shown as an interstitial: no reward, and none once ads are disabled.</summary>
		public void ShowInterstitialVideoAd()
		{
			if (!AdsDisabled())
				ShowRewardedVideoAd(null);
		}

		/// <summary>callback(true) once the video was watched; callback(false) if none is loaded.</summary>
		public void ShowRewardedVideoAd(Action<bool> callback)
		{
			if (!video.IsLoaded())
			{
				if (callback != null)
					callback(false);
				return;
			}
			videoCallback = callback;
			videoWatched = false;
			video.Show();
		}

		void VideoClosed()
		{
			Action<bool> callback = videoCallback;
			videoCallback = null;
			video.LoadAd(new AdRequest.Builder().Build());
			if (callback != null)
				callback(videoWatched);
		}

		public void LoadButton(Action<DordevelButton> onButtonLoadedCallback)
		{
			onButtonLoadedCallback(promotedApp);
		}

		public void SendEvent(string p1) { Analytics.LogEvent(p1); }
		public void SendEvent(string p1, string p2) { Send(p1, p2); }
		public void SendEvent(string p1, string p2, string p3) { Send(p1, p2, p3); }
		public void SendEvent(string p1, string p2, string p3, string p4) { Send(p1, p2, p3, p4); }
		public void SendEvent(string p1, string p2, string p3, string p4, string p5) { Send(p1, p2, p3, p4, p5); }

		/// <summary>The first value names the event; the others go as "p2" … "p5".</summary>
		void Send(string name, params string[] values)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			for (int i = 0; i < values.Length; i++)
				param.Add("p" + (i + 2), values[i]);
			Analytics.LogEvent(name, param);
		}
	}
}
