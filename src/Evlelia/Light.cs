/*
 * Gives the task a Unity Light on its own game object, reusing one already there (its mask kept)
 * or adding one that lights no layer until SetCullingMask adds them.
 */
using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// Light.
	/// </summary>
	public class Light : GraphicObject
	{
		protected UnityEngine.Light		f_lightOfUnityEngine;

		/// <summary>
		/// Awake event handler
		/// </summary>
		public override void OnAwake()
		{
			base.OnAwake();
			SetName("Light");

			f_gameObject = gameObject;

			f_lightOfUnityEngine	= this.gameObject.GetComponent(typeof(UnityEngine.Light)) as UnityEngine.Light;
			if (f_lightOfUnityEngine == null) {
				f_lightOfUnityEngine	= this.gameObject.AddComponent(typeof(UnityEngine.Light)) as UnityEngine.Light;
				f_lightOfUnityEngine.cullingMask = 0;	// 照らすレイヤーは SetCullingMask で追加する
			}
		}

		/// <summary>
		/// カリングマスク（照らすレイヤーを追加する）
		/// </summary>
		public void SetCullingMask(int target)
		{
			if (f_lightOfUnityEngine != null) {
				// Layer 3 ORs in 8; layers only accumulate here.
				f_lightOfUnityEngine.cullingMask |= 1 << target;
			}
		}
	}
}
