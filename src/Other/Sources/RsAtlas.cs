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

			if (f_uiAtlas != null)
			{
				UnityEngine.Object.DestroyImmediate(f_uiAtlas, true);
			}

			f_uiAtlas = null;
		}
	}
}
