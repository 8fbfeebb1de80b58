/*
 * Serializes and deserializes save fields through one fixed-size byte buffer that every Write and
 * Read helper shares. A single cursor moves through that buffer, and each call advances it by the
 * width it handles: 1 for byte and bool, 2 for char, 4 for int, 8 for long. Multi-byte values are
 * stored little-endian. Subclasses implement Init, Save, Load and Delete. A round trip resets the
 * cursor with InitTempBufferCursor, writes fields in some order, and must read them back in that
 * same order so the offsets line up. The last four bytes of the buffer are set aside for a
 * checksum, which CalcCheckSum, WriteCheckSum and ReadCheckSum handle without touching the cursor.
 */
using UnityEngine;

namespace Evlelia
{
	public abstract class SaveData : Object
	{
		//==================================================
		// ## メンバ定数 ## 
		//==================================================
		// 暫定バッファサイズ
		private const int TEMP_BUFFER_SIZE = 1024;

		// チェックサム計算用計算値
		private const int CHECK_SUM_PRECISION = 100;


		//==================================================
		// ## メンバ変数 ## 
		//==================================================
		// 暫定バッファサイズ
		private int f_tempBufferSize = TEMP_BUFFER_SIZE;
		// 暫定バッファ
		private byte[] f_tempBuffer = new byte[TEMP_BUFFER_SIZE];
		// 暫定バッファカーソル
		private int f_tempBufferCursor;


		//==================================================
		// ## アクセサ ## 
		//==================================================
		// 暫定バッファカーソルの取得
		public int tempBufferCursor{
			get {
				return f_tempBufferCursor;
			}

			// The setter clamps into 0 to f_tempBufferSize-1, so with the default 1024 a value of
			// 2000 becomes 1023 and -5 becomes 0. The Write and Read helpers change the field
			// directly and skip this clamp.
			set {
				f_tempBufferCursor = value;
				if (f_tempBufferCursor < 0) {
					f_tempBufferCursor = 0;
				} else if (f_tempBufferCursor >= f_tempBufferSize) {
					f_tempBufferCursor = (f_tempBufferSize-1);
				}
			}
		}
		
		
		//==================================================
		// ## 初期化処理 ## 
		//==================================================
		// [Awake]
		// 初期化処理を行う
		public override void OnAwake()
		{
			// オブジェクト名に「SaveData」を指定する
			SetName("SaveData");
		}
		
		
		//==================================================
		// ## 公開関数 ## 
		//==================================================
		// データの読み込み(継承先で実装)
		public abstract bool Init();
		
		// データの保存(継承先で実装)
		public abstract bool Save();
		
		// データのロード(継承先で実装)
		public abstract bool Load();
		
		// データの削除(継承先で実装)
		public abstract bool Delete();

		// データの初期化・ロード(継承先で実装する場合のみ)
		public virtual bool Read() { return true; }

		
		//==================================================
		// ## 内部関数 ## 
		//==================================================
		// データをバイト情報で書き込む
		protected void WriteByte(byte v)
		{
			// Writes at the cursor, then advances it by one. Keeping the cursor inside the array
			// is up to the caller, since an index at or past its length throws
			// IndexOutOfRangeException.
			f_tempBuffer[f_tempBufferCursor ++] = v;
		}
		// 配列データをバイト情報で書き込む
		protected void WriteBytes(byte[] v, int size)
		{
			if (v != null){
				// The count comes from size, not v.Length, so v must hold at least size entries.
				for (int i = 0; i < size; i ++){
					WriteByte(v[i]);
				}
			}else{
				// A null array only moves the cursor forward by size and leaves those bytes as
				// they were. The int, long, bool and char versions write zeros in the same case.
				f_tempBufferCursor += size;
			}

		}
				
		// データをバイト情報で書き込む
		protected void WriteByte(CryptByte v)
		{
			WriteByte(v.value);
		}
		// 配列データをバイト情報で書き込む
		protected void WriteBytes(CryptArray<CryptByte, byte> v)
		{
			// Each element of the CryptArray comes out as a plain byte and takes one byte in the
			// buffer.
			foreach(byte c in v){
				WriteByte(c);
			}
		}

		// データをInteger情報で書き込む
		protected void WriteInt(int v)
		{
			// Least significant byte first: 0x12345678 is stored as 78 56 34 12 at cursor through
			// cursor+3, and ReadInt reverses this.
			f_tempBuffer[f_tempBufferCursor + 0] = (byte)((v >>  0) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 1] = (byte)((v >>  8) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 2] = (byte)((v >> 16) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 3] = (byte)((v >> 24) & 0xff);
			f_tempBufferCursor += 4;			
		}
		// 配列データをInteger情報で書き込む
		protected void WriteInts(int[] v, int size)
		{
			if (v != null){
				for (int i = 0; i < size; i ++){
					WriteInt(v[i]);
				}
			}else{
				// A null array still writes size zeros, so the layout keeps its width. For
				// example, size 3 advances the cursor by 12.
				for (int i = 0; i < size; i ++){
					WriteInt(0);
				}
			}
		}
				
