using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// リスト問題のオブジェクト情報.
	/// </summary>
	// ================================================================ //
	public class PageListInfo : MonoBehaviour
	{
		// ---------------------------------------------------------------- //
		/// ナンバーリスト.
		public List<GameObject> NumberList = new List<GameObject>();

		/// ボタンリスト.
		public List<GameObject> ButtonList = new List<GameObject>();
	}
}
