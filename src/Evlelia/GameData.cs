/*
 * Holds the persistent player state in a single Unity component whose fields are wrapped in Crypt
 * value types, and stores it in one save file. CreateInstance builds the singleton, and Setup must
 * then size the buffer and the three card arrays before Init or Load touches them. Load reads the
 * file or falls back to Init, which resets everything and saves. Save and Load handle the fields
 * in one fixed order, with each array prefixed by its length and a checksum at the end, and pass
 * the whole buffer through a byte-wise Encode and Decode pair. ShuffleCardBox rebuilds the draw
 * order that Gacha consumes through CardBoxCurrentIndex.
 */
using System;
using System.IO;
using UnityEngine;

namespace Evlelia
{	
	/// <summary>
	/// ゲームデータ保存クラス
	/// </summary>
	public class GameData:SaveData
	{
		/// <summary>
		/// Private, so instances come only from CreateInstance through AddComponent.
		/// </summary>
		private GameData(){}

		/// <summary>
		/// カード獲得状態(図鑑)
		/// </summary>
		public enum ObtainStatus { not_got = GlobalData.CARD_STATE_NONE, got_notSeen = GlobalData.CARD_STATE_NEW, got_seen = GlobalData.CARD_STATE_HAVE }

		//------------------------------
		// データ保存用バッファサイズ
		//------------------------------
		private const int TEMP_BUFFER_SIZE	= 8192;
				
		//------------------------------
		// システム情報用フィールド
		//------------------------------
		CryptLong f_bootCount			= new CryptLong();	//!< 起動回数
		CryptLong f_bootDate			= new CryptLong();	//!< 起動時刻

		//------------------------------
		// 汎用ゲームプレイ情報フィールド
		//------------------------------
		CryptLong f_recoverBonusDate 	= new CryptLong();	//!< ネタ回復ボーナス獲得時刻
		CryptLong f_loginBonusDate 		= new CryptLong();	//!< ログインボーナス獲得時刻
		CryptLong f_movieWatchedDate 	= new CryptLong();	//!< 最後の動画視聴時刻
		CryptLong f_twitterBonusDate 	= new CryptLong();	//!< 最後のTwitter投稿ボーナス時刻
		/// <summary>
		/// Written through CoinNum, which clamps it to the range 0 to PtMax.
		/// </summary>
		CryptInt  f_coinNum				= new CryptInt();	//!< ネタ数
		CryptBool f_gotBonus			= new CryptBool();	//!< BONUSチャンス獲得状態フラグ
		CryptBool f_postedReview		= new CryptBool();	//!< 評価投稿済み
		CryptBool f_soundOn				= new CryptBool();	//!< SE・BGM・音声出力設定
		CryptBool f_pushAlertOn		 	= new CryptBool();	//!< プッシュ通知
		CryptBool f_cardCompleted 	 	= new CryptBool();	//!< 一回目のカードチャレンジ達成済みかどうか
		CryptBool f_permissionChecked 	= new CryptBool();	//!< 許諾画面を見たかどうか

		CryptInt  f_loginBonusCount		= new CryptInt();	//!< ログインボーナスカウント
		CryptInt  f_postedTwitter		= new CryptInt();	//!< ツイート共有を行った回数

		/// <summary>
		/// Next position in CardBoxArray to draw from; Gacha reshuffles when it reaches the array
		/// length.
		/// </summary>
		CryptInt f_cardBoxCurrentIndex	= new CryptInt();	// ガチャセーブデータ 現在のガチャの引き順（配列番号けいさん
		/// <summary>
		/// Null until Setup runs. This array is sized by the BoxArrayList count, while the state
		/// and count arrays are sized by COLLECTION_MAX.
		/// </summary>
		CryptArray<CryptInt,int>	f_cardBoxArray;	// セーブの対象としているもの
		CryptArray<CryptByte,byte>	f_cardStateArray;	// セーブの対象としているもの
		CryptArray<CryptInt,int>	f_cardGetCountArray;	// セーブの対象としているもの
		
