/*
 * Holds an atlas prefab and caches its UIAtlas component. Load fills both from Resources, GetAtlas
 * fills the cache on first use when only f_object is set, and Unload drops the cached reference
 * after the base release.
 */
using System;
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（アトラス）
	//
	public class RsAtlas : RsObject
	{
		private UIAtlas	f_uiAtlas = null;

		public RsAtlas()
		{
		}


		////////////////////////////////////////
		//
		// アトラス
		//
		public UIAtlas GetAtlas()
		{
			// 非同期ロードではLoad()を通らないので、ここで取得する
			if (f_uiAtlas == null && f_object != null)
			{
				f_uiAtlas = (f_object as GameObject).GetComponent<UIAtlas>();
			}

			return f_uiAtlas;
		}

		public override bool Load(string fileName)
		{
			f_object = Resources.Load(fileName) as GameObject;
			if (f_object != null)
			{
				GameObject gameObject = (f_object as GameObject);
				f_uiAtlas = gameObject.GetComponent<UIAtlas>();

				return true;
			}

			return false;
		}

		public override void Unload()
		{
			base.Unload();

			// アトラスはプレハブ素材のコンポーネントなので破棄せず、参照だけ外す
			f_uiAtlas = null;
		}
	}
}
