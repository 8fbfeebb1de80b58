/*
 * Grants coins for the time passed since a stored timestamp, GameData.RecoverBonusDate. Setup sets
 * that timestamp to now. Check turns the whole elapsed intervals into coins, credits them, stores
 * the amount in GlobalData.RecoverCoin for a popup, and moves the timestamp to now.
 */
using Taldeza;

using IntData = GlobalDefineProduct.IntData;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// コイン回復管理
	/// </summary>
	// ================================================================ //
	public static class RecoverCoin
	{
		// ---------------------------------------------------------------- //
		/// <summary>
		/// 初期化.
		/// </summary>
		// ---------------------------------------------------------------- //
		public static void Setup()
		{
			// 基準点を作成.
			Evlelia.RecoverCoin.SetDate();
			GlobalData.RecoverCoin = 0;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// コイン回復判定
		/// </summary>
		/// <returns>判定結果 true:ポップ表示する false:表示しない ( =起動１回目やインターバル時間未満 =回復0回 </returns>
		// ---------------------------------------------------------------- //
		public static bool Check()
		{
			// 初期化.
			GlobalData.RecoverCoin = 0;

			// 起動時記録時刻を取得.
			long before = GameData.GetInstance().RecoverBonusDate;
			
			// 現在時刻を取得.
			long now = Evlelia.Date.GetTime();
			
			// 現在時刻と起動時記録時刻の差を出す.
			System.TimeSpan sa = Evlelia.Date.GetDiffDateTime( now, before );
			
			// 何回復レートになるか調べる:差/インターバル時間.
			int r = (int)sa.TotalMinutes / SystemData.PtRecoverTime;
			// r counts whole intervals: with PtRecoverTime 30, 95 minutes give r = 3, and with
			// PtRecoverAmount 10 that makes c = 30, capped at PtRecoverAmountMax. A negative
			// difference gives nothing.
			if(r < 0)
			{
				// 差が負の場合は回復なしとして false を返す.
				return(false);
			}

			// 取得する値を出す:回数×コイン固定数.
			int c = r * SystemData.PtRecoverAmount;
			// When no full interval has passed, the timestamp is left unchanged, so partial time
			// keeps adding up across calls.
			if( c == 0 ) {
				// 回復回数が満たない場合.	
				return (false);
			}
			// 回復数オーバーした場合.
			if( c >= SystemData.PtRecoverAmountMax ) {
				c = SystemData.PtRecoverAmountMax;
			}
			GlobalData.RecoverCoin = c;   // ポップ表示用.

			// コイン保存.
			GameData.GetInstance().CoinNum += c;
			// 上限でクランプ処理.
			if( GameData.GetInstance().CoinNum > SystemData.PtMax ) {
				GameData.GetInstance().CoinNum = SystemData.PtMax;
			}
			c = 0;
		
			// 必ず時間更新.
			Evlelia.RecoverCoin.SetDate();			
			// The timestamp was reset to now after the grant, so minutes beyond the last whole
			// interval are dropped, such as the 5 minutes past 90 in the example; the save also
			// stores the new balance.
			GameData.GetInstance().Save();
			return(true);
		}
		// ---------------------------------------------------------------- //
		/// <summary>
		/// コイン回復判定のために時刻を更新する.
		/// フラグなど保存は上位で処理してます.
		/// </summary>
		// ---------------------------------------------------------------- //
		public static void SetDate()
		{
				GameData.GetInstance().RecoverBonusDate	 = Evlelia.Date.GetTime();
		}

	}

}