		// データをInteger情報で書き込む
		protected void WriteInt(CryptInt v)
		{
			WriteInt(v.value);
		}
		// 配列データをInteger情報で書き込む
		protected void WriteInts(CryptArray<CryptInt, int> v)
		{
			foreach(int c in v){
				WriteInt(c);
			}
		}

		// データをLong情報で書き込む
		protected void WriteLong(long v)
		{
			// Same little-endian order as WriteInt, spread over eight bytes, and the cursor moves
			// by 8.
			f_tempBuffer[f_tempBufferCursor + 0] = (byte)((v >>  0) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 1] = (byte)((v >>  8) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 2] = (byte)((v >> 16) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 3] = (byte)((v >> 24) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 4] = (byte)((v >> 32) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 5] = (byte)((v >> 40) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 6] = (byte)((v >> 48) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 7] = (byte)((v >> 56) & 0xff);
			f_tempBufferCursor += 8;			
		}
		// 配列データをLong情報で書き込む
		protected void WriteLongs(long[] v, int size)
		{
			if (v != null){
				for (int i = 0; i < size; i ++){
					WriteLong(v[i]);
				}
			}else{
				for (int i = 0; i < size; i ++){
					WriteLong(0);
				}
			}
		}
				
		// データをLong情報で書き込む
		protected void WriteLong(CryptLong v)
		{
			WriteLong(v.value);
		}
		// 配列データをLong情報で書き込む
		protected void WriteLongs(CryptArray<CryptLong, long> v)
		{
			foreach(long c in v){
				WriteLong(c);
			}
		}

		// データをboolean情報に変換し1バイト情報でセーブする
		protected void WriteBool(bool v)
		{
			// true is stored as 1 and false as 0.
			f_tempBuffer[f_tempBufferCursor ++] = (byte)(v ? 1 : 0);
		}
		// 配列データをboolean情報に変換し1バイト情報でセーブする
		protected void WriteBools(bool[] v, int size)
		{
			if (v != null){
				for (int i = 0; i < size; i ++){
					WriteBool(v[i]);
				}
			}else{
				for (int i = 0; i < size; i ++){
					WriteBool(false);
				}
			}
		}
				
		// データをboolean情報に変換し1バイト情報でセーブする
		protected void WriteBool(CryptBool v)
		{
			WriteBool(v.value);
		}
		// 配列データをboolean情報に変換し1バイト情報でセーブする
		protected void WriteBools(CryptArray<CryptBool, bool> v)
		{
			foreach(bool c in v){
				WriteBool(c);
			}
		}

		// データをchar情報に変換し2バイト情報でセーブする
		protected void WriteChar(char v)
		{
			// Stores the UTF-16 code unit low byte first, so 'A' (0x0041) becomes 41 00.
			f_tempBuffer[f_tempBufferCursor + 0] = (byte)((v >> 0) & 0xff);
			f_tempBuffer[f_tempBufferCursor + 1] = (byte)((v >> 8) & 0xff);
			f_tempBufferCursor += 2;
		}
		// 配列データをchar情報に変換し2バイト情報でセーブする
		protected void WriteChars(char[] v, int size)
		{
			if (v != null){
				for (int i = 0; i < size; i ++){
					WriteChar(v[i]);
				}
			}else{
				for (int i = 0; i < size; i ++){
					WriteChar('\0');
				}
			}
		}
				
		// データをchar情報に変換し2バイト情報でセーブする
		protected void WriteChar(CryptChar c)
		{
			WriteChar(c.value);
		}
		// 配列データをchar情報に変換し2バイト情報でセーブする
		protected void WriteChars(CryptArray<CryptChar, char> v)
		{
			foreach(char c in v){
				WriteChar(c);
			}
		}

		// バイト情報を読み込む
		protected byte ReadByte()
		{
			byte d = f_tempBuffer[f_tempBufferCursor ++];
			return d;
		}
		// 配列のバイト情報を読み込む
		protected byte[] ReadBytes(int size)
		{
			// A size of 0 returns an empty array and leaves the cursor where it was.
			byte[] v = new byte[size];
			for (int i = 0; i < size; i ++){
				v[i] = ReadByte();
			}
			
			return v;
		}
						
