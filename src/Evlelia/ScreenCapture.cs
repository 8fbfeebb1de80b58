/*
 * Captures one camera's rendered image into a Texture2D and can write it out as a PNG. Capture
 * finds or adds this component on the camera's GameObject, sets the camera and target frame count,
 * resets the counter and enables the component. Start sizes the texture to the camera's pixel
 * dimensions. Each OnRenderImage then copies the frame into the texture until the counter reaches
 * the target, at which point the component disables itself. Callers poll IsCaptured, then use
 * GetTexture or Save, and GetFilePath rebuilds the path of the last successful Save.
 */
using UnityEngine;
using System.IO;



namespace Evlelia
{
	public class ScreenCapture : MonoBehaviour
	{
		//==================================================
		// ## メンバ定数 ## 
		//==================================================
		// キャプチャ保存ディレクトリのパス
		private static readonly string CAPTURE_DIRECTORY_PATH = "Documents/";


		//==================================================
		// ## メンバ変数 ## 
		//==================================================
		private UnityEngine.Camera	f_targetCamera;
		private Texture2D			f_screenTexture;
		private int f_targetCaptureFrame;
		private int f_captureCount;
		private string f_fileImageName = string.Empty;


		//==================================================
		// ## 公開関数 ## 
		//==================================================
		// 指定カメラのスクリーンショットを撮る
		public static ScreenCapture Capture(Camera targetCamera, int targetCaptureFrame = 1)
		{
			UnityEngine.Camera targetUnityEngineCamera = targetCamera.GetCameraOfUnityEngine();
			GameObject targetCameraObject = targetUnityEngineCamera.gameObject;
			ScreenCapture capture = targetCameraObject.GetComponent<ScreenCapture>();
			if(capture == null){
				capture = targetCameraObject.AddComponent<ScreenCapture>();
			}
			capture.SetTargetCamera(targetUnityEngineCamera);
			capture.SetTargetCaptureFrame(targetCaptureFrame);
			// 前回のキャプチャで止まっていれば、撮り直す
			capture.f_captureCount = 0;
			// Enabling the component again restarts OnRenderImage calls, since it switches itself
			// off once a capture completes.
			capture.enabled = true;

			return capture;
		}


		//==================================================
		// ## 内部関数 ## 
		//==================================================
		void Start()
		{
			
			// スクリーンショット用のテクスチャを作成
			f_screenTexture = new Texture2D(Mathf.RoundToInt(f_targetCamera.pixelWidth), Mathf.RoundToInt(f_targetCamera.pixelHeight));
			// Start runs only once per component, so a reused component keeps the texture size
			// from its first run.
			f_captureCount = 0;
		}

		void OnDestroy()
		{
			
			// スクリーンショット用のテクスチャを破棄
			if( f_screenTexture ){
				Destroy(f_screenTexture);
			}
		}
		
		void OnRenderImage(RenderTexture source, RenderTexture destination){
			
			// 受け取ったイメージをそのまま描画する
			Graphics.Blit(source, destination);
			
			// レンダーテクスチャ読み込み
			if (f_screenTexture != null) {
				f_screenTexture.ReadPixels(new Rect(0, 0, f_screenTexture.width, f_screenTexture.height), 0, 0);
				f_screenTexture.Apply();
			}
			
			// キャプチャカウント
			if (++f_captureCount >= f_targetCaptureFrame) {
				// With the default target of 1, the first rendered frame completes the capture.
				enabled = false;
			}

			// デバッグ用テストキャプチャ
			if (f_targetCaptureFrame > 1 && f_screenTexture != null) {
				// When the target is above 1, every captured frame is also saved, named by the
				// MMdd_HHmm timestamp and the frame count. A target of 3 writes files ending _1,
				// _2 and _3.
				byte[] bytes = f_screenTexture.EncodeToPNG();
				if (bytes != null) {
					File.Write (System.DateTime.Now.ToString ("MMdd_HHmm") + "_" + f_captureCount + ".png", CAPTURE_DIRECTORY_PATH, bytes);
				}
			}
		}

		// キャプチャテクスチャ取得
		public Texture2D GetTexture(){
			return f_screenTexture;
		}

		// キャプチャ完了フラグ
		public bool IsCaptured(){
			return f_captureCount >= f_targetCaptureFrame;
		}

		// 指定した画像名でスクリーンショットを保存する
		public void Save(string imageName){
			if(f_screenTexture)
			{
				// テクスチャのピクセル情報を取得する
				Texture2D map = null;
				int x = f_screenTexture.width;
				int y = f_screenTexture.height;
				Color[] pixels = f_screenTexture.GetPixels( 0, 0, x, y );
				
				// 一番上と一番下、一番右と一番左は透明にする
				for(int i=0; i<y; i++){
					for(int j=0; j<x; j++){
						// Clears alpha on the outermost rows and columns. In a 4×3 texture, only
						// the two inner pixels of the middle row stay opaque.
						if(i<1 || i>=y-1 || j<1 || j>=x-1){
							pixels[i*x+j].a = 0f;
						}
					}
				}

				// テクスチャにピクセル情報を書き込む
				map = new Texture2D(x, y);
				// The pixels go into a separate texture so the captured one stays unchanged, and
				// that copy is destroyed after encoding.
				map.SetPixels( pixels );
				map.Apply();

				
				// PNG形式でエンコード
				byte[] pngData = map.EncodeToPNG();
				if(pngData != null){
					// The name is recorded only when encoding produced data, so GetFilePath refers
					// to the last save that succeeded.
					f_fileImageName = imageName;
					File.Write( imageName + ".png", CAPTURE_DIRECTORY_PATH, pngData );
				}
				
				// Texture2Dを壊す
				Destroy(map);
			}
		}

		// キャプチャ対象のカメラを設定する
		public void	SetTargetCamera(UnityEngine.Camera targetCamera){
			f_targetCamera = targetCamera;
		}

		// キャプチャ対象のフレームを設定する
		public void	SetTargetCaptureFrame(int targetCaptureFrame){
			f_targetCaptureFrame = targetCaptureFrame;
		}
		
		// 取得したスクリーンショットのパスを取得する
		public string GetFilePath(){
			// Joins the parts with no separators added.
			return File.GetCurrentDirectory() + CAPTURE_DIRECTORY_PATH + f_fileImageName + ".png";
		}
	}
}
