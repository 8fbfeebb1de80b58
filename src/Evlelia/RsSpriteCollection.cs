/*
 * Holds a 2D Toolkit sprite collection prefab and caches its tk2dSpriteCollectionData component.
 * Load fills both from Resources, GetSpriteCollectionData looks the component up on first use when
 * only f_object is set, and Unload clears the cache after the base release.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（スプライトコレクション）
	//
	public class RsSpriteCollection : RsObject
	{
		private tk2dSpriteCollectionData	f_spriteCollectionData = null;

		public RsSpriteCollection()
		{
		}


		////////////////////////////////////////
		//
		// スプライトコレクション
		//
		public tk2dSpriteCollectionData GetSpriteCollectionData()
		{
			if (f_spriteCollectionData == null)
			{
				if (f_object != null)
				{
					GameObject gameObject = f_object as GameObject;
					// A GameObject without the component leaves the cache null, so the lookup is
					// tried again on the next call.
					f_spriteCollectionData = gameObject.GetComponent<tk2dSpriteCollectionData>();
				}
			}

			return f_spriteCollectionData;
		}

		public override bool Load(string fileName)
		{
			f_object = Resources.Load(fileName) as GameObject;
			if (f_object != null)
			{
				GameObject gameObject = (f_object as GameObject);
				f_spriteCollectionData = gameObject.GetComponent<tk2dSpriteCollectionData>();

				return true;
			}

			return false;
		}

		public override void Unload()
		{
			base.Unload();

			f_spriteCollectionData = null;
		}
	}
}
