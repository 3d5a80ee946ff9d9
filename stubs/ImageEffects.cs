// Stand-in for the standard assets' image effects (not the real thing): the blur draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : Behaviour { }
}