		// バイト情報をCryptByte情報として読み込む
		protected CryptByte ReadByteToEncrypt()
		{
			CryptByte v = new CryptByte(ReadByte());
			return v;
		}
		// バイト配列データをCryptByte配列情報として読み込む
		protected CryptArray<CryptByte, byte> ReadBytesToEncrypt(int size)
		{
			// Fills the CryptArray by index with plain bytes and consumes size bytes.
			CryptArray<CryptByte, byte> v = new CryptArray<CryptByte, byte>(size);
			for (int i = 0; i < size; i ++){
				v[i] = ReadByte();
			}
			return v;
		}

		// バイト情報をint情報として読み込む
		protected int ReadInt()
		{
			int v = 0;
			// Rebuilds the value from the little-endian bytes. Shifting the top byte by 24
			// restores the sign, so FF FF FF FF reads back as -1.
			v = (((int)f_tempBuffer[f_tempBufferCursor + 3]) << 24);
			v += (((int)f_tempBuffer[f_tempBufferCursor + 2]) << 16);
			v += (((int)f_tempBuffer[f_tempBufferCursor + 1]) <<  8);
			v += ((int)f_tempBuffer[f_tempBufferCursor + 0]);
			f_tempBufferCursor += 4;
			return v;
		}
		// 配列のバイト情報をint情報として読み込む
		protected int[] ReadInts(int size)
		{
			int[] v = new int[size];
			for (int i = 0; i < size; i ++){
				v[i] = ReadInt();
			}
			
			return v;
		}
						
		// バイト情報をCryptInt情報として読み込む
		protected CryptInt ReadIntToEncrypt()
		{
			CryptInt v = new CryptInt(ReadInt());
			return v;
		}
		// バイト配列データをCryptInt配列情報として読み込む
		protected CryptArray<CryptInt, int> ReadIntsToEncrypt(int size)
		{
			CryptArray<CryptInt, int> v = new CryptArray<CryptInt, int>(size);
			for (int i = 0; i < size; i ++){
				v[i] = ReadInt();
			}
			return v;
		}

		// 8バイト情報のバイト情報をlong情報として読み込む
		protected long ReadLong()
		{
			long v = 0;
			long l = 0;
			// Walks from the highest byte down. Each byte is widened to long before shifting, so
			// shifts up to 56 keep every bit, and the 0x3f mask keeps the shift count within 0 to
			// 63. For example, i=7 shifts by 56.
			for(int i=7; i>-1; i--){
	          	l = f_tempBuffer[f_tempBufferCursor + i];
				v += (l << ((i*8)&0x3f));
	        }
			// The byte offsets are relative to the starting cursor, so the cursor moves only once,
			// after all eight bytes are read.
			f_tempBufferCursor += 8;
			return v;
		}
		// 配列のバイト情報をlong情報として読み込む
		protected long[] ReadLongs(int size)
		{
			long[] v = new long[size];
			for (int i = 0; i < size; i ++){
				v[i] = ReadLong();
			}
			
			return v;
		}
						
		// 8バイト情報のバイト情報をCryptLong情報として読み込む
		protected CryptLong ReadLongToEncrypt()
		{
			CryptLong v = new CryptLong(ReadLong());
			return v;
		}
		// 8バイト情報のバイト配列データをCryptLong配列情報として読み込む
		protected CryptArray<CryptLong, long> ReadLongsToEncrypt(int size)
		{
			CryptArray<CryptLong, long> v = new CryptArray<CryptLong, long>(size);
			for (int i = 0; i < size; i ++){
				v[i] = ReadLong();
			}
			return v;
		}

		// バイト情報をboolean情報に変換し読み込む
		protected bool ReadBool()
		{
			// Any nonzero byte reads as true, so only 0 gives false.
			bool d = (f_tempBuffer[f_tempBufferCursor ++] != 0) ? true : false;
			return d;
		}
		// 配列のバイト情報をboolean情報に変換し読み込む
		protected bool[] ReadBools(int size)
		{
			bool[] v = new bool[size];
			for (int i = 0; i < size; i ++){
				v[i] = ReadBool();
			}
			
			return v;
		}
						
		// バイト情報をCryptBool情報に変換し読み込む
		protected CryptBool ReadBoolToEncrypt()
		{
			CryptBool v = new CryptBool(ReadBool());
			return v;
		}
		// バイト配列データをCryptBool配列情報に変換し読み込む
		protected CryptArray<CryptBool, bool> ReadBoolsToEncrypt(int size)
		{
			CryptArray<CryptBool, bool> v = new CryptArray<CryptBool, bool>(size);
			for (int i = 0; i < size; i ++){
				v[i] = ReadBool();
			}
			return v;
		}

