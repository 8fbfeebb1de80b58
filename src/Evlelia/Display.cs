/*
 * Holds one screen-fitting state for the game as a singleton component, created on its own
 * GameObject when the class is first used. Adjust takes a base design size, the screen size and
 * the limits and mode from systemConfig, and from them sets the main camera's rect and
 * orthographic size. It also stores the screen's width and height in design units and the scale
 * between them. The Offset getters compare those sizes with the base size, while the Range getters
 * read a viewport size that CalcViewportSize or SetViewportSize must fill first, otherwise they
 * return 0.
 */
using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// ディスプレイ.
	/// </summary>
	public class Display : Evlelia.Object
	{
		/// <summary>
		/// アジャストモード.
		/// </summary>
#region structs
		public enum AdjustMode
		{
			FixedWidth = 0,
			FixedHeight,
		}
#endregion

		/// <summary>
		/// After Adjust, f_width and f_height hold the full screen size in design units, and the
		/// origin fields hold the base size passed in.
		/// </summary>
		private float	f_width;
		private float	f_height;
		private float	f_originWidth;
		private float	f_originHeight;
		private float	f_screenScale			= 1.0f;
		private float	f_positionScale		= 1.0f;

		private Vector2 f_viewportSize		= new Vector2();


		//コンストラクタ.
		private Display()
		{
		}

		//シングルトン用インスタンス.
		private static Display f_instance = new GameObject("Display").AddComponent(typeof(Display)) as Display;

		/// <summary>
		/// インスタンスの取得.
		/// </summary>
		public static Display GetInstance()
		{
			return f_instance;
		}

		/// <summary>
		/// 画面サイズの拡縮を行う.
		/// </summary>
		/// <param name="mainCamera">MAIN camera.</param>
		/// <param name="baseWidth">Base width.</param>
		/// <param name="baseHeight">Base height.</param>
		public void Adjust(Camera mainCamera , float baseWidth , float baseHeight)
		{
			UnityEngine.Camera camera = mainCamera.GetCameraOfUnityEngine();

			float screenWidth	= (float)Screen.width;
			float screenHeight	= (float)Screen.height;

			Vector2 result = new Vector2(baseWidth , baseHeight);

			float newWidth	= result.x;
			float newHeight	= result.y;

			f_originWidth	= newWidth;
			f_originHeight	= newHeight;

			//比率を計算するのだ.
			bool isWidthSmall	= baseWidth < baseHeight;
			// Long side over short side, matched to the base's orientation and clamped to the
			// config range. For example, a portrait 640×960 base on a 1080×1920 screen gives
			// 1920/1080 ≈ 1.778.
			float aspectBase	= isWidthSmall ? screenHeight / screenWidth : screenWidth / screenHeight;
			if (aspectBase < systemConfig.displayRatioFixedMin) {
				aspectBase = systemConfig.displayRatioFixedMin;
			}
			if (aspectBase > systemConfig.displayRatioFixedMax) {
				aspectBase = systemConfig.displayRatioFixedMax;
			}
		
			switch (systemConfig.displayAdjustMode) {
			case AdjustMode.FixedWidth:
				{
					//横、指定の場合.
					newHeight = isWidthSmall ? (newWidth * aspectBase) : (newWidth / aspectBase);
				} break;

			case AdjustMode.FixedHeight:
				{
					//縦、指定の場合.
					newWidth = isWidthSmall ? (newHeight / aspectBase) : (newHeight * aspectBase);
				} break;
			}

			Rect viewport = new Rect(0f ,0f , newWidth , newHeight);

			camera.rect = viewport;

			//縦横比固定にする場合は縦の大きさを調整する.
			float orthographicSize						= (newHeight / 2.0f);
			// This only triggers when clamping leaves the screen relatively taller than the
			// computed area. For example, with a clamp of 1.5, FixedWidth, a 640×960 base and a
			// 1080×2160 screen, 2160/960 = 2.25 is greater than 1080/640 = 1.6875. The size then
			// becomes 2 × 320 = 640 so the full width still fits.
			if (screenHeight / newHeight > screenWidth / newWidth) {
				orthographicSize						= (screenHeight / screenWidth) * (newWidth / 2.0f);
			}

			camera.orthographicSize						= orthographicSize;

			f_width										= newWidth;
			f_height									= newHeight;

			// The axis that set the size decides the scale. In the example, 640 ≠ 480, so the
			// scale is 640/1080 ≈ 0.593 design units per pixel.
			if (orthographicSize != newHeight / 2.0f) {
				f_screenScale							= newWidth / screenWidth;
			} else {
				f_screenScale							= newHeight / screenHeight;
			}

			// Fixed at 1, so the divisions below leave the sizes unchanged.
			f_positionScale								= 1f;

			// The screen in design units. In the example this gives 640 × 1280.
			f_width										= screenWidth * f_screenScale;
			f_height									= screenHeight * f_screenScale;

			f_width										/= f_positionScale;
			f_height									/= f_positionScale;
		}

		/// <summary>
		/// 画面削り率.
		/// オリジナルサイズに対するスクリーンの割合.
		/// </summary>
		public float GetScreenScale()
		{
			return f_screenScale;
		}

		/// <summary>
		/// 位置指定の縮尺率.
		/// </summary>
		public float GetPositionScale()
		{
			return f_positionScale;
		}

		/// <summary>
		/// 幅の取得.
		/// </summary>
		public float GetWidth()
		{
			return f_width;
		}

		/// <summary>
		/// 高さの取得.
		/// </summary>
		public float GetHeight()
		{
			return f_height;
		}

		/// <summary>
		/// 射影範囲の取得.(最上部).
		/// </summary>
		public float GetRangeTop()
		{
			// The ranges are centred on the origin and are zero until a viewport size has been
			// set.
			return f_viewportSize.y / 2.0f;
		}

		/// <summary>
		/// 射影範囲の取得.(最下部).
		/// </summary>
		public float GetRangeBottom()
		{
			return -(f_viewportSize.y / 2.0f);
		}

		/// <summary>
		/// 射影範囲の取得.(最左部).
		/// </summary>
		public float GetRangeLeft()
		{
			return -(f_viewportSize.x / 2.0f);
		}

		/// <summary>
		/// 射影範囲の取得.(最右部).
		/// </summary>
		public float GetRangeRight()
		{
			return f_viewportSize.x / 2.0f;
		}

		/// <summary>
		/// 画面位置オフセットの取得.(上)
		/// </summary>
		public float GetOffsetRangeTop()
		{
			// Half of the extra height beyond the base. In the example this is (1280 − 960) / 2 =
			// 160.
			return (f_height - f_originHeight) / 2.0f;
		}

		/// <summary>
		/// 画面位置オフセットの取得.(下)
		/// </summary>
		public float GetOffsetRangeBottom()
		{
			return -((f_height - f_originHeight) / 2.0f);
		}

		/// <summary>
		/// 画面位置オフセットの取得.(左)
		/// </summary>
		public float GetOffsetRangeLeft()
		{
			// Half of the extra width beyond the base, negated for the left edge.
			return -((f_width - f_originWidth) / 2.0f);
		}

		/// <summary>
		/// 画面位置オフセットの取得.(右)
		/// </summary>
		public float GetOffsetRangeRight()
		{
			return (f_width - f_originWidth) / 2.0f;
		}

		/// <summary>
		/// サイズ計算.
		/// </summary>
		public void CalcViewportSize(Camera camera)
		{
			// Takes the world point at the viewport's top-right corner and doubles it. This gives
			// the full size only when the camera is centred on the world origin.
			Vector2 sizeImportVector	= camera.GetCameraOfUnityEngine().ViewportToWorldPoint(Vector2.one);

			f_viewportSize.x			= sizeImportVector.x * 2.0f;
			f_viewportSize.y			= sizeImportVector.y * 2.0f;
		}

		/// <summary>
		/// ビューポートの大きさを設定.
		/// </summary>
		public void SetViewportSize(float width , float height)
		{
			f_viewportSize.Set(width , height);
		}

		/// <summary>
		/// ビューポートのサイズを取得.
		/// </summary>
		public Vector2 GetViewportSize()
		{
			return f_viewportSize;
		}
	}
}
