/*
 * A Unity ScriptableObject asset that holds spreadsheet contents as parallel public lists: sheet
 * names, row and cell maxima, start indexes, and flat lists of cell strings and colours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	public class ExcelData : ScriptableObject
	{
		public List<Int32> rowMaxes = new List<Int32>();
		public List<Int32> cellMaxes = new List<Int32>();
		public List<string> sheetNames = new List<string>();
		public List<Int32> startIndexes = new List<Int32>();
		public List<string> cellDatas = new List<string>();
		public List<Int32> cellColors = new List<Int32>();
	}
}