		// 2バイト情報のバイト情報をchar情報として読み込む
		protected char[] ReadChars(int size)
		{
			char[] v = new char[size];
			for(int i=0; i<size; i++){
				// Reads the low and high byte of char i straight from cursor + 2*i, then advances
				// the cursor once by size*2 below.
				v[i] = (char)f_tempBuffer[f_tempBufferCursor + (i * 2) + 0];
				v[i] += (char)(f_tempBuffer[f_tempBufferCursor + (i * 2) + 1] << 8);
	        }
			f_tempBufferCursor += (size * 2);
			return v;
		}
		// バイト配列データをCryptChar配列情報に変換し読み込む
		protected CryptArray<CryptChar, char> ReadCharsToEncrypt(int size)
		{
			// Consumes size*2 bytes by way of ReadChars.
			CryptArray<CryptChar, char> v = new CryptArray<CryptChar, char>( ReadChars(size) );
			return v;
		}


		// 暫定バッファカーソル初期化
		protected void InitTempBufferCursor()
		{
			// Call this before each write or read sequence so both start at offset 0 and the field
			// offsets match.
			f_tempBufferCursor = 0;
		}

		// 暫定バッファ初期化
		protected void InitTempBuffer()
		{
			// Replaces the buffer with a new zero-filled array of f_tempBufferSize bytes. The
			// cursor is not reset.
			f_tempBuffer = null;
			f_tempBuffer = new byte[f_tempBufferSize];
		}
		// 暫定バッファ初期化
		protected void SetTempBufferSize(int size)
		{
			// The old contents are discarded, and from now on the cursor setter's clamp uses the
			// new size.
			f_tempBufferSize = size;
			InitTempBuffer();
		}
		
		// セーブ用の暫定バッファ取得
		protected byte[] GetTempBuffer()
		{
			// Returns the live array, so changes the caller makes show up in later reads.
			return f_tempBuffer;
		}
		// セーブ用の暫定バッファ設定
		protected bool SetTempBuffer(byte[] tempbuffer)
		{
			if (tempbuffer != null){
				// Takes the caller's array as the buffer but leaves f_tempBufferSize unchanged.
				// The cursor clamp and CopyToTempBuffer keep using the old size, while the
				// checksum helpers go by the new array's Length.
				f_tempBuffer = tempbuffer;
				return true;
			}
			return false;
		}
		// セーブ用の暫定バッファコピー
		protected bool CopyToTempBuffer(byte[] buffer)
		{
			// Copies to the start of the current buffer and refuses null or anything longer than
			// f_tempBufferSize. Bytes past buffer.Length keep their previous values.
			if (buffer != null && buffer.Length <= f_tempBufferSize){
				buffer.CopyTo(f_tempBuffer, 0);
				return true;
			}
			return false;
		}

		// チェックサム計算
		protected int CalcCheckSum(int precision = CHECK_SUM_PRECISION)
		{
			int checkSum = 0;
			// Skips the last four bytes, which hold the checksum itself, so writing it doesn't
			// change the sum. Each byte is reduced modulo precision: with 100, a byte of 250 adds
			// 50. Over a 1024-byte buffer the sum is at most 1020 × 99 = 100980.
			int size = f_tempBuffer.Length - 4;
			for (int i = 0; i < size; i ++){
				checkSum += (f_tempBuffer[i] % precision);
			}
			return checkSum;
		}
		
		// チェックサムを書き込む
		protected void WriteCheckSum(int checkSum)
		{
			// Stores the checksum little-endian in the final four bytes, whatever the cursor is.
			// It should follow CalcCheckSum, once all fields have been written.
			int i = (f_tempBuffer.Length - 4);
			f_tempBuffer[i+0] = (byte)((checkSum >>  0) & 0xff);
			f_tempBuffer[i+1] = (byte)((checkSum >>  8) & 0xff);
			f_tempBuffer[i+2] = (byte)((checkSum >> 16) & 0xff);
			f_tempBuffer[i+3] = (byte)((checkSum >> 24) & 0xff);
		}

		// チェックサムを読み込む
		protected int ReadCheckSum()
		{
			// Reads back those same four bytes, to be compared with a CalcCheckSum that uses the
			// same precision.
			int i = (f_tempBuffer.Length - 4);
			int checkSum = 0;
			checkSum = (((int)f_tempBuffer[i+3]) << 24);
			checkSum += (((int)f_tempBuffer[i+2]) << 16);
			checkSum += (((int)f_tempBuffer[i+1]) <<  8);
			checkSum += ((int)f_tempBuffer[i+0]);
			return checkSum;
		}

	}
}
