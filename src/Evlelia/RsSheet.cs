/*
 * Wraps ExcelData loaded from Resources; Load casts directly, so an asset of another type throws
 * while a missing one returns false.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（シート）
	//
	public class RsSheet : RsObject
	{
		public RsSheet()
		{
		}


		////////////////////////////////////////
		//
		// エクセルデータ
		//
		public ExcelData GetExcelData()
		{
			return (ExcelData)(f_object);
		}

		public override bool Load(string fileName)
		{
			f_object = (ExcelData)Resources.Load(fileName);
			if (f_object != null)
			{
				return true;
			}
			
			return false;
		}
	}
}
