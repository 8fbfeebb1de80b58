/*
 * Holds an inspector-assigned sprite array and returns the first non-null sprite whose name
 * matches exactly, or null if none does.
 */
using UnityEngine;

namespace Evlelia
{
	public class SpriteList : MonoBehaviour
	{
		//==================================================
		// ## メンバ定数 ## 
		//==================================================
		// スプライトデフォルト初期数
		private static readonly int INIT_SPRITE_NUM = 10;


		//==================================================
		// ## メンバ変数 ## 
		//==================================================
		// スプライト
		[UnityEngine.SerializeField]
		public UnityEngine.Sprite[]	sprites = new UnityEngine.Sprite[INIT_SPRITE_NUM];


		//==================================================
		// ## 公開関数 ## 
		//==================================================
		// 指定したスプライトを取得する
		public UnityEngine.Sprite GetSprite(string spriteName){
			// Null slots are passed over, so unfilled entries of the default ten don't affect the
			// search.
			for(int i=0; i<sprites.Length; i++){
				if( sprites[i] != null && sprites[i].name == spriteName ){
					return sprites[i];
				}
			}
			return null;
		}
	}
}
