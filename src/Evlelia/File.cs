/*
 * Static helpers that read, write and delete files and folders under the parent of
 * Application.persistentDataPath, and that build the asset bundle, cache, SD card and streaming
 * asset paths used elsewhere. Every path is made by joining GetCurrentDirectory(), a directory
 * name and a file name with no separator added, so the directory names end in "/". Write and Read
 * share the static stream fields and close anything left open before they reuse them. Failures are
 * returned as false or null and are never thrown.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;
using Evlelia;

namespace Evlelia
{
public class File
{
	public static readonly string DOCUMENT_DIRECTORY_NAME 			= "Documents/";			// "Documents/"			: ドキュメントディレクトリ
	public static readonly string CACHE_DIRECTORY_NAME 				= "Library/Caches/";	// "Library/Caches/"	: キャッシュディレクトリ
	public static readonly string TEMP_DIRECTORY_NAME 				= "tmp/";				// "tmp/"				: 一時ディレクトリ
	public static readonly string ASSET_BUNDLE_TEST_DIRECTORY_NAME	= "ResTest/";			// "ResTest/"			: テストアセットバンドルディレクトリ
	public static readonly string ASSET_BUNDLE_INSTALL_DIRECTORY_NAME	= "data/assets/";	// "data/assets/"		: アセットバンドル　展開ディレクトリ
	public static readonly string ASSET_BUNDLE_PACKING_DIRECTORY_NAME	= "data/pack/";		// "data/pack/"		: アセットバンドル　パッキングディレクトリ
	/// <summary>
	/// A relative path that goes up two levels before reaching data/assets, unlike the other names
	/// here, which have a trailing slash.
	/// </summary>
	public static readonly string ASSET_BUNDLE_RELATIVE_DIRECTORY_NAME	= "../../data/assets";

	public static readonly string ASSET_BUNDLE_INPUT_ROOT_DIRECTORY_NAME		= "/AssetBundle";			// "/AssetBundle"		: アセットバンドル　入力ルートディレクトリ
	public static readonly string ASSET_BUNDLE_INPUT_RESOURCE_DIRECTORY_NAME	= "/AssetBundle/Resource";	// "/AssetBundle/Resource"	: アセットバンドル　Resource入力ディレクトリ
	public static readonly string ASSET_BUNDLE_INPUT_RESOURCES_DIRECTORY_NAME	= "/AssetBundle/Resources";	// "/AssetBundle/Resources"	: アセットバンドル　Resources入力ディレクトリ
	/// <summary>
	/// A bare folder name with no slash, meant to be joined with a separator by the caller.
	/// </summary>
	public static readonly string ASSET_BUNDLE_INPUT_DEPENDENCY_DIRECTORY_NAME	= "DependencyPrefabs";			// "DependencyPrefabs"	: 依存プレハブ格納ディレクトリ名

	/// <summary>
	/// Shared by Write and Read; each call closes whatever an earlier failed call left open before
	/// it opens new ones.
	/// </summary>
	private static FileStream		f_fileStream = null;
	private static BinaryReader		f_binaryReader = null;
	private static BinaryWriter		f_binaryWriter = null;

	/// <summary>
	/// 書き出し
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <param name="buffer">バイナリバッファ</param>
	public static bool Write(string fileName, string directoryName, byte[] buffer)
	{
		try
		{
			// ============================================
			// 書き込み先ディレクトリ名の作成
			// ============================================
			string curPath = GetCurrentDirectory() + directoryName;

			// The whole missing directory chain is created first, so writing into a new nested
			// folder works.
			if (!System.IO.Directory.Exists(curPath))
			{
				System.IO.Directory.CreateDirectory(curPath);
			}

			// ============================================
			// パッキング用のファイルをあらかじめ開く
			// ============================================
			if (f_fileStream != null)
			{
				f_fileStream.Close();
				f_fileStream = null;
			}

			if (f_binaryWriter != null)
			{
				f_binaryWriter.Close();
				f_binaryWriter = null;
			}

			// ============================================
			// ファイル書き込み
			// ============================================
			curPath += fileName;

			// 書き込みファイルストリーム
			f_fileStream = new FileStream(curPath, FileMode.Create);

			// ファイルパッキング用のバイナリーライター
			f_binaryWriter = new BinaryWriter(f_fileStream);

			// バイナリー書き込み
			f_binaryWriter.Write(buffer);

			// バイナリーライターを閉じる
			f_binaryWriter.Close();
			f_binaryWriter = null;

			// ストリームを閉じる
			f_fileStream.Close();
			f_fileStream = null;

			// Any exception, from creating the folder to writing the bytes, is swallowed and
			// reported only as false.
			return true;
		}
		catch (System.Exception)
		{
		}

		return false;
	}

	/// <summary>
	/// バイナリを返す
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <param name="directoryName">ディレクトリ名</param>
	public static byte[] Read(string fileName, string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName + fileName;

		byte[] data = null;

		try
		{
			// ============================================
			// 読み込む場合
			// ============================================
			// ストリームクリア
			if (f_fileStream != null)
			{
				f_fileStream.Close();
				f_fileStream = null;
			}

			if (f_binaryReader != null)
			{
				f_binaryReader.Close();
				f_binaryReader = null;
			}

			// ファイルが存在するかチェックする
			if (System.IO.File.Exists(curPath))
			{
				// ファイルストリームを開く
				f_fileStream = new FileStream(curPath, FileMode.Open);

				// バイナリを開く
				f_binaryReader = new BinaryReader(f_fileStream);

				// バイナリデータを取得する
				data = f_binaryReader.ReadBytes((int)f_binaryReader.BaseStream.Length);

				// バイナリーリーダーを閉じる
				f_binaryReader.Close();
				f_binaryReader = null;

				// ストリームを閉じる
				f_fileStream.Close();
				f_fileStream = null;

			}
		}
		catch (System.Exception)
		{
			// 開いたままのストリームを閉じる
			if (f_fileStream != null)
			{
				f_fileStream.Close();
				f_fileStream = null;
			}
			// The reader is only dropped, not closed; closing the stream above releases the file
			// handle.
			f_binaryReader = null;
			return null;
		}

		// An empty file is reported as null, so callers cannot tell it apart from a missing or
		// unreadable file.
		if (data != null && data.Length == 0)
		{
			data = null;
		}

		return data;
	}


	/// <summary>
	/// ファイルを削除する
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <returns></returns>
	public static bool Delete(string fileName, string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName + fileName;

		// A file that is already absent counts as deleted and returns true; false means only that
		// the delete itself threw.
		if (System.IO.File.Exists(curPath))
		{
			try
			{
				System.IO.File.Delete(curPath);
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		else
		{
		}

		return true;
	}

	/// <summary>
	/// ファイルの存在確認
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <returns></returns>
	public static bool Exists(string fileName, string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName + fileName;

		if (System.IO.File.Exists(curPath))
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// ディレクトリを削除する
	/// </summary>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <returns></returns>
	public static bool DeleteDirectory(string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName;

		if (Directory.Exists(curPath))
		{
			try
			{
				// Deletes recursively, with all files and subfolders; an absent directory also
				// returns true.
				Directory.Delete(curPath, true);
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}
		else
		{
		}

		return true;
	}

	/// <summary>
	/// ディレクトリの存在確認
	/// </summary>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <returns></returns>
	public static bool ExistsDirectory(string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName;

		if (Directory.Exists(curPath))
		{
			return (true);
		}

		return (false);
	}

	/// <summary>
	/// ディレクトリ内のファイル名取得（ディレクトリ名なし）
	/// </summary>
	/// <param name="directoryName">ディレクトリ名</param>
	/// <returns>ファイル名配列</returns>
	public static string[] GetAllFilesInDirectory(string directoryName)
	{
		string curPath = GetCurrentDirectory() + directoryName;

		// Null means the directory does not exist; an existing empty directory gives an empty
		// array.
		if (Directory.Exists(curPath) == false)
		{
			return null;
		}

		// Searches all subdirectories too, and Directory.GetFiles returns each path with the
		// searched directory in front of it.
		return Directory.GetFiles(curPath, "*", SearchOption.AllDirectories);
	}

	/// <summary>
	/// カレントディレクトリを返す
	/// </summary>
	/// <returns></returns>
	public static string GetCurrentDirectory()
	{
		string path = Application.persistentDataPath;

		// The "/../" is appended without being resolved, so every built path passes through the
		// parent of the persistent data folder.
		path += "/../";

		return path;
	}

	/// <summary>
	/// アセット出力用ディレクトリを返す
	/// </summary>
	/// <returns></returns>
	public static string GetAssetOutputDirectory()
	{
		// Returns the same path as GetAssetPackingDirectory: the cache folder.
		return GetCurrentDirectory() + CACHE_DIRECTORY_NAME;
	}

	/// <summary>
	/// アセットバンドル インストールディレクトリを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetAssetInstallDirectory()
	{
		return GetCurrentDirectory() + CACHE_DIRECTORY_NAME + ASSET_BUNDLE_INSTALL_DIRECTORY_NAME;
	}

	/// <summary>
	/// アセットバンドル インストールディレクトリが存在するか
	/// </summary>
	/// <returns>true : 存在する、false : 存在しない</returns>
	public static bool ExistsAssetInstallDirectory()
	{
		string installPath = GetAssetInstallDirectory();

		if (System.IO.Directory.Exists(installPath))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// アセットバンドル パッキングディレクトリを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetAssetPackingDirectory()
	{
		return GetCurrentDirectory() + CACHE_DIRECTORY_NAME;
	}

	/// <summary>
	/// SDCARDパスを返す
	/// </summary>
	/// <returns></returns>
	public static string GetSDCardDirectory()
	{
		string sdPath = null;
		string path = Application.persistentDataPath;

		// Keeps everything before "/Android/"; for example, "/storage/x/Android/data/y/files"
		// gives "/storage/x". Null is returned when the marker is not in the path.
		int index = path.IndexOf("/Android/");
		if (0 <= index)
		{
			sdPath = path.Substring(0, index);
		}

		return sdPath;
	}

	/// <summary>
	/// StreamingAssetsディレクトリを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetStreamingAssetsDirectory()
	{
		// Builds a jar URL into the archive at Application.dataPath, pointing at its assets
		// folder, rather than a plain file path.
		return "jar:file://" + Application.dataPath + "!/assets/";
	}

	/// <summary>
	/// テストアセットバンドルのインストールディレクトリを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetAssetTestInstallDirectory()
	{
		return GetCurrentDirectory() + ASSET_BUNDLE_TEST_DIRECTORY_NAME;
	}

	/// <summary>
	/// ファイル名に拡張子を付ける
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <returns></returns>
	public static string AddExtensionOfFile(string fileName)
	{
		string extension = System.IO.Path.GetExtension(fileName);

		// Only a name without an extension is looked up; a name that already has one is returned
		// unchanged.
		if (string.IsNullOrEmpty(extension))
		{
			// Searches the project's Assets/AssetBundle/Resource folder relative to the process
			// working directory, not the persistent data path.
			string dataPath = System.IO.Directory.GetCurrentDirectory() + "/";

			string resourcePath = dataPath + "Assets" + ASSET_BUNDLE_INPUT_RESOURCE_DIRECTORY_NAME + "/";
			string resourceFullPath = resourcePath + fileName;

			// Splits the joined path at its last slash; because resourcePath ends with "/", a
			// slash is always found, even for a bare file name.
			int index = resourceFullPath.LastIndexOf("/");
			string dir = resourceFullPath.Substring(0, index);
			string fname = resourceFullPath.Substring(index + 1);

			if (System.IO.Directory.Exists(dir))
			{
				string[] paths = Directory.GetFiles(dir, fname + ".*");
				foreach (string path in paths)
				{
					// Returns the first match found, relative to the resource folder; for example,
					// "chara/body" with "chara/body.prefab" on disk gives "chara/body.prefab". If
					// no file matches, the input is returned as it is.
					return path.Replace(resourcePath, string.Empty);
				}
			}
		}

		return fileName;
	}

	/// <summary>
	/// ファイル名にアセットバンドルファイルの拡張子を付ける
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <returns></returns>
	public static string AddExtensionOfAssetBundle(string fileName)
	{
		// Appends the bundle extension whenever the last extension differs, so a name such as
		// "x.prefab" keeps ".prefab" and gets the bundle extension after it.
		if (System.IO.Path.GetExtension(fileName) != AssetBundleDownloader.ASSET_BUNDLE_EXTENSION)
		{
			fileName += AssetBundleDownloader.ASSET_BUNDLE_EXTENSION;
		}

		return fileName;
	}

	/// <summary>
	/// ファイル名にエンコードファイルの拡張子を付ける
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <returns></returns>
	public static string AddExtensionOfAssetEncode(string fileName)
	{
		// Same rule as AddExtensionOfAssetBundle, using the encoded-file extension.
		if (System.IO.Path.GetExtension(fileName) != AssetBundleDownloader.ASSET_ENCODE_FILE_EXTENSION)
		{
			fileName += AssetBundleDownloader.ASSET_ENCODE_FILE_EXTENSION;
		}

		return fileName;
	}
}
}