		// ロードしたときのカードボックスサイズを一時的に保管する領域
		private int f_saveDataCardBoxSize;	// セーブしたときのガチャデータの仕込み数

		/// <summary>
		/// 起動回数
		/// </summary>
		public long BootCount{
			get{
				return f_bootCount.value;
			}
			set{
				f_bootCount.value = value;
			}
		}
		
		/// <summary>
		/// 起動時刻
		/// </summary>
		public long BootDate{
			get{
				return f_bootDate.value;
			}
			set{
				f_bootDate.value = value;
			}
		}

		/// <summary>
		/// ネタ回復ボーナス獲得時刻
		/// </summary>
		public long RecoverBonusDate{
			get{
				return f_recoverBonusDate.value;
			}
			set{
				f_recoverBonusDate.value = value;
			}
		}

		/// <summary>
		/// ログインボーナス獲得時刻
		/// </summary>
		public long LonginBonusDate{
			get{
				return f_loginBonusDate.value;
			}
			set{
				f_loginBonusDate.value = value;
			}
		}

		/// <summary>
		/// 最後の動画視聴時刻
		/// </summary>
		public long MovieWatchedDate{
			get{
				return f_movieWatchedDate.value;
			}
			set{
				f_movieWatchedDate.value = value;
			}
		}

		/// <summary>
		/// 最後のTwitter投稿ボーナス時刻
		/// </summary>
		public long TwitterBonusDate{
			get{
				return f_twitterBonusDate.value;
			}
			set{
				f_twitterBonusDate.value = value;
			}
		}
		
		/// <summary>
		/// 入手ネタ
		/// </summary>
		public int CoinNum{
			get{
				return f_coinNum.value;
			}
			// Clamps on every write: setting -5 stores 0, and any value above PtMax stores PtMax,
			// so callers can add or subtract without their own bounds checks.
			set{ 
				f_coinNum.value = value;
				if(f_coinNum.value < 0){
					f_coinNum.value = 0;
				}
				if(f_coinNum.value > SystemData.PtMax){
					f_coinNum.value = SystemData.PtMax;
				}
			}
		}

		/// <summary>
		/// BONUSチャンス獲得状態フラグ
		/// </summary>
		public bool GotBonus{
			get{
				return f_gotBonus.value;
			}
			set{
				f_gotBonus.value = value;
			}
		}

		/// <summary>
		/// 評価投稿
		/// </summary>
		public bool PostedReview{
			get{
				return f_postedReview.value;
			}
			set{
				f_postedReview.value = value;
			}
		}
		
		/// <summary>
		/// サウンド出力設定
		/// </summary>
		public bool SoundOn{
			get{
				return f_soundOn.value;
			}
			set{
				f_soundOn.value = value;
			}
		}

		/// <summary>
		/// プッシュ通知
		/// </summary>
		public bool PushAlertOn{
			get{
				return f_pushAlertOn.value;
			}
			set{
				f_pushAlertOn.value = value;
			}
		}
		
		/// <summary>
		/// 一回目のカードチャレンジ達成済みかどうか
		/// </summary>
		public bool CardCompleted{
			get{
				return f_cardCompleted.value;
			}
			set{
				f_cardCompleted.value = value;
			}
		}

		/// <summary>
		/// 許諾画面を見たかどうか
		/// </summary>
		public bool PermissionChecked{
			get{
				return f_permissionChecked.value;
			}
			set{
				f_permissionChecked.value = value;
			}
		}

		/// <summary>
		/// ログインボーナスカウント
		/// </summary>
		public int LoginBonusCount{
			get{
				return f_loginBonusCount.value;
			}
			set{
				f_loginBonusCount.value = value;
			}
		}

