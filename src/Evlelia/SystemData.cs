/*
 * Holds game tuning values as static integers, each kept in a CryptInt and exposed through a
 * static property whose getter and setter pass straight to that CryptInt's value. The EXCEL_
 * constants are numeric keys for entries in spreadsheet data, with EXCEL_SHEET_DATA and
 * EXCEL_DATA_COLUMN naming a sheet and a column. Nothing in this class fills the properties, so
 * each returns whatever a new CryptInt holds until its setter is called.
 */
using UnityEngine;

namespace Evlelia
{
	// ---------------------------------------------------
	// システムデータ
	// ---------------------------------------------------
	public class SystemData
	{
		//---------------------------------------------------
		// 定数

		public const int	EXCEL_SHEET_DATA			= 1;

		/// <summary>
		/// The keys are not consecutive: 6, 8, 16–18, 27–29, 32–34, 37–39, 42–44 and 48–50 are
		/// skipped, so each constant must keep its exact value to match its entry in the data.
		/// </summary>
		public const int	EXCEL_DATA_GACHA_NEED_PT		= 1;				// 使うのに必要なPT
		public const int	EXCEL_DATA_PT_RECOVER_TIME		= 2;				// PT回復時間(秒)
		public const int	EXCEL_DATA_PT_RECOVER_AMOUNT	= 3;				// PT回復量
		/// <summary>
		/// Maximum for the recovery amount, a separate entry from the overall PT maximum on the
		/// next line.
		/// </summary>
		public const int	EXCEL_DATA_PT_RECOVER_AMOUNT_MAX= 4;				// PT回復最大値
		public const int	EXCEL_DATA_PT_MAX				= 5;				// PT最大値

		public const int	EXCEL_DATA_PT_DUPLICATION		= 7;				// ポケ増加

		public const int	EXCEL_DATA_GAME_BET_PT			= 9;				// ゲームにかけるPT

		public const int	EXCEL_DATA_GAME_IN_A_ROW_MAX	= 10;				// 連勝最大

		/// <summary>
		/// The five win keys are consecutive, so win N sits at key 10 + N: win 1 is 11 and win 5 is
		/// 15.
		/// </summary>
		public const int	EXCEL_DATA_GAME_WIN1_PT			= 11;				// 勝利1
		public const int	EXCEL_DATA_GAME_WIN2_PT			= 12;				// 勝利2
		public const int	EXCEL_DATA_GAME_WIN3_PT			= 13;				// 勝利3
		public const int	EXCEL_DATA_GAME_WIN4_PT			= 14;				// 勝利4
		public const int	EXCEL_DATA_GAME_WIN5_PT			= 15;				// 勝利5
		
		/// <summary>
		/// Login bonus keys 0 to 7 run consecutively, so day N sits at key 19 + N; for example, day
		/// 3 is at 22.
		/// </summary>
		public const int	EXCEL_DATA_LOGIN0_BONUS_PT		= 19;				// ログインボーナス0
		public const int	EXCEL_DATA_LOGIN1_BONUS_PT		= 20;				// ログインボーナス1
		public const int	EXCEL_DATA_LOGIN2_BONUS_PT		= 21;				// ログインボーナス2
		public const int	EXCEL_DATA_LOGIN3_BONUS_PT		= 22;				// ログインボーナス3
		public const int	EXCEL_DATA_LOGIN4_BONUS_PT		= 23;				// ログインボーナス4
		public const int	EXCEL_DATA_LOGIN5_BONUS_PT		= 24;				// ログインボーナス5
		public const int	EXCEL_DATA_LOGIN6_BONUS_PT		= 25;				// ログインボーナス6
		public const int	EXCEL_DATA_LOGIN7_BONUS_PT		= 26;				// ログインボーナス7

		public const int	EXCEL_DATA_REVIEW_PT	 		= 30;				// レビューPT
		public const int	EXCEL_DATA_REVIEW_AMOUNT_SPAN	= 31;				// レビュー確定回数

		/// <summary>
		/// The value behind TwitterPostPt is added to the coin count, and shown in the popup, by
		/// the Twitter share when a post earns a bonus.
		/// </summary>
		public const int	EXCEL_DATA_TWITTER_POST_PT		= 35;				// ツイッターしたらPT
		/// <summary>
		/// The value behind TwitterPostLimit caps bonus-earning posts per calendar day; the Twitter
		/// share compares its daily counter against it with &gt;=.
		/// </summary>
		public const int	EXCEL_DATA_TWITTER_POST_LIMIT	= 36;				// ツイッターしたら回数

		public const int	EXCEL_DATA_MOVIE_PT				= 40;				// ムービーPT
		public const int	EXCEL_DATA_MOVIE_RECOVER_TIME	= 41;				// ムービー回復時間(秒)

		public const int	EXCEL_DATA_INTERSTITIAL_DISPLAY	= 45;				// インタースティシャル表示までのガチャ回数
		/// <summary>
		/// Minimum and maximum are separate entries, and nothing here checks that the minimum is
		/// not above the maximum.
		/// </summary>
		public const int	EXCEL_DATA_INTERSTITIAL_PT_MIN	= 46;				// インタースティシャルでのPT回復時間(最小値)
		public const int	EXCEL_DATA_INTERSTITIAL_PT_MAX	= 47;				// インタースティシャルでのPT回復時間(最大値)

