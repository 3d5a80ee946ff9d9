namespace Dordevel.IDChecker
{
	/// <summary>The ad unit ids the plugin asks for.</summary>
	public enum TokenType
	{
		AdMob_Banner,
		AdMob_Interstitial,
		AdMob_RewardedVideo
	}

	public static class DordevelIDChecker
	{
		/// <summary>Placeholder ids, in TokenType order.</summary>
		static readonly string[] tokens = { "admob_banner_id", "admob_interstitial_id", "admob_rewarded_video_id" };

		public static string GetTokenByType(TokenType type)
		{
			return tokens[(int)type];
		}
	}
}

namespace Dordevel
{
	public static class DordevelTestDevices
	{
		public static string[] AdmobTestDevices = new string[0];
	}

	/// <summary>The Facebook placement ids (placeholders).</summary>
	public class FacebookSettings
	{
		public static readonly FacebookSettings Instance = new FacebookSettings();

		public string FacebookBannerId = "facebook_banner_id";
		public string FacebookInterstitialId = "facebook_interstitial_id";
	}

	/// <summary>A promoted app's button: its title and store link.</summary>
	public class DordevelButton
	{
		public string title;
		public string url;
	}
}
