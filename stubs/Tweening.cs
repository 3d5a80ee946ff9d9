// Stand-in for the tweening package (not the real thing): only its namespace is used.
namespace DG.Tweening
{
	public enum Ease { Linear }
}
