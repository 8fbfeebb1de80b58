/*
 * Wraps an animation asset loaded as a GameObject; Load fills f_object synchronously from
 * Resources, and GetAnimation returns its Animation component or null when there is none.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（アニメーション）
	//
	public class RsAnimation : RsObject
	{
		public RsAnimation()
		{}


		////////////////////////////////////////
		//
		// アニメーションオブジェクト
		//
		public Animation GetAnimation()
		{
			return (((GameObject)(f_object)).GetComponent(typeof(Animation))) as Animation;
		}

		public override bool Load(string fileName)
		{
			f_object = Resources.Load(fileName) as GameObject;
			if (f_object != null)
			{
				return true;
			}
			
			return false;
		}
	}
}
