/*
 * Wraps a prefab loaded from Resources; Load returns false when the asset is missing or not a
 * GameObject, and GetGameObject casts f_object directly.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（プレハブ）
	//
	public class RsPrefab : RsObject
	{
		public RsPrefab()
		{}


		////////////////////////////////////////
		//
		// ゲームオブジェクト
		//
		public GameObject GetGameObject()
		{
			return (GameObject)(f_object);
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
