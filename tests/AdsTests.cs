using System.Linq;
using Dordevel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The banner, interstitials, the Tapjoy callbacks, and the banner rotation and no-ads rules.</summary>
[Collection("engine")]
public class AdsTests
{
	/// <summary>The menu's banner goes to the next network 15 s after a failed load and at the 60 s refresh; hidden on request.</summary>
	[Fact]
	public void BannerRotatesOnMenu()
	{
		GoogleMobileAds.Api.MobileAds.failLoads = true;
		try
		{
			Host.Setup();
			Engine.Run(14);
			Assert.Contains("Banner queue = Admob,Facebook,Applovin,", Engine.Log);
			Assert.Contains("Change banner to Admob", Engine.Log);
			Assert.DoesNotContain("Change banner to Facebook", Engine.Log);
			Engine.Run(2);
			Assert.Contains("[Facebook] banner shown", Engine.Log);
			Engine.Run(45);
			Assert.Contains("[Facebook] banner hidden", Engine.Log);
			Assert.Contains("[Applovin] banner shown", Engine.Log);
			DordevelLocator.getPlugin().HideBanner();
			Assert.Equal("[Applovin] banner hidden", Engine.Log.Last());
		}
		finally
		{
			GoogleMobileAds.Api.MobileAds.failLoads = false;
		}
	}

	/// <summary>Closing the shop shows an interstitial, which closes and loads again for the fail popup's return to the hangar.</summary>
	[Fact]
	public void ClosingShopShowsInterstitial()
	{
		Host.Setup();
		Engine.Run(0.5f);
		bool closed = false;
		DordevelLocator.getPlugin().OnInterstitialAdClosed += () => closed = true;
		ShopWindow.Show(Constants.ShopStages.Money, null, null);
		Host.Run("click popup_close");
		Assert.Contains("[Admob] interstitial shown", Engine.Log);
		Engine.Run(0.1f);
		Assert.True(closed);
		Constants.currentScene = 6;
		SceneManager.LoadScene("Mission07");
		Engine.Run(0.1f);
		WorldManager.instance.DroneCrashed(Vector3.zero);
		Host.Run("click popup_button_second");
		Assert.Equal(2, Engine.Log.Count(l => l == "[Admob] interstitial shown"));
	}

	[Fact]
	public void TapjoyUserIdIsEmpty()
	{
		Assert.Equal("", new TapjoyUnity.TapjoyCallbacksSample().GetFyberUserId());
	}

	[Fact]
	public void DisabledNetworkIsSkipped()
	{
		Engine.Reset();
		var plugin = (DordevelPlugin)DordevelLocator.getPlugin();
		plugin.facebookEnabled = false;
		GoogleMobileAds.Api.MobileAds.failLoads = true;
		try
		{
			plugin.ShowBanner();
			Engine.Run(16);
		}
		finally
		{
			GoogleMobileAds.Api.MobileAds.failLoads = false;
		}
		Assert.Contains("[Applovin] banner shown", Engine.Log);
		Assert.DoesNotContain("Change banner to Facebook", Engine.Log);
	}

	/// <summary>A load answering after Hide or after the rotation moved on shows nothing.</summary>
	[Fact]
	public void StaleLoadsShowNothing()
	{
		Engine.Reset();
		IDordevel plugin = DordevelLocator.getPlugin();
		plugin.ShowBanner();
		plugin.HideBanner();
		Engine.Run(0.1f);
		Assert.Contains("[Admob] banner loaded", Engine.Log);
		plugin.ShowBanner();
		plugin.ShowBanner();
		Engine.Run(0.1f);
		Assert.Contains("[Facebook] banner loaded", Engine.Log);
		Assert.Equal(new[] { "[Applovin] banner shown" }, Engine.Log.Where(l => l.EndsWith(" shown")));
		plugin.HideBanner();
		Assert.Equal("[Applovin] banner hidden", Engine.Log.Last());
	}

	/// <summary>The no-ads product stops banners and interstitials for good; rewarded video still plays.</summary>
	[Fact]
	public void NoAdsPurchaseDisablesAds()
	{
		Engine.Reset();
		IDordevel plugin = DordevelLocator.getPlugin();
		plugin.ShowBanner();
		Engine.Run(0.1f);
		Dordevel.Purchasing.Purchases.list.First(p => p.title.EndsWith("no_ads")).Success();
		Assert.Equal("[Admob] banner hidden", Engine.Log.Last());
		Object.Destroy(plugin.GetGameObject());
		plugin = DordevelLocator.getPlugin();
		Engine.Run(0.1f);
		Engine.Log.Clear();
		plugin.ShowBanner();
		plugin.ShowInterstitial();
		bool watched = false;
		plugin.ShowRewardedVideoAd(w => watched = w);
		Assert.True(plugin.IsRewardedVideoShowing);
		Engine.Run(1);
		Assert.True(watched);
		Assert.Equal(new[] { "[Admob] rewarded video shown" }, Engine.Log.Where(l => l.EndsWith(" shown")));
	}

	[Fact]
	public void InterstitialSkipsExcludedNetwork()
	{
		Engine.Reset();
		IDordevel plugin = DordevelLocator.getPlugin();
		Engine.Run(0.1f);
		plugin.ShowInterstitial(AdNetwork.Admob);
		Assert.Equal("[Facebook] interstitial shown", Engine.Log.Last());
	}
}
