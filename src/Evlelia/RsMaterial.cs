/*
 * Wraps a Material loaded from Resources; Load returns false when the asset is missing or not a
 * Material, and GetMaterial casts f_object directly.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（マテリアル）
	//
	public class RsMaterial : RsObject
	{
		public RsMaterial()
		{}


		////////////////////////////////////////
		//
		// マテリアルオブジェクト
		//
		public Material GetMaterial()
		{
			return (Material)(f_object);
		}

		public override bool Load(string fileName)
		{
			f_object = Resources.Load(fileName) as Material;
			if (f_object != null)
			{
				return true;
			}
			
			return false;
		}
	}
}
