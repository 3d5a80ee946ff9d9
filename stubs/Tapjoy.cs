// Stand-in for the Tapjoy SDK's runtime callbacks base class.
namespace TapjoyUnity
{
	/// <summary>What the SDK asks the game; subclasses override it.</summary>
	public class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId() { return null; }
	}
}
