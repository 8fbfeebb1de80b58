namespace Evlelia
{
	/// <summary>
	/// アセットバンドルビューア
	/// </summary>
	public class AssetBundleViewer : UnityEngine.MonoBehaviour
	{
	}
}
