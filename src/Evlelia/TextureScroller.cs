/*
 * Scrolls textures every frame for each entry in f_scrollInfos. It writes either the texture
 * offset of a Renderer material or the uvRect of a UITexture, whichever OnStart found, and the
 * Renderer wins if both exist. OnStart also looks for the nearest ancestor carrying a
 * GraphicObject and takes its owner, and scrolling then pauses while that ancestor reports paused.
 * With a Renderer, each entry's totalSpeed accumulates and the offset is absolute; with a
 * UITexture, only this frame's step is added to the current rect.
 */
using UnityEngine;
using System.Collections.Generic;

// ---------------------------------------------------
// テクスチャスクロール
// ---------------------------------------------------
namespace Evlelia
{
	[System.Serializable]
	public class TextureScroller : GraphicObject
	{
		//--------------------------------------------------------
		// 定数

		// スクロール方向
		public enum DIRECTION
		{
			UNSET	= 0,
			UP		= 1,
			DOWN	= 2,
			LEFT	= 3,
			RIGHT	= 4,
			ANGLE	= 5
		}

		// スクロール情報
		[System.Serializable]
		public class ScrollInfo
		{
			[SerializeField]
			public int targetMaterialNo;
			public DIRECTION direction;
			public float angle;
			public float speed;
			public float totalSpeed;
			public string propertyName = "_MainTex";
		}

		//-----------------------------------------------------------------
		// パブリック（inspector表示のみ）

		public List<ScrollInfo> f_scrollInfos = new List<ScrollInfo>();

		//---------------------------------------------------
		// プライベート

		UITexture f_uiTexture = null;
		GraphicObject f_graphicObject = null;
		Vector2 f_offset = new Vector2(0.0f, 0.0f);
		Renderer f_renderer = null;

		//---------------------------------------------------
		// イベント

		/// <summary>
		/// クリエイト
		/// </summary>
		public override void OnAwake()
		{
			string name = GetName();	// 変更前の名前を記憶
			base.OnAwake();
			SetName(name);				// 記憶した名前で上書きを行う(親オブジェクト設定時にオブジェクト名が変更されてしまう為の対応)
		}

		/// <summary>
		/// スタート
		/// </summary>
		public override void OnStart()
		{
			GameObject parentGameObject = FindParentObject(typeof(GraphicObject), gameObject);
			if(parentGameObject != null) {
				f_graphicObject = parentGameObject.GetComponent(typeof(GraphicObject)) as GraphicObject;
				if(f_graphicObject != null) {
					SetOwner(f_graphicObject.GetOwner());
				}
			}

			//親のオブジェクトとセットにしているとき、OnStart のタイミングによって親の情報が貰えるかわからないので、グローバルで持たせておく。
			// テクスチャ設定
			f_uiTexture = gameObject.GetComponent(typeof(UITexture)) as UITexture;
			f_renderer = GetComponent(typeof(Renderer)) as Renderer;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void OnUpdate()
		{
			// With no GraphicObject ancestor, scrolling never pauses.
			if(f_graphicObject==null || !f_graphicObject.IsPaused()) {

				float totalSpeed = 0.0f;
				string propertyName = string.Empty;
				foreach (ScrollInfo scrollInfo in f_scrollInfos)
				{
					if(f_renderer != null) {
						scrollInfo.totalSpeed += (Time.deltaTime * scrollInfo.speed);
					}
					else if(f_uiTexture != null) {
						// Here totalSpeed holds only this frame's step, since the uvRect itself
						// keeps the running position: speed 0.5 at 0.02 s per frame adds 0.01 per
						// frame.
						scrollInfo.totalSpeed  = (Time.deltaTime * scrollInfo.speed);
					}
					totalSpeed = scrollInfo.totalSpeed;

					switch (scrollInfo.direction)
					{
						case DIRECTION.UNSET :
							f_offset.Set(0.0f, 0.0f);
							break;

						case DIRECTION.UP:
							// C# float % keeps the sign of the dividend, so a total of 2.3 gives
							// 0.3 for UP and -0.3 for DOWN.
							f_offset.Set(0.0f, (totalSpeed) % 1);
							break;

						case DIRECTION.DOWN:
							f_offset.Set(0.0f, (-totalSpeed) % 1);
							break;

						case DIRECTION.LEFT:
							f_offset.Set((-totalSpeed) % 1, 0.0f);
							break;

						case DIRECTION.RIGHT:
							f_offset.Set((totalSpeed) % 1, 0.0f);
							break;

						case DIRECTION.ANGLE:
							// * and % bind equally and left to right, so each axis is (trig value
							// × totalSpeed) % 1.
							f_offset.Set(Mathf.Cos(scrollInfo.angle) * totalSpeed%1 , Mathf.Sin(scrollInfo.angle) * totalSpeed%1 );	// Evlelia.Mathf の Cos/Sin は度で受ける
							break;
					}

					if (f_renderer != null) {

						propertyName = scrollInfo.propertyName;
						// An out-of-range material index is skipped without a message, and an
						// empty property name falls back to _MainTex.
						if (scrollInfo.targetMaterialNo < f_renderer.materials.Length) {
							if (string.IsNullOrEmpty (propertyName)) {
								propertyName = "_MainTex";
							}
							f_renderer.materials [scrollInfo.targetMaterialNo].SetTextureOffset (propertyName, f_offset);
						}
					} else if (f_uiTexture != null) {
						Rect rect = f_uiTexture.uvRect;
						rect.x += f_offset.x;
						rect.y += f_offset.y;

						// Wraps each coordinate back into 0..width or 0..height: with width 1, an
						// x of 1.05 becomes 0.05 and an x of -0.1 becomes 0.9.
						while (rect.x > rect.width) {
							rect.x = rect.x - rect.width;
						}
						while (rect.x < 0) {
							rect.x = rect.x + rect.width;
						}
						while (rect.y > rect.height) {
							rect.y = rect.y - rect.height;
						}
						while (rect.y < 0) {
							rect.y = rect.y + rect.height;
						}

						f_uiTexture.uvRect = rect;
					}
				}
			}
		}
	}
}