		/// <summary>
		/// Twitter投稿回数
		/// </summary>
		public int PostedTwitter{
			get{
				return f_postedTwitter.value;
			}
			set{
				f_postedTwitter.value = value;
			}
		}

		/// <summary>
		/// ガチャセーブデータ 現在のガチャの引き順（配列番号）
		/// </summary>
		public int CardBoxCurrentIndex{
			get{
				return f_cardBoxCurrentIndex.value;
			}
			set{
				f_cardBoxCurrentIndex.value = value;
			}
		}
		
		/// <summary>
		/// ガチャセーブデータ カードボックスの保持情報
		/// </summary>
		public CryptArray<CryptInt,int> CardBoxArray{
			get{
				return f_cardBoxArray;
			}
		}

		/// <summary>
		/// ガチャセーブデータ カードステートの保持情報
		/// </summary>
		public CryptArray<CryptByte,byte> CardStateArray{
			get{
				return f_cardStateArray;
			}
		}
		
		/// <summary>
		/// カード獲得回数
		/// </summary>
		public CryptArray<CryptInt,int> CardGetCountArray{
			get{
				return f_cardGetCountArray;
			}
		}

		//------------------------------
		// オブジェクト生成メソッド
		//------------------------------
		private static GameData f_instance = null;	//!< GameData_unityインスタンス
		/// <summary>
		/// インスタンス生成
		/// </summary>
		public static GameData CreateInstance()
		{
			// On the first call, creates a GameObject named GameData that holds the component;
			// later calls return the same instance.
			if(f_instance == null){
				f_instance = new GameObject("GameData").AddComponent(typeof(GameData)) as GameData;
			}
			return f_instance;
		}

		/// <summary>
		/// インスタンス廃棄
		/// </summary>
		public static void DestroyInstance()
		{
			if(f_instance != null){
				// Destroying the GameObject removes the component, and clearing the static
				// reference lets CreateInstance build a new one.
				UnityEngine.Object.Destroy(f_instance.gameObject);
				f_instance = null;
			}
		}
	
		/// <summary>
		/// インスタンス取得
		/// </summary>
		public static GameData GetInstance()
		{
			// Returns null until CreateInstance has run.
			return f_instance;
		}

