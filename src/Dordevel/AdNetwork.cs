namespace Dordevel
{
	/// <summary>The ad networks the plugin can use.</summary>
	public enum AdNetwork
	{
		Admob,
		Applovin,
		Facebook
	}
}
