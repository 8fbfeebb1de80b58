/*
 * Holds one card's record: an id, prefab name, card id, title and description as strings, plus a
 * reality and a box count as integers. Each value sits in its own CryptString or CryptInt field
 * and is read or written only through the matching property's value member. Fields are created
 * with the object, so no property hits a null wrapper.
 */
using UnityEngine;
using LitJson;

namespace Evlelia
{
	public class CardData {
		/// <summary>
		/// Index positions in a spreadsheet layout: sheet 0, card rows from row 1, then one column
		/// per field; column 4 has no constant here.
		/// </summary>
		public const int EXCEL_SHEET_NETA = 0;
		public const int EXCEL_CARD_RAW_START = 1;
		public const int EXCEL_CARD_ID = 0;
		public const int EXCEL_CARD_PREFAB_NAME = 1;
		public const int EXCEL_CARD_TITLE = 2;
		public const int EXCEL_CARD_DESCRIPTION = 3;
		public const int EXCEL_CARD_REALITY = 5;
		public const int EXCEL_CARD_NUM_IN_BOX = 6;

		private CryptString f_id = new CryptString();
		private CryptString f_prefabName = new CryptString();
		private CryptString f_cardId = new CryptString();
		private CryptString f_title = new CryptString();
		private CryptString f_description = new CryptString();
		private CryptInt f_reality = new CryptInt();
		private CryptInt f_numInBox = new CryptInt();
		
		public string Id
		{
			set { f_id.value = value; }
			get{ return f_id.value; }
		}

		public string PrefabName
		{
			set { f_prefabName.value = value; }
			get{ return f_prefabName.value; }
		}

		public string CardId
		{
			set { f_cardId.value = value; }
			get{ return f_cardId.value; }
		}

		public string Title
		{
			set { f_title.value = value; }
			get{ return f_title.value; }
		}

		public string Description
		{
			set { f_description.value = value; }
			get{ return f_description.value; }
		}

		public int Reality
		{
			set { f_reality.value = value; }
			get{ return f_reality.value; }
		}
		
		public int NumInBox
		{
			set { f_numInBox.value = value; }
			get{ return f_numInBox.value; }
		}		
	}
}
