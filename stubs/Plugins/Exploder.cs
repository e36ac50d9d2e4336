// Stand-in for the Exploder plug-in: the marker component on a fragment child.
namespace Exploder
{
	public class Fragment : UnityEngine.MonoBehaviour
	{
	}
}
