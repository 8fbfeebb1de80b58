/*
 * Decides when to offer a review coin bonus and grants it. Check passes only when
 * GlobalData.DisplayReview and GameData.PostedReview are both false and BootCount is a multiple of
 * ReviewAmountSpan. AddCoin credits ReviewPt and sets both flags, so Check fails from then on
 * until Setup clears them.
 */
using Taldeza;

using IntData = GlobalDefineProduct.IntData;

namespace Evlelia
{
	// ================================================================ //
	/// <summary>
	/// レビュー時コイン付与.
	/// </summary>
	// ================================================================ //
	public static class ReviewBonusCoin
	{
		// ---------------------------------------------------------------- //
		/// <summary>
		/// 初期化.
		/// </summary>
		// ---------------------------------------------------------------- //
		public static void Setup()
		{
			GameData.GetInstance().PostedReview = false;
			GlobalData.DisplayReview = false;
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// コイン獲得判定.
		/// </summary>
		/// <returns>判定結果 true:獲得させる false:獲得させない</returns>
		// ---------------------------------------------------------------- //
		public static bool Check()
		{
			if( GlobalData.DisplayReview )
			{
				return( false );
			}
			if( GameData.GetInstance().PostedReview )
			{
				return( false );
			}
			// For example, with ReviewAmountSpan 5, boot counts 5, 10 and 15 pass the check, while
			// 7 does not.
			if( ( (int)GameData.GetInstance().BootCount % SystemData.ReviewAmountSpan ) != 0 )
			{
				return( false );
			}
			return( true );
		}

		// ---------------------------------------------------------------- //
		/// <summary>
		/// コイン付与.
		/// </summary>
		// ---------------------------------------------------------------- //
		public static void AddCoin()
		{
			GameData.GetInstance().CoinNum += SystemData.ReviewPt;
			GameData.GetInstance().PostedReview = true;
			GlobalData.DisplayReview = true;
			GameData.GetInstance().Save();
		}
	}
}