		/// <summary>
		/// Push time keys 0 to 3 run consecutively from 51, so time N is at 51 + N.
		/// </summary>
		public const int	EXCEL_DATA_PUSH_TIME_00			= 51;				// プッシュ時間0
		public const int	EXCEL_DATA_PUSH_TIME_01			= 52;				// プッシュ時間1
		public const int	EXCEL_DATA_PUSH_TIME_02			= 53;				// プッシュ時間2
		public const int	EXCEL_DATA_PUSH_TIME_03			= 54;				// プッシュ時間3

		/// <summary>
		/// Has the same value 1 as EXCEL_SHEET_DATA and EXCEL_DATA_GACHA_NEED_PT. The three are
		/// separate constants, so changing one leaves the others as they are.
		/// </summary>
		public const int 	EXCEL_DATA_COLUMN			= 1;				// カラム番号

        /// <summary>
        /// A plain public array, not wrapped in a CryptInt like the other values.
        /// </summary>
        public static int[] GameWinPt;
		//---------------------------------------------------
		// メンバ変数

		// 使うのに必要なPT
		private static CryptInt f_gachaNeedPt = new CryptInt();

		// PT回復時間(秒)
		private static CryptInt f_ptRecoverTime = new CryptInt();

		// PT回復量
		private static CryptInt f_ptRecoverAmount = new CryptInt();

		// PT回復量最大値
		private static CryptInt f_ptRecoverAmountMax = new CryptInt();
		
		// PT最大値
		private static CryptInt f_ptMax = new CryptInt();

		// ポケ増加
		private static CryptInt f_duplicationPt = new CryptInt();
		
		// ゲームにかけるPT
		private static CryptInt f_gameBetPt = new CryptInt();

		// 連勝最大
		private static CryptInt f_gameInARowMax = new CryptInt();

		// ゲームの時の勝利PT
		private static CryptArray<CryptInt,int> f_gameWinPt = new CryptArray<CryptInt, int>( GameWinPt);
		
		// ログインボーナス0
		private static CryptInt f_logbo0Pt = new CryptInt();

		// ログインボーナス1
		private static CryptInt f_logbo1Pt = new CryptInt();

		// ログインボーナス2
		private static CryptInt f_logbo2Pt = new CryptInt();

		// ログインボーナス3
		private static CryptInt f_logbo3Pt = new CryptInt();

		// ログインボーナス4
		private static CryptInt f_logbo4Pt = new CryptInt();

		// ログインボーナス5
		private static CryptInt f_logbo5Pt = new CryptInt();

		// ログインボーナス6
		private static CryptInt f_logbo6Pt = new CryptInt();

		// ログインボーナス7
		private static CryptInt f_logbo7Pt = new CryptInt();

		// レビューPT
		private static CryptInt f_reviewPt = new CryptInt();

		// レビュー確認回数
		private static CryptInt f_reviewAmountSpan = new CryptInt();

		// ツイッターしたらPT
		private static CryptInt f_twitterPostPt = new CryptInt();

		// ツイッターしたら制限
		private static CryptInt f_twitterPostLimit = new CryptInt();
		
		// ムービーPT
		private static CryptInt f_moviePt = new CryptInt();

		// ムービー回復時間(秒)
		private static CryptInt f_movieRecoverPt = new CryptInt();

		// インタースティシャル表示
		private static CryptInt f_interstitialDisplay = new CryptInt();

		// インタースティシャルでのPT(最小)
		private static CryptInt f_interstitialMinPt = new CryptInt();

		// インタースティシャルでのPT(最大)
		private static CryptInt f_interstitialMaxPt = new CryptInt();

		// プッシュ時間0
		private static CryptInt f_pushTime00 = new CryptInt();

		// プッシュ時間1
		private static CryptInt f_pushTime01 = new CryptInt();

		// プッシュ時間2
		private static CryptInt f_pushTime02 = new CryptInt();

		// プッシュ時間3
		private static CryptInt f_pushTime03 = new CryptInt();

		//---------------------------------------------------
		// プロパティ

		// 使うのに必要なPT
		public static int GachaNeedPt
		{
			// Setting stores the int in the CryptInt and getting reads it back. Every property
			// below follows this same pattern, with one field each.
			set{ f_gachaNeedPt.value = value; }
			get{ return f_gachaNeedPt.value; }
		}
		
		// PT回復時間(秒)
		public static int PtRecoverTime
		{
			// Given in seconds, per the key comment.
			set{ f_ptRecoverTime.value = value; }
			get{ return f_ptRecoverTime.value; }
		}

		// PT回復量
		public static int PtRecoverAmount
		{
			set{ f_ptRecoverAmount.value = value; }
			get{ return f_ptRecoverAmount.value; }
		}

