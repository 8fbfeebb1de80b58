/*
 * Wraps an AudioClip loaded from Resources; Load returns false when the asset is missing or not an
 * AudioClip, and GetAudioClip casts f_object directly.
 */
using UnityEngine;

namespace Evlelia
{
	////////////////////////////////////////////////////////////////////////////////
	//
	// リソース（サウンド）
	//
	public class RsSound : RsObject
	{
		public RsSound()
		{
		}


		////////////////////////////////////////
		//
		// オーディオクリップ
		//
		public AudioClip GetAudioClip()
		{
			return (AudioClip)(f_object);
		}

		public override bool Load(string fileName)
		{
			f_object = Resources.Load(fileName) as AudioClip;
			if (f_object != null)
			{
				return true;
			}

			return false;
		}
	}
}
