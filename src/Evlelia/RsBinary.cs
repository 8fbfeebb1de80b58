/*
 * Exposes a TextAsset's content as a byte array. Load reads the bytes from Resources without
 * keeping f_object, while GetBuffer extracts them on first use from an f_object set by another
 * path; Unload clears the buffer.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（バイナリ）
	//
	public class RsBinary : RsObject
	{
		private byte[]	f_buffer = null;

		public RsBinary()
		{
		}


		////////////////////////////////////////
		//
		// バイナリバッファ
		//
		public byte[] GetBuffer()
		{
			if (f_buffer == null)
			{
				// A direct cast, so an f_object of another type throws here instead of giving
				// null.
				TextAsset textAsset = (TextAsset)(f_object);
				if ( textAsset != null )
				{
					f_buffer = textAsset.bytes;
				}
			}

			return f_buffer;
		}

		public override bool Load(string fileName)
		{
			TextAsset textAsset = (Resources.Load(fileName, typeof(TextAsset))) as TextAsset;
			if (textAsset != null)
			{
				f_buffer = textAsset.bytes;
			}
			else
			{
				f_buffer = null;
			}
			
			return (f_buffer == null) ? false : true;
		}

		public override void Unload()
		{
			base.Unload();

			f_buffer = null;
		}
	}
}
