/*
 * Holds one message entry as three strings, a label plus JP and US text, each kept in its own
 * CryptString field. The public properties read and write through that field's value, so callers
 * work with plain strings.
 */
using Taldeza;

using IntData = GlobalDefineProduct.IntData;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// メッセージデータ.
	/// </summary>
	// ================================================================ //
	public class MessageData
	{
		// ---------------------------------------------------------------- //
		/// ラベル.
		CryptString f_label = new CryptString();

		/// JP.
		CryptString	f_jp = new CryptString();

		/// US.
		CryptString	f_us = new CryptString();

		// ---------------------------------------------------------------- //
		// プロパティ
		public string	f_Label	{ get { return(f_label.value); }	set { f_label.value = value; } }
		public string	f_JP 	{ get { return(f_jp.value); }		set { f_jp.value = value; } }
		public string	f_US 	{ get { return(f_us.value); }		set { f_us.value = value; } }
	}
}