		/// <summary>
		/// インスタンス初期化
		/// 引継ぎ・ローカル保存などを行った場合、データとしての保持数が足りなくなるため、ここで保存領域を拡張させておく
		/// </summary>
		public void Setup()
		{	
			// The buffer grows with the box list: 8192 plus 32 bytes per entry, so 100 entries
			// give 11392.
			SetTempBufferSize(TEMP_BUFFER_SIZE + 32 * GlobalData.BoxArrayList.Count);

			// 配列要素生成
			f_cardBoxArray = new CryptArray<CryptInt, int>(GlobalData.BoxArrayList.Count);
			f_cardStateArray = new CryptArray<CryptByte,byte>(GlobalData.COLLECTION_MAX);
			f_cardGetCountArray = new CryptArray<CryptInt,int>(GlobalData.COLLECTION_MAX);

			// セーブ対象はこれくらいのサイズのはず（過去）
			f_saveDataCardBoxSize = GlobalData.BoxArrayList.Count;	// セーブするサイズをここで保持
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override bool Init()
		{
			Debug.Log("f_BootCount: "+BootCount);
			BootCount = 0;
			BootDate = 0;
			RecoverBonusDate = 0;
			LonginBonusDate = 0;
			MovieWatchedDate = 0;
			TwitterBonusDate = 0;
			CoinNum = 0;
			GotBonus = false;
			PostedReview = false;
			SoundOn = true;
			PushAlertOn = true;
			CardCompleted = false;
			PermissionChecked = false;
			LoginBonusCount = 0;
			PostedTwitter = 0;
			CardBoxCurrentIndex = 0;
			if(CardBoxArray == null)
			{
				this.DebugError("CardBoxArray is NULL.");
			}
			if(CardStateArray == null)
			{
				this.DebugError("CardStateArray is NULL.");
			}
			if(CardGetCountArray == null)
			{
				this.DebugError("CardGetCountArray is NULL.");
			}
			// The box is reset to the unshuffled order of BoxArrayList with the index at 0, so the
			// first pass draws in list order until ShuffleCardBox runs.
			for(int i = 0; i < CardBoxArray.Length; ++i)
			{
				this.CardBoxArray[i] = (int)GlobalData.BoxArrayList[i];
			}
			for(int i = 0; i < CardStateArray.Length; ++i)
			{
				this.CardStateArray[i] = (byte)GlobalData.CardState.NONE;
			}
			for(int i = 0; i < CardGetCountArray.Length; ++i)
			{
				this.CardGetCountArray[i] = 0;
			}

			// Init ends by writing the reset state to disk and returns the save result.
			return Save();
		}
		
		/// <summary>
		/// データ保存
		/// </summary>
		public override bool Save()
		{	
			// The write order below is the file format. Load reads the same sequence, so adding,
			// removing or moving a field means changing both together.
			InitTempBufferCursor(); // 保存バッファのカーソル初期化
			WriteLong(BootCount);
			WriteLong(BootDate);
			WriteLong(RecoverBonusDate);
			WriteLong(LonginBonusDate);
			WriteLong(MovieWatchedDate);
			WriteLong(TwitterBonusDate);
			WriteInt(CoinNum);
			WriteBool(GotBonus);
			WriteBool(PostedReview);
			WriteBool(SoundOn);
			WriteBool(PushAlertOn);
			WriteBool(CardCompleted);
			WriteBool(PermissionChecked);
			WriteInt(LoginBonusCount);
			WriteInt(PostedTwitter);

			WriteInt(CardBoxCurrentIndex);

			// 配列要素は要素数と共に書き込む
			WriteInt(CardBoxArray.Length);
			WriteInts(CardBoxArray);

			WriteInt(CardStateArray.Length);
			WriteBytes(CardStateArray);

			WriteInt(CardGetCountArray.Length);
			WriteInts(CardGetCountArray);

			// チェックサム書き込み
			int salt = CalcCheckSum(100);
			WriteCheckSum(CryptSimple.EncryptInt(salt, salt, 5));

			// The whole buffer is encoded in place and written to the documents directory; the
			// method returns the write result.
			return File.Write(GlobalData.SAVE_DATA_FILE_NAME, File.DOCUMENT_DIRECTORY_NAME, Encode( GetTempBuffer() ) );
		}

		/// <summary>
		/// データ読み込み
		/// </summary>
		public override bool Load()
		{	
			// A missing or unreadable file resets everything through Init, which also saves, and
			// the method reports false.
			if ( !readSaveDataFile() ){
				Init();
				return false;
			}
	
			InitTempBufferCursor(); // 保存バッファのカーソル初期化
			int cardBoxSize = 0;
			int cardStateSize = 0;
			int cardGetCountSize = 0;
			BootCount = ReadLong();
			BootDate = ReadLong();
			RecoverBonusDate = ReadLong();
			LonginBonusDate = ReadLong();
			MovieWatchedDate = ReadLong();
			TwitterBonusDate = ReadLong();
			CoinNum = ReadInt();
			GotBonus = ReadBool();
			PostedReview = ReadBool();
			SoundOn = ReadBool();
			PushAlertOn = ReadBool();
			CardCompleted = ReadBool();
			PermissionChecked = ReadBool();
			LoginBonusCount = ReadInt();
			PostedTwitter = ReadInt();

			CardBoxCurrentIndex = ReadInt();

			cardBoxSize = ReadInt();
			if(0 < cardBoxSize)
			{
				int[] loadCardBoxArray = ReadInts(cardBoxSize);
				// Copies only the overlap of the saved and current lengths. For example, a saved
				// box of 60 read into a current box of 50 keeps the first 50 and drops the rest;
				// extra current slots keep their prior values.
				for(int i = 0; i < loadCardBoxArray.Length && i < this.CardBoxArray.Length; ++i)
				{
					this.CardBoxArray[i] = loadCardBoxArray[i];
				}
			}
			
			cardStateSize = ReadInt();
			if(0 < cardStateSize)
			{
				byte[] loadCardStateArray = ReadBytes(cardStateSize);
				for(int i = 0; i < loadCardStateArray.Length && i < this.CardStateArray.Length; ++i)
				{
					this.CardStateArray[i] = loadCardStateArray[i];
				}
			}

			cardGetCountSize = ReadInt();
			if(0 < cardGetCountSize)
			{
				int[] loadCardGetCountArray = ReadInts(cardGetCountSize);
				for(int i = 0; i < loadCardGetCountArray.Length && i < this.CardGetCountArray.Length; ++i)
				{
					this.CardGetCountArray[i] = loadCardGetCountArray[i];
				}
			}
			
			// ロードしたセーブデータのサイズをキープしておく
			this.f_saveDataCardBoxSize = cardBoxSize;

			int salt = CalcCheckSum(100);
			// On a mismatch the method returns false; the values read above have already been
			// assigned.
			if(salt != CryptSimple.DecryptInt(ReadCheckSum(), salt, 5)){
				return false;
			}

			return true;
									
		}
		
		// セーブファイルの読み込み
		private bool readSaveDataFile()
		{
			if( !File.Exists(GlobalData.SAVE_DATA_FILE_NAME, File.DOCUMENT_DIRECTORY_NAME) ){
				this.DebugPrint("Save file is not found.");
				return false;
			}
	
			byte[] loadData = File.Read(GlobalData.SAVE_DATA_FILE_NAME, File.DOCUMENT_DIRECTORY_NAME);
			if(loadData == null){
				return false;
			}
	
			// The file bytes are decoded in place, then copied into the temp buffer that the Read
			// calls consume.
			if( !CopyToTempBuffer( Decode(loadData) ) ){
				this.DebugWarning("Buffer copy error.");
				return false;
			}
	
			return true;
		}

		/// <summary>
		/// データ削除
		/// </summary>
		public override bool Delete()
		{
			// Returns false when there is no file to delete; otherwise returns the result of the
			// delete.
			if( !File.Exists(GlobalData.SAVE_DATA_FILE_NAME, File.DOCUMENT_DIRECTORY_NAME) ){
				return false;
			}
			
			return File.Delete(GlobalData.SAVE_DATA_FILE_NAME, File.DOCUMENT_DIRECTORY_NAME);	
		}

		/// <summary>
		/// ガチャの仕込みをシャッフルする
		/// ロード直後に呼び出すのはNG
		/// </summary>
		public void ShuffleCardBox(bool resetID = false)
		{
			if(CardBoxArray == null){
				return;
			}

			// With resetID, the box first returns to BoxArrayList order; otherwise the current
			// contents are shuffled.
			if(resetID == true)
			{
				// 仕込みリストのIDを定義通り初期化する
				for(int i = 0; i < CardBoxArray.Length; i++)
				{
					CardBoxArray[i] = (int)GlobalData.BoxArrayList[i];
				}
			}
			// 先にシャッフルさせたいカードパックを作っておく
			int[] shuffleCardIdList = new int[CardBoxArray.Length];
			for(int i = 0; i < shuffleCardIdList.Length; i++ )
			{
				shuffleCardIdList[i] = CardBoxArray[i];
			}
			
			System.Random rand = new System.Random (); // 乱数
			
			// FisherYates shuffle
			int length = shuffleCardIdList.Length;
			// This is a Fisher-Yates shuffle: each step swaps slot "length" with a random index
			// from 0 to "length". For 3 entries, the first step picks from 0 to 2 for slot 2 and
			// the second picks from 0 to 1 for slot 1.
			while(length > 1)
			{
				length--;
				int index = rand.Next(length+1); // ちょうどの要素数までランダムがあるため１を足す
				int swap = shuffleCardIdList[index];
				shuffleCardIdList[index] = shuffleCardIdList[length];
				shuffleCardIdList[length] = swap;
			}

			// 	最後のカードIDは末尾に来るようにここでチェックしておく
			length = shuffleCardIdList.Length;
      		for(int i=0; i<length; ++i)
			{
      			// The ID COLLECTION_MAX - 1 is swapped into the final slot, so it is drawn last in
      			// each pass. Only its first occurrence is moved, and if the ID is absent nothing
      			// changes.
      			if(shuffleCardIdList[i] == GlobalData.COLLECTION_MAX - 1)
				{
					// 末尾の要素と入れ替える
					int swap = shuffleCardIdList[length - 1];
					shuffleCardIdList[length - 1] = shuffleCardIdList[i];
					shuffleCardIdList[i] = swap;
					break;
				}
			}
			// 物置にランダムにシャッフルした値をセットする
			for(int i = 0; i < shuffleCardIdList.Length; i++ )
			{
				CardBoxArray[i] = shuffleCardIdList[i];
			}

			// Resetting to 0 starts a new pass; Gacha calls this when the index reaches the array
			// length.
			CardBoxCurrentIndex = 0;	// 新しくシャッフルし終わったので初期位置を指すようにしておく
		}

		/// <summary>
		/// セーブファイルの中身となるセーブ用配列要素がコード側の値と同じかどうかを確認する
		/// ガチャデータ修正検証用
		/// </summary>
		public bool CheckCardBoxSize()
		{
			if(GlobalData.BoxArrayList == null){
				return false;	// NULL参照防止
			}
			// True when the saved box length matches the current list count; false when the list
			// is null.
			return GlobalData.BoxArrayList.Count == f_saveDataCardBoxSize;
		}

		/// <summary>
		/// 入手カードIDをキーにとり、取得回数＋１する
		/// </summary>
		public void AddCardGetCount( int cardID )
		{
			if(CardGetCountArray == null){
				return;
			}
			// cardID indexes the count array, which is sized by COLLECTION_MAX.
			++CardGetCountArray[cardID];
		}

		/// <summary>
		/// データ暗号化
		/// </summary>
		/// <param name="bytes">暗号化したいデータ</param>
		/// <returns>暗号化されたデータ</returns>
		private byte[] Encode(byte[] bytes)
		{	
			int size = bytes.Length;
			for(int i = 0; i < size; i ++){
				// Each byte is rotated left by 3 bits and then XORed with 0xAA: 0x01 becomes 0x08
				// and then 0xA2. The array is changed in place and also returned.
				int abyte = bytes[i] & 0xFF;
				int cbyte = abyte << 3;
				int dbyte = abyte >> 5;
				abyte = ( (cbyte & 0xFF) | (dbyte & 0xFF) );
				abyte ^= 0xAA;
				bytes[i] = (byte)abyte;
			}
	
			return bytes;
		}

		/// <summary>
		/// データ復号化
		/// </summary>
		/// <param name="bytes">復号化したいデータ</param>
		/// <returns>復号化されたデータ</returns>
		private byte[] Decode(byte[] bytes)
		{
			int size = bytes.Length;
			for(int i = 0; i < size; i ++){
				int abyte = bytes[i] & 0xFF;
				// Undoes Encode: XOR with 0xAA first, then rotate left by 5, which equals rotating
				// right by 3. So 0xA2 gives 0x08 and then 0x01.
				abyte ^= 0xAA;
				int cbyte = abyte << 5;
				int dbyte = abyte >> 3;
				bytes[i] = (byte)( (cbyte & 0xFF) | (dbyte & 0xFF) );
			}
	    			
			return bytes;
		}
	}
}
