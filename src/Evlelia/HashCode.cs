/*
 * Hashes text to a 32-bit value char by char; null and empty both return the starting value.
 */
namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// ハッシュコード（ファイル名から求める 32bit の値：FNV-1a）
	//
	public static class HashCode
	{
		public static uint Make(string text)
		{
			uint hash = 2166136261;
			foreach (char c in text ?? string.Empty)
			{
				hash = (hash ^ c) * 16777619;
			}
			return hash;
		}
	}
}