		// PT回復量最大値
		public static int PtRecoverAmountMax
		{
			set{ f_ptRecoverAmountMax.value = value; }
			get{ return f_ptRecoverAmountMax.value; }
		}
		
		// PT最大値
		public static int PtMax
		{
			set{ f_ptMax.value = value; }
			get{ return f_ptMax.value; }
		}

		// ポケ増加
		public static int DuplicationPt
		{
			set{ f_duplicationPt.value = value; }
			get{ return f_duplicationPt.value; }
		}

		// ゲームにかけるPT
		public static int GameBetPt
		{
			set{ f_gameBetPt.value = value; }
			get{ return f_gameBetPt.value; }
		}

		// 連勝最大
		public static int GameInARowMax
		{
			set{ f_gameInARowMax.value = value; }
			// Upper bound of the win streak, from key 10.
			get{ return f_gameInARowMax.value; }
		}

		// ログインボーナス0
		public static int Logbo0Pt
		{
			set{ f_logbo0Pt.value = value; }
			// Logbo0Pt to Logbo7Pt are eight separate properties, not an array, so code that picks
			// one by day number must branch on it.
			get{ return f_logbo0Pt.value; }
		}
		
		// ログインボーナス1
		public static int Logbo1Pt
		{
			set{ f_logbo1Pt.value = value; }
			get{ return f_logbo1Pt.value; }
		}
		
		// ログインボーナス2
		public static int Logbo2Pt
		{
			set{ f_logbo2Pt.value = value; }
			get{ return f_logbo2Pt.value; }
		}
		
		// ログインボーナス3
		public static int Logbo3Pt
		{
			set{ f_logbo3Pt.value = value; }
			get{ return f_logbo3Pt.value; }
		}
		
		// ログインボーナス4
		public static int Logbo4Pt
		{
			set{ f_logbo4Pt.value = value; }
			get{ return f_logbo4Pt.value; }
		}

		// ログインボーナス5
		public static int Logbo5Pt
		{
			set{ f_logbo5Pt.value = value; }
			get{ return f_logbo5Pt.value; }
		}

		// ログインボーナス6
		public static int Logbo6Pt
		{
			set{ f_logbo6Pt.value = value; }
			get{ return f_logbo6Pt.value; }
		}

		// ログインボーナス7
		public static int Logbo7Pt
		{
			set{ f_logbo7Pt.value = value; }
			get{ return f_logbo7Pt.value; }
		}

		// レビューPT
		public static int ReviewPt
		{
			set{ f_reviewPt.value = value; }
			get{ return f_reviewPt.value; }
		}

		// レビュー確認する間隔
		public static int ReviewAmountSpan
		{
			set{ f_reviewAmountSpan.value = value; }
			get{ return f_reviewAmountSpan.value; }
		}

		// ツイッターしたらPT
		public static int TwitterPostPt
		{
			set{ f_twitterPostPt.value = value; }
			// Read by ShareTwitter.addBonus each time a bonus is granted, so a change takes effect
			// on the next post.
			get{ return f_twitterPostPt.value; }
		}

		// ツイッターしたら制限
		public static int TwitterPostLimit
		{
			set{ f_twitterPostLimit.value = value; }
			// A change to this limit applies at once, because the Twitter share reads it on every
			// bonus check instead of caching it.
			get{ return f_twitterPostLimit.value; }
		}
		
		// ムービーPT
		public static int MoviePt
		{
			set{ f_moviePt.value = value; }
			get{ return f_moviePt.value; }
		}
		
		// ムービー回復時間(秒)
		public static int MovieRecoverPt
		{
			set{ f_movieRecoverPt.value = value; }
			// Holds the movie recovery time in seconds, from key 41.
			get{ return f_movieRecoverPt.value; }
		}

		// インタースティシャル表示
		public static int InterstitialDisplay
		{
			set{ f_interstitialDisplay.value = value; }
			// Count of gacha uses before an interstitial shows, per the comment on key 45.
			get{ return f_interstitialDisplay.value; }
		}

		// インタースティシャルでのPT(最小)
		public static int InterstitialMinPt
		{
			set{ f_interstitialMinPt.value = value; }
			get{ return f_interstitialMinPt.value; }
		}

		// インタースティシャルでのPT(最大)
		public static int InterstitialMaxPt
		{
			set{ f_interstitialMaxPt.value = value; }
			get{ return f_interstitialMaxPt.value; }
		}
		
		// プッシュ時間0
		public static int PushTime00
		{
			set{ f_pushTime00.value = value; }
			// Push times 0 to 3 are four separate properties matching keys 51 to 54.
			get{ return f_pushTime00.value; }
		}
		
		// プッシュ時間1
		public static int PushTime01
		{
			set{ f_pushTime01.value = value; }
			get{ return f_pushTime01.value; }
		}
		
		// プッシュ時間2
		public static int PushTime02
		{
			set{ f_pushTime02.value = value; }
			get{ return f_pushTime02.value; }
		}
		
		// プッシュ時間3
		public static int PushTime03
		{
			set{ f_pushTime03.value = value; }
			get{ return f_pushTime03.value; }
		}
	}
}
