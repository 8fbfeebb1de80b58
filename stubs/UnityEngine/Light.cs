// Stand-in for Unity's Light component: its culling mask is kept (no lighting).
namespace UnityEngine
{
	public partial class Light : Behaviour
	{
		public int cullingMask = -1;
	}
}
