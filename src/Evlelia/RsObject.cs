/*
 * Base for one loaded resource: it tracks its file name and hash, the tasks that own it, load and
 * error flags, and the Unity object or asset bundle it holds. Subclasses override Load for a
 * synchronous Resources load and add typed accessors over f_object. LoadAsync is the shared
 * coroutine path that looks for an encoded file, then an asset bundle, and otherwise falls back to
 * Resources. Unload releases the bundle and drops the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソースオブジェクト
	//
	[System.Serializable]
	public class RsObject
	{
		/// <summary>
		/// Owning tasks; AddOwner does not check, so the same task can appear more than once.
		/// </summary>
		private List<Task>	f_owners = new List<Task>();

		[SerializeField]
		private string	f_fileName = null;

		/// <summary>
		/// HashCode.Make of the file name, cached by SetFileName; 0 until SetFileName runs.
		/// </summary>
		private uint	f_hashCode = 0;

		protected bool	f_error = false;

		protected bool	f_loading = false;

		protected UnityEngine.Object f_object = null;

		// ＡＳＳＥＴＢＵＮＤＬＥ
		protected AssetBundleCreateRequest	f_assetBundleCreateRequest = null;
		/// <summary>
		/// Kept after a plain bundle load, or an encoded load whose name holds the dependency
		/// directory, so Unload can release the bundle and its objects together.
		/// </summary>
		protected AssetBundle				f_assetBundle = null;

		// 手動アンロード要求
		protected bool f_unloadRequest = false;

		public RsObject()
		{}

		public void SetFileName(string fileName)
		{
			f_fileName = fileName;
			f_hashCode = HashCode.Make(fileName);
		}

		public string GetFileName()
		{
			return f_fileName;
		}

		public uint GetHashCode()
		{
			return f_hashCode;
		}

		public void EnableUnloadRequest()
		{
			f_unloadRequest = true;
		}

		public void DisableUnloadRequest()
		{
			f_unloadRequest = false;
		}

		public bool IsUnloadRequest()
		{
			return f_unloadRequest;
		}

		public void AddOwner(Task owner)
		{
			f_owners.Add(owner);
		}

		public void RemoveOwner(Task owner)
		{
			// List.Remove drops a single occurrence, so a task added twice is still listed once;
			// any entries comparing equal to null are purged as well.
			f_owners.Remove(owner);

			// ＴＡＳＫ破棄に対応
			f_owners.RemoveAll(e => e == null);
		}

		public bool ExistsOwner(Task owner)
		{
			return f_owners.Contains(owner);
		}

		public int GetNumOwners()
		{
			return f_owners.Count;
		}

		public virtual bool Load(string fileName)
		{
			return false;
		}

		public virtual IEnumerator LoadAsync(string fileName)
		{
			bool	hasProLicense = Application.HasProLicense();

			bool	priorityAssetBundle = false;
			bool	existsEncodeFile = false;
			string	errorText = null;
			string	assetName = fileName;
			string	assetDirectory = string.Empty;
			byte[]	bytes = null;

			// 拡張子を付加
			string assetNameOfAssetBundle = File.AddExtensionOfAssetBundle(fileName);
			string assetNameOfFile        = File.AddExtensionOfFile(fileName);
			string assetNameOfAssetEncode = File.AddExtensionOfAssetEncode(fileName);

			// f_loading is set before the first yield so IsLoading reports the load as running
			// from the start; f_error is set again at the end.
			f_assetBundle = null;
			f_error = false;
			f_loading = true;

			// Ｐｒｏの場合、アセットバンドルを優先
			if (hasProLicense == true)
			{
				priorityAssetBundle = true;
			}

			// まずは、バンドルアセットで試行
			if (f_object == null)
			{
				if (f_assetBundle == null)
				{
					// Without a Pro license this block loads from Resources first, synchronously;
					// with one, priorityAssetBundle skips it so the files are tried first.
					if (priorityAssetBundle == false)
					{
						if (f_object == null)
						{
							if (hasProLicense == true)
							{
								ResourceRequest resReq = Resources.LoadAsync(fileName);

								while (resReq.isDone == false)
								{
									yield return null;
								}

								if (resReq.asset != null)
								{
									f_object = resReq.asset;
								}
							}
							else
							{
								f_object = Resources.Load(fileName);
							}
						}
					}
				}
			}

			// Lookup order: encoded file in the install directory (Pro only), encoded file in
			// streaming assets, bundle in the install directory, bundle in streaming assets; each
			// step runs only when the earlier ones found nothing.
			if (f_object == null)
			{
				if ( f_object == null)
				{
					// 暗号化ファイル - インストールディレクトリ
					if ( hasProLicense == true )
					{
						assetDirectory = File.GetAssetInstallDirectory() + assetNameOfAssetEncode;
						if (System.IO.File.Exists(assetDirectory))
						{
							using (var wWWFile = new WWW("file://" + assetDirectory))
							{
								while (wWWFile.isDone == false)
								{
									yield return wWWFile;
								}

								existsEncodeFile = true;
								bytes = wWWFile.bytes;
								wWWFile.Dispose();
							}
						}
					}
				}

				if (bytes == null)
				{
					// 暗号化ファイル - ストリーミングアセットディレクトリ
					assetDirectory = File.GetStreamingAssetsDirectory() + assetNameOfAssetEncode;
					assetDirectory = null;
					if (System.IO.File.Exists(assetDirectory))
					{
						using (var wWWFile = new WWW(assetDirectory))
						{
							while (wWWFile.isDone == false)
							{
								yield return wWWFile;
							}

							existsEncodeFile = true;
							bytes = wWWFile.bytes;
							wWWFile.Dispose();
						}
					}
				}

				if (bytes == null && f_assetBundle == null)
				{
					// バンドル - インストールディレクトリ
					assetDirectory = File.GetAssetInstallDirectory() + assetNameOfAssetBundle;
					if (System.IO.File.Exists(assetDirectory))
					{
						using (var wWWFile = new WWW("file://" + assetDirectory))
						{
							while (wWWFile.isDone == false)
							{
								yield return wWWFile;
							}

							existsEncodeFile = false;
							f_assetBundle = wWWFile.assetBundle;
							wWWFile.Dispose();
						}
					}
				}

				if (bytes == null && f_assetBundle == null)
				{
					// バンドル - ストリーミングアセットディレクトリ
					assetDirectory = File.GetStreamingAssetsDirectory() + assetNameOfAssetBundle;
					if (System.IO.File.Exists(assetDirectory))
					{
						using (var wWWFile = new WWW(assetDirectory))
						{
							while (wWWFile.isDone == false)
							{
								yield return wWWFile;
							}

							existsEncodeFile = false;
							f_assetBundle = wWWFile.assetBundle;
							wWWFile.Dispose();
						}
					}
				}

				if (bytes != null || f_assetBundle != null)
				{
					// Encoded bytes are rewritten in place by Decode, a bundle is built from
					// memory and its main asset taken. Unload(false) then drops the bundle but
					// keeps that asset, except for names containing
					// ASSET_BUNDLE_INPUT_DEPENDENCY_DIRECTORY_NAME, whose bundle stays loaded in
					// f_assetBundle.
					if (existsEncodeFile == true)
					{
						// 暗号化
						AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(Decode(bytes));
						while (request.isDone == false)
						{
							yield return null;
						}
						f_assetBundle = request.assetBundle;
						if (f_assetBundle != null)
						{
							f_object = f_assetBundle.mainAsset;
							if (f_fileName.IndexOf(File.ASSET_BUNDLE_INPUT_DEPENDENCY_DIRECTORY_NAME) < 0)
							{
								f_assetBundle.Unload(false);
							}
						}

						if (Caching.enabled == true)
						{
							Caching.CleanCache();
						}

						bytes = null;
						request = null;
					}
					else
					{
						// バンドル拡張子なし
						f_object = f_assetBundle.mainAsset;
					}
				}
				else
				{
					// No encoded file or bundle was found, so the load falls back to Resources.
					if ( f_object == null )
					{
						if (hasProLicense == true)
						{
							ResourceRequest resReq = Resources.LoadAsync(fileName);

							if (resReq.asset == null)
							{
								while (resReq.isDone == false)
								{
									yield return 0;
								}
							}

							if (resReq.asset != null)
							{
								f_object = resReq.asset;
							}
						}
						else
						{
							f_object = Resources.Load(fileName);
						}
					}
				}
			}

			// If every source came up empty the load is marked as failed; f_loading drops in
			// either case.
			if (f_object == null)
			{
				f_error = true;
			}

			f_loading = false;

			yield return null;
		}

		/// <summary>
		/// リソースを解放する
		/// </summary>
		public virtual void Unload()
		{
			// Unload(true) also destroys objects loaded from the bundle, unlike the Unload(false)
			// in LoadAsync.
			if (f_assetBundle != null)
			{
				f_assetBundle.Unload(true);
				f_assetBundle = null;
			}

			if (f_assetBundleCreateRequest != null)
			{
				if (f_assetBundleCreateRequest.assetBundle != null)
				{
					f_assetBundleCreateRequest.assetBundle.Unload(true);
				}
				f_assetBundleCreateRequest = null;
			}
			
			if (f_object != null)
			{
				// 素材データではないためすぐに開放する
				f_object = null;
			}
		}

		/// <summary>
		/// リソースをロード中か
		/// </summary>
		public virtual bool IsLoading()
		{
			return f_loading;
		}

		/// <summary>
		/// エラーが通知されたか
		/// </summary>
		public virtual bool IsError()
		{
			return f_error;
		}

		//----------------------------------------------------------------------
		// データ復号化
		//----------------------------------------------------------------------
		public byte[] Decode(byte[] bytes)
		{
			// Only the first ASSET_ENCODE_SIZE_MAX bytes, or all of them when the array is
			// shorter, are changed: each is XORed with 0xaa and then rotated left by five bits
			// within the byte. The array passed in is modified and returned itself, not copied.
			int byteLength  = bytes.Length;
			int decodeCount = ((byteLength < AssetBundleDownloader.ASSET_ENCODE_SIZE_MAX) ? byteLength : AssetBundleDownloader.ASSET_ENCODE_SIZE_MAX);

			// 暗号化の逆を行う
			for (int index=0; index<decodeCount; ++index)
			{
				int temp = bytes[index] & 0xff;
				temp ^= 0xaa;
				int high = temp << 5;
				int low  = temp >> 3;
				bytes[index] = (byte)((high & 0xff) | (low & 0xff));
			}

			return bytes;
		}
	}
}
