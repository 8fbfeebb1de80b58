/*
 * Downloads queued asset files over HTTP one at a time, optionally checks each download against a
 * SHA-1 hex hash, and writes the result under the asset install directory. A download is written
 * either as a single raw file or, when it starts with the package code, as a package whose entry
 * table is unscrambled and whose entries become separate files. OnUpdate runs a phase machine:
 * idle takes the head of f_requestInfos, connect starts the Connect coroutine, and error fires the
 * error callback once. The coroutine picks the next phase itself. Start, finish and error
 * callbacks are registered through SetEvent and mostly cleared after they fire. Two StopWatch
 * instances time the download and the save.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace Evlelia
{
	public class AssetBundleDownloader : Task
	{
		public delegate void ConnectStartedCallback  (string fileName);
		public delegate void ConnectFinishedCallback (string fileName);
		public delegate void ConnectErroredCallback  (string fileName);
		
		public enum CallBackType {
			Start = 0,
			Finish,
			Error,

		}
		
		/// <summary>
		/// Set by Connect: TimeOut when the poll count reaches the configured limit, FileNotFound
		/// for any WWW error, FileBroken on a hash mismatch, FileSaveFailed when writing fails.
		/// _Connect resets it to None each time a download phase begins.
		/// </summary>
		public enum ErrorCode {
			None = 0,
			TimeOut,
			FileNotFound,
			FileSaveFailed,
			FileBroken,
		}
		//---------------------------------------
		// Constants.
		//---------------------------------------
		public static readonly string ASSET_PACKAGE_CODE = "DOPACK";
		public static readonly string ASSET_PACKAGE_EXTENSION = ".gdp";
		public static readonly string ASSET_ENCODE_FILE_EXTENSION = ".gdef";
		public static readonly string ASSET_BUNDLE_EXTENSION = ".unity3d";
		public static readonly int    ASSET_ENCODE_SIZE_MAX = 1024;
		/// <summary>
		/// Idle takes the next queued request, connect runs one download, and error reports the
		/// failure once and then stays put until AddRequest or RetryToServer moves it back to idle.
		/// </summary>
		protected const int PHASE_IDLE      = 0;
		protected const int PHASE_CONNECT   = 1;
		protected const int PHASE_ERROR = 2;

		//---------------------------------------
		// Variables.
		//---------------------------------------
		protected List<RequestInfo> f_requestInfos = new List<RequestInfo>();
		/// <summary>
		/// Rebuilt by each Decompression from the package table. It is left empty when the download
		/// is written as one raw file.
		/// </summary>
		protected List<FileInfo> f_fileInfos = new List<FileInfo>();
		protected HttpConnector f_httpConnector;
		protected CryptString f_connectURL = new CryptString("https://");
		/// <summary>
		/// The head of f_requestInfos, taken by peeking. It stays in the queue during the download,
		/// so IsConnecting is true, until the finish or error path removes it.
		/// </summary>
		protected RequestInfo f_connectingRequestInfo;
		/// <summary>
		/// Connect sets this true before saving. Only a failed write or a hash mismatch turns it
		/// false, and Connect reads it to choose between the finish path and the error path.
		/// </summary>
		protected bool f_saved;
		/// <summary>
		/// Decompression points this at the downloaded bytes and clears it afterwards. The Read*
		/// helpers all read from it at f_tempBufferCursor and advance the cursor.
		/// </summary>
		protected byte[] f_tempBuffer;
		protected int f_tempBufferCursor;
		protected int f_progress;
		protected FileStream f_fileStream;
		protected ConnectStartedCallback f_onConnectStarted;
		protected ConnectFinishedCallback f_onConnectFinished;
		protected ConnectErroredCallback f_onConnectErrored;
		/// <summary>
		/// SetEvent sets these true. PlayConnectEvent clears them before it calls a callback, so it
		/// can tell whether the callback registered new events and must keep them.
		/// </summary>
		protected bool f_finishEventSetting;
		protected bool f_errorEventSetting;
		protected StopWatch f_downloadingStopWatch = new StopWatch();
		protected StopWatch f_savingStopWatch = new StopWatch();
		protected int f_downloadFileSize;
		/// <summary>
		/// Counts coroutine iterations, one per frame yield, while the WWW is not done. Connect
		/// compares it with systemConfig.networkTimeOut.
		/// </summary>
		protected int f_timeOutCount;
		protected ErrorCode f_errorCode;

		//---------------------------------------
		// Properties.
		//---------------------------------------
		public string connectURL
		{
			// Each request URL is this prefix followed directly by the request's fileName, with no
			// separator added.
			get { return f_connectURL.value; }
			set { f_connectURL.value = value; }
		}
		
		//---------------------------------------
		// Methods.
		//---------------------------------------
		public class RequestInfo
		{
			private CryptString f_fileName = new CryptString();
			public string fileName
			{
				get { return f_fileName.value; }
				set { f_fileName.value = value; }
			}

			private CryptString f_hashCode = new CryptString();
			public string hashCode
			{
				get { return f_hashCode.value; }
				set { f_hashCode.value = value; }
			}
			public bool loaded;
			public byte[] data;
		}

		/// <summary>
		/// One entry of a package table. The Read* calls in Decompression fill it, and hashCode
		/// holds the whole download's hash copied from the request, not a hash per entry.
		/// </summary>
		public class FileInfo
		{
			private CryptString f_name = new CryptString();
			public string name
			{
				get { return f_name.value; }
				set { f_name.value = value; }
			}
			private CryptInt f_startIndex = new CryptInt();
			public int startIndex
			{
				get { return f_startIndex.value; }
				set { f_startIndex.value = value; }
			}
			private CryptInt f_fileIndex = new CryptInt();
			public int fileIndex
			{
				get { return f_fileIndex.value; }
				set { f_fileIndex.value = value; }
			}
			private CryptInt f_size = new CryptInt();
			public int size
			{
				get { return f_size.value; }
				set { f_size.value = value; }
			}
			private CryptString f_hashCode = new CryptString();
			public string hashCode
			{
				get { return f_hashCode.value; }
				set { f_hashCode.value = value; }
			}
		}

		public override void OnAwake()
		{
			f_requestInfos.Clear();
			this.SetPauseGroup(Task.PauseGroup.I, false);
			this.SetDebugLogGroup(DebugLogGroup.Network);
		}

		public override void OnDestroy()
		{
			f_requestInfos.Clear();
		}

		/// <summary>
		/// Runs the handler for the current phase on every tick. Connect changes the phase
		/// asynchronously from its coroutine.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();

			switch(this.GetPhase())
			{
			case PHASE_IDLE : this._Idle(); break;
			case PHASE_CONNECT : this._Connect(); break;
			case PHASE_ERROR : this._Error(); break;
			}
		}

		/// <summary>
		/// Only acts when something is queued. It restarts the download stopwatch with its totals
		/// cleared and moves to the connect phase.
		/// </summary>
		private void _Idle()
		{
			int count = f_requestInfos.Count;
			if(count > 0)
			{
				UnloadUnusedAssets();
				Device.StartGarbageCollection();
				f_downloadingStopWatch.Start(false);
				f_connectingRequestInfo = this.PeekRequestInfo();
				this.SetPhase(PHASE_CONNECT);
			}
		}

		/// <summary>
		/// Runs as a coroutine, one iteration per frame, until the WWW finishes or the poll count
		/// reaches the timeout. It then sets the next phase: idle after a saved download, so the
		/// next queued request starts, or error otherwise. The progress percentage is updated on
		/// every iteration.
		/// </summary>
		public virtual IEnumerator Connect(RequestInfo requestInfo)
		{
			string url = connectURL + requestInfo.fileName;

			this.DebugPrint("[AssetFileDownload]:" + url);
			
			f_progress = 0;
			this.DebugPrint("[Asset:Request]" + f_connectingRequestInfo.fileName);
			this.PlayConnectEvent(CallBackType.Start, requestInfo);
			f_timeOutCount = 0;
			using(WWW www = new WWW(url))
			{
				bool connectEnded = false;
				while(true)
				{
					if(www.isDone)
					{
						f_downloadingStopWatch.Stop();
						connectEnded = true;
						// Any WWW error is reported as FileNotFound, whatever its cause.
						if(www.error == null)
						{
							int nextPhase = PHASE_IDLE;
							byte[] receivedData = www.bytes;
							bool save = true;
							f_saved = true;

							// Verification happens only when the request carries a hash. The
							// comparison is an exact, case-sensitive string match against the
							// lowercase hex from MakeHashSHA1, so a 40-character uppercase hash
							// never matches.
							if(!string.IsNullOrEmpty(f_connectingRequestInfo.hashCode))
							{
								string hash = MakeHashSHA1(receivedData);
								
								if(!f_connectingRequestInfo.hashCode.Equals(hash))
								{
									f_errorCode = ErrorCode.FileBroken;
									f_saved = false;
									save = false;
									this.DebugPrint("==================================");
									this.DebugPrint("HASH_ERROR!!!");
									this.DebugPrint("PackHash   = " + hash);
									this.DebugPrint("ServerHash = " + f_connectingRequestInfo.hashCode);
									this.DebugPrint("==================================");
								}
								else
								{
									this.DebugPrint("==================================");
									this.DebugPrint("PackHash   = " + hash);
									this.DebugPrint("ServerHash = " + f_connectingRequestInfo.hashCode);
									this.DebugPrint("==================================");
								}
							}
							// Skipped on a hash mismatch. In that case f_saved is already false
							// and the error code stays FileBroken.
							if(save)
							{
								f_savingStopWatch.Start(false);
								this.Decompression(receivedData);
								f_savingStopWatch.Stop();
								receivedData = null;
							}
							
							// A successful save fires Finish and removes the request. The phase
							// then returns to idle, and _Idle starts the next request.
							if(f_saved)
							{
								PlayConnectEvent(CallBackType.Finish, f_connectingRequestInfo);
								this.RemoveRequestInfo(f_connectingRequestInfo);
							}
							else
							{
								// FileSaveFailed is set only when saving was attempted, so a
								// FileBroken code from the hash check survives.
								if(save) f_errorCode = ErrorCode.FileSaveFailed;

								nextPhase = PHASE_ERROR;
							}
							this.SetPhase(nextPhase);
						}
						else
						{
							this.DebugError("[error]" + www.error);
							f_errorCode = ErrorCode.FileNotFound;
							this.SetPhase(PHASE_ERROR);
						}
					}
					else
					{
						// After the timeout the phase is set to error and the loop ends on this
						// same iteration, because connectEnded is true.
						if(f_timeOutCount >= systemConfig.networkTimeOut)
						{
							this.DebugError("[timeout]" + f_timeOutCount);
							connectEnded = true;
							f_errorCode = ErrorCode.TimeOut;
							this.SetPhase(PHASE_ERROR);
						}
						f_timeOutCount++;
					}
					// The WWW progress value runs from 0 to 1 and is stored as a truncated
					// percentage, for example 0.456 becomes 45.
					f_progress = (int)(www.progress * 100);
					if(!connectEnded)
					{
						yield return null;
					}
					else
					{
						www.Dispose();
						break;
					}
				}
			}
		}

		/// <summary>
		/// When the phase time is 0 it resets the error code and frees memory. When the phase time
		/// is 1 it starts the download coroutine. At other values it does nothing, so each entry
		/// into the phase starts exactly one coroutine.
		/// </summary>
		protected virtual void _Connect()
		{
			if(this.GetPhaseTime() == 0)
			{
				f_errorCode = ErrorCode.None;
				UnloadUnusedAssets();
				Device.StartGarbageCollection();
			}
			else if(this.GetPhaseTime() == 1)
			{
				StartCoroutine(Connect(f_connectingRequestInfo));
			}
		}

		/// <summary>
		/// Writes a downloaded buffer to disk and records its length as the download size. A
		/// package starts with a little-endian int of 6 followed by the package code. After that
		/// comes an int giving the table's byte length, the scrambled table of entries (name
		/// string, startIndex int, size int), and then the entry data back to back. Any other
		/// buffer is written whole under the request's fileName.
		/// </summary>
		protected void Decompression(byte[] buffer)
		{
			f_fileInfos.Clear();
			f_tempBufferCursor = 0;
			f_tempBuffer = null;
			f_tempBuffer = buffer;
			
			f_downloadFileSize = f_tempBuffer.Length;
			
			
			// Read.
			string contentCode = (buffer.Length >= 10 && this.ConvertBufferToInt(buffer, 0) == ASSET_PACKAGE_CODE.Length) ? this.ReadString() : string.Empty;
			// contentCode stays empty, which forces the raw path, unless the buffer has at least
			// 10 bytes and its first int equals the code length. The code string is read only
			// after both checks pass.
			if(contentCode.Equals(ASSET_PACKAGE_CODE))
			{
				int fileInfosSize = this.ReadInt();
				int startIndex = f_tempBufferCursor;
				// Unscrambles the table in place: each byte is XORed with 0xaa and then rotated
				// left by 5 bits within the byte. For example, 0xAB XOR 0xaa gives 0x01, which
				// rotates to 0x20.
				for(int i = startIndex; i < startIndex + fileInfosSize; i++)
				{
					int value = f_tempBuffer[i] & 0xff;
					value = value ^ 0xaa;
					int high = value << 5;
					int low = value >> 3;
					f_tempBuffer[i] = (byte)((high & 0xff) | (low & 0xff));
				}
				// Reads entries until the cursor has moved past the table's byte length. A table
				// that ends partway through an entry is read past its end.
				while(f_tempBufferCursor - startIndex < fileInfosSize)
				{
					FileInfo newFileInfo = new FileInfo();
					newFileInfo.name      = this.ReadString();
					newFileInfo.startIndex= this.ReadInt();
					newFileInfo.size      = this.ReadInt();
					newFileInfo.hashCode  = this.f_connectingRequestInfo.hashCode;
					f_fileInfos.Add(newFileInfo);
				}
				foreach(FileInfo fileInfo in f_fileInfos)
				{
					// An entry name needs at least one '/'. The directory part is everything
					// before the last slash, and the file part keeps that slash. For example,
					// 'a/b/c.unity3d' gives 'a/b' and '/c.unity3d', and ReadBytesAndWrite joins
					// them back onto the install directory.
					int lastSlash = fileInfo.name.LastIndexOf("/");
					string directoryPath = fileInfo.name.Substring(0, lastSlash);
					string fileName = fileInfo.name.Substring(lastSlash);

					this.DebugPrint("=================================");
					this.DebugPrint("fileInfo.name:" + fileInfo.name);
					this.DebugPrint("directory:" + directoryPath);
					this.DebugPrint("fileName:" + fileName);
					this.DebugPrint("fileInfo.size:" + fileInfo.size);
					this.DebugPrint("=================================");
	
					// Entry data is consumed in table order from the cursor, which starts right
					// after the table. The startIndex read for each entry is not used to position
					// the reads.
					if(!this.ReadBytesAndWrite(fileName, directoryPath, fileInfo.size))
						f_saved = false;
				}
			}
			else
			{
				f_tempBuffer = buffer;
				f_saved = this.Write(f_connectingRequestInfo.fileName, string.Empty, buffer);
				f_downloadFileSize = f_tempBuffer.Length;
			}
			f_tempBuffer = null;
		}

		/// <summary>
		/// Only the first tick of the error phase fires the error callback and drops the failed
		/// request. The phase then stays error, so the remaining queue waits for AddRequest or
		/// RetryToServer.
		/// </summary>
		private void _Error()
		{
			if(this.GetPhaseTime() == 0)
			{
				PlayConnectEvent(CallBackType.Error, f_connectingRequestInfo);
				this.RemoveRequestInfo(f_connectingRequestInfo);
			}
		}

		/// <summary>
		/// An index of -1 appends to the queue. Any other index inserts there, and List.Insert
		/// throws when the index is negative or greater than the queue length. Adding while in the
		/// error phase also resumes processing.
		/// </summary>
		protected void AddRequest(string fileName, int index=-1, string hashCode=null)
		{
			RequestInfo newRequestInfo = new RequestInfo();
			newRequestInfo.fileName = fileName;
			newRequestInfo.hashCode = hashCode;

			if(index == -1)
				this.PushRequestInfo(newRequestInfo);
			else
				this.InsertRequestInfo(newRequestInfo, index);

			if(this.GetPhase() == PHASE_ERROR)
				this.SetPhase(PHASE_IDLE);
		}

		/// <summary>
		/// Strips null entries before appending. It returns false, and adds nothing, for a null
		/// request.
		/// </summary>
		protected bool PushRequestInfo(RequestInfo requestInfo)
		{
			if(requestInfo != null)
			{
				f_requestInfos.RemoveAll(e => {return (e == null); });
				f_requestInfos.Add(requestInfo);
				return true;
			}
			return false;
		}

		protected bool InsertRequestInfo(RequestInfo requestInfo, int index)
		{
			if(requestInfo != null)
			{
				f_requestInfos.Insert(index, requestInfo);
				f_requestInfos.RemoveAll(e => {return (e == null); });
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes and returns the head, or returns null when the queue is empty.
		/// </summary>
		protected RequestInfo PopRequestInfo()
		{
			int size = f_requestInfos.Count;
			if(size > 0)
			{
				var ret = f_requestInfos[0];
				f_requestInfos.Remove(ret);
				f_requestInfos.RemoveAll(e => {return (e == null); });
				return ret;
			}
			return null;
		}

		/// <summary>
		/// Returns the head without removing it, or null when the queue is empty. _Idle relies on
		/// this so the request stays queued during its download.
		/// </summary>
		protected RequestInfo PeekRequestInfo()
		{
			int size = f_requestInfos.Count;
			if(size > 0)
			{
				var ret = f_requestInfos[0];
				return ret;
			}
			return null;
		}

		/// <summary>
		/// Removes the first matching reference, if present, and then strips any nulls.
		/// </summary>
		protected void RemoveRequestInfo(RequestInfo requestInfo)
		{
			if(f_requestInfos.Count > 0)
			{
				f_requestInfos.Remove(requestInfo);
				f_requestInfos.RemoveAll(e => {return (e == null); });
			}
		}

		/// <summary>
		/// Reads a little-endian 32-bit int at the given address without moving f_tempBufferCursor.
		/// For example, the bytes 06 00 00 00 give 6.
		/// </summary>
		protected int ConvertBufferToInt(byte[] buffer, int address)
		{
			uint value1 = buffer[address];
			uint value2 = buffer[address + 1];
			uint value3 = buffer[address + 2];
			uint value4 = buffer[address + 3];
			
			return (int)value1 | ((int)value2 << 8) | ((int)value3 << 16) | ((int)value4 << 24);
		}

		/// <summary>
		/// The format is an int byte count followed by that many UTF-8 bytes, and the cursor
		/// advances by 4 plus the count.
		/// </summary>
		protected string ReadString()
		{
			int stringSize = this.ReadInt();
			byte[] data = this.ReadBytes(stringSize);
			return Encoding.UTF8.GetString(data);
		}

		protected byte ReadByte()
		{
			byte value = f_tempBuffer[f_tempBufferCursor];
			f_tempBufferCursor += 1;
			return value;
		}

		protected byte[] ReadBytes(int size)
		{
			byte[] values = new byte[size];
			for(int i=0; i<size; i++)
				values[i] = this.ReadByte();
			
			return values;
		}

		/// <summary>
		/// Reads a little-endian int at the cursor and advances by 4. For example, 10 00 00 00
		/// gives 16.
		/// </summary>
		protected int ReadInt()
		{
			int value = 0;
			value =  (f_tempBuffer[f_tempBufferCursor + 3] << 24);
			value += (f_tempBuffer[f_tempBufferCursor + 2] << 16);
			value += (f_tempBuffer[f_tempBufferCursor + 1] <<  8);
			value += (f_tempBuffer[f_tempBufferCursor +  0]);
			f_tempBufferCursor += 4;
			return value;
		}

		protected int[] ReadInts(int size)
		{
			int[] values = new int[size];
			for(int i=0; i<size; i++)
				values[i] = this.ReadInt();

			return values;
		}

		/// <summary>
		/// Reads 8 little-endian bytes at the cursor into a long and advances by 8. The shift for
		/// byte i is i*8.
		/// </summary>
		protected long ReadLong()
		{
			long value = 0;
			long tempValue = 0;
			for(int i=7; i>-1; i--)
			{
				tempValue = f_tempBuffer[f_tempBufferCursor + i];
				value += tempValue << ((i * 8) & 63);
			}
			f_tempBufferCursor += 8;
			return value;
		}

		protected long[] ReadLongs(int size)
		{
			long[] values = new long[size];
			for(int i=0; i<size; i++)
				values[i] = this.ReadLong();
			
			return values;
		}

		/// <summary>
		/// Creates missing parent directories first by recursing on the parent path. It stops at an
		/// empty path or at a directory that already exists.
		/// </summary>
		protected void CreateDirectory(string directory)
		{
			if(Directory.Exists(directory) || string.IsNullOrEmpty(directory))
				return ;
			
			this.CreateDirectory(Path.GetDirectoryName(directory));
			Directory.CreateDirectory(directory);
		}

		/// <summary>
		/// Writes size bytes from the cursor to the install directory plus directoryName plus
		/// fileName, replacing any existing file, and moves the cursor past them. Any exception
		/// makes it return false.
		/// </summary>
		protected bool ReadBytesAndWrite(string fileName, string directoryName, int size)
		{
			int startCursor = f_tempBufferCursor;
			try{
			string directory = File.GetAssetInstallDirectory() + directoryName;
				if(!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				// Closes a stream left open by an earlier write before opening the new one.
				if(f_fileStream != null)
				{
					f_fileStream.Close();
					f_fileStream.Dispose();
					f_fileStream = null;
				}

				string filePath = directory + fileName;
				f_fileStream = new FileStream(filePath, FileMode.Create);
				using(BinaryWriter writer = new BinaryWriter(f_fileStream))
				{
					writer.Write(f_tempBuffer, f_tempBufferCursor, size);
					writer.Close();
				}
				f_tempBufferCursor += size;

				f_fileStream.Close();
				f_fileStream.Dispose();
				f_fileStream = null;
				return true;
			}
			catch(System.Exception)
			{
				// 書き込めなくても次のエントリの位置へ進める
				f_tempBufferCursor = startCursor + size;
			}
			return false;
		}

		/// <summary>
		/// Writes the whole buffer to the install directory plus directoryName plus fileName,
		/// replacing any existing file. Any exception is swallowed and it returns false.
		/// </summary>
		protected bool Write(string fileName, string directoryName, byte[] buffer)
		{
			try
			{
				string directory = File.GetAssetInstallDirectory() + directoryName;
				if(!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				if(f_fileStream != null)
				{
					f_fileStream.Close();
					f_fileStream.Dispose();
					f_fileStream = null;
				}
				
				string filePath = directory + fileName;
				this.DebugPrint("Write:"+filePath+"( " + buffer.Length + " )");

				f_fileStream = new FileStream(filePath, FileMode.Create);
				using(BinaryWriter writer = new BinaryWriter(f_fileStream))
				{
					writer.Write(buffer);
					writer.Close();
				}
				f_fileStream.Close();
				f_fileStream.Dispose();
				f_fileStream = null;
				return true;
			}
			catch(System.Exception)
			{
			}
			return false;

		}

		/// <summary>
		/// The start callback fires at most once per SetEvent. The finish callback also clears the
		/// error callback unless the finish handler calls SetEvent again, and the error callback is
		/// cleared unless its handler calls SetEvent.
		/// </summary>
		protected void PlayConnectEvent(CallBackType type, RequestInfo requestInfo)
		{
			switch(type)
			{
			case CallBackType.Start:
				if(f_onConnectStarted != null)
				{
					f_onConnectStarted(requestInfo.fileName);
					f_onConnectStarted = null;
				}
				break;
			
			case CallBackType.Finish:
				if(f_onConnectFinished != null)
				{
					// Both flags are cleared, so that a SetEvent call made from inside the handler
					// keeps the newly registered callbacks.
					f_finishEventSetting = false;
					f_errorEventSetting = false;
					f_onConnectFinished(requestInfo.fileName);
					if(!f_finishEventSetting)
					{
						f_onConnectFinished = null;
						f_onConnectErrored = null;
					}
				}
				break;
			
			case CallBackType.Error:
				if(f_onConnectErrored != null)
				{
					f_errorEventSetting = false;
					f_onConnectErrored(requestInfo.fileName);
					if(!f_errorEventSetting)
					{
						f_onConnectErrored = null;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Reads the whole file and returns its SHA-1 as 40 lowercase hex characters, two per byte.
		/// </summary>
		public static string MakeHashSHA1(string fileName)
		{
			var sha1 = new SHA1CryptoServiceProvider();
			byte[] bs = System.IO.File.ReadAllBytes(fileName);
			byte[] hash = sha1.ComputeHash(bs);

			string result = string.Empty;
			foreach( byte b in hash )
				result += string.Format( "{0,0:x2}", b );
			return result;
		}

		public static string MakeHashSHA1(byte[] planeBytes, int startIndex = -1, int endIndex = -1)
		{
			var sha1 = new SHA1CryptoServiceProvider();
			byte[] hash = null;
			string result = string.Empty;
			// The default arguments -1 and -1 are equal, so the whole array is hashed. Otherwise
			// the bytes from startIndex up to, but not including, endIndex are hashed. For
			// example, 4 and 10 hash 6 bytes. Passing only one of the two gives a negative offset
			// or count, which ComputeHash rejects.
			if(startIndex != endIndex)
				hash = sha1.ComputeHash(planeBytes, startIndex, endIndex - startIndex);
			else
				hash = sha1.ComputeHash(planeBytes);
			
			foreach( byte b in hash )
				result += string.Format( "{0,0:x2}", b );
			return result;
		}

		public void RequestToServer(string fileName, int index=-1, string hashCode=null)
		{
			this.AddRequest(fileName, index, hashCode);
		}

		/// <summary>
		/// True from the time a request is queued until its finish or error path removes it, and as
		/// long as other requests remain queued.
		/// </summary>
		public bool IsConnecting()
		{
			return (f_requestInfos.Count > 0);
		}

		public void RetryToServer()
		{
			this.SetPhase(PHASE_IDLE, forced:false);
		}

		public int GetDownloadProgress()
		{
			return f_progress;
		}

		/// <summary>
		/// Replaces all three callbacks and marks them as newly set. PlayConnectEvent uses those
		/// marks to keep callbacks registered from inside a handler.
		/// </summary>
		public void SetEvent(ConnectStartedCallback onConnectStarted, ConnectFinishedCallback onConnectFinished, ConnectErroredCallback onConnectErrored)
		{
			f_onConnectStarted  = onConnectStarted;
			f_onConnectFinished = onConnectFinished;
			f_onConnectErrored  = onConnectErrored;
			f_errorEventSetting = true;
			f_finishEventSetting = true;
		}

		public long GetDownloadTime()
		{
			return f_downloadingStopWatch.GetTime();
		}

		public long GetSaveTime()
		{
			return f_savingStopWatch.GetTime();
		}

		public int GetDownloadFileSize()
		{
			return f_downloadFileSize;
		}

		public List<FileInfo> GetFileInfos()
		{
			return f_fileInfos;
		}

		public ErrorCode GetErrorCode()
		{
			return f_errorCode;
		}

		/// <summary>
		/// Keeps 255 millisecond totals and sums them in GetTime. f_index is never changed here, so
		/// Stop always writes slot 0, and GetTime reports the last started span, including the time
		/// still running while started.
		/// </summary>
		public class StopWatch
		{
			long f_startTime;
			long f_endTime;
			int  f_index;
			bool f_stoped = true;
			long[] f_totalTimes = new long[255];
			
			/// <summary>
			/// Start(false) clears all stored totals. Start(true) keeps them.
			/// </summary>
			public void Start(bool restart=false)
			{
				f_startTime = Date.GetTime();
				f_endTime = 0;
				f_stoped = false;
				if(!restart)
				{
					for(int i=0; i<255; i++)
						f_totalTimes[i] = 0;
				}
			}
			
			public void Stop()
			{
				f_endTime = Date.GetTime();
				f_stoped = true;
				f_totalTimes[f_index] = (long)(Date.GetDiffDateTime(f_endTime, f_startTime).TotalMilliseconds);
			}
			
			public long GetTime()
			{
				long result = 0;
				foreach(long value in f_totalTimes)
					result += value;
				
				if(!f_stoped)
				{
					result += (long)Date.GetDiffDateTime(Date.GetTime(), f_startTime).TotalMilliseconds;
				}
				return result;
			}
		}
	}
}
