/*
 * Fades the screen using a full-screen colored plane sprite, and moves a camera toward or away
 * from a point. OnAwake creates the sprite sized from the display range and screen scale, starts
 * it transparent and places it at layer -500. FadeIn and FadeOut set the color, start an alpha
 * tween over playTime and enter a fade phase. OnUpdate checks that tween on every update and
 * returns to idle once it stops, and that phase is what IsPlaying reports.
 */
using UnityEngine;

namespace Evlelia
{
	public class Transition : Task {
		//==================================================
		// ## メンバ定数 ## 
		//==================================================
		// 再生タイプ
		private const int TYPE_ALPHA = 0;
		private const int TYPE_CAMERA = 1;
		
		// 再生時間
		public const int WAIT_TIME_FAST = 5;
		public const int WAIT_TIME_NORMAL = 15;
		public const int WAIT_TIME_SLOW = 30;
		
		// 実行フェーズ
		private const int PHASE_IDLE		= 0;
		private const int PHASE_FADE_IN		= 1;
		private const int PHASE_FADE_OUT	= 2;
		
		// カメラ演出
		private const int CAMERA_WAIT_TIME	= 5;
		
		// トランジションレイヤ
		private const float DEFAULT_LAYER	= -500;


		//==================================================
		// ## メンバ変数 ## 
		//==================================================
		// フェード用スプライト
		private PlaneSprite f_sprite;
		// 表示カメラ
		private Camera f_camera;
		// 再生タイプ
		private int f_type;
		// フェード色
		private Color f_color = Color.black;
		// フェードサイズ
		private Vector2 f_size = new Vector2(0, 0);
		// ズーム先
		private Vector3 f_targetPosition = new Vector3(0, 0, 0);
		// カメラ座標
		private Vector3 f_cameraPosition = new Vector3(0, 0, 0);
		// 描画座標
		private Vector3 f_position = new Vector3(0, 0, 0);

		//==================================================
		// ## 初期化処理 ## 
		//==================================================
		// [Awake]
		// 初期化処理を行う
		public override void OnAwake()
		{
			// オブジェクト名に「Transition」を指定する
			SetName("Transition");

			// フェードサイズ
			f_size.x = Screen.width;
			// The screen size set here is replaced a few lines below by twice the display's right
			// and top range divided by the screen scale. For example, a range of 480×270 at scale
			// 1 gives a 960×540 sprite.
			f_size.y = Screen.height;
			
			// フェード位置
			f_position.z = DEFAULT_LAYER;
			
			// スプライトを作成
			f_sprite = graphic.AddSprite(typeof(PlaneSprite)) as PlaneSprite;
			f_sprite.SetName("transition_sprite");
			f_size.x = (display.GetRangeRight() *2);
			f_size.y = (display.GetRangeTop() *2);
			f_size.x /= display.GetScreenScale();
			f_size.y /= display.GetScreenScale();
			f_sprite.SetData(f_size.x, f_size.y);
			f_sprite.SetColor(f_color);
			// Starts fully transparent, so nothing is drawn until a fade or Blank.
			f_sprite.SetAlpha(0);
			f_sprite.SetPosition(f_position);
		}


		//==================================================
		// ## 実行処理 ## 
		//==================================================
		// [Start]
		// 実行前処理を行う
		public override void OnStart()
		{
		}

		// [Update]
		// 更新処理を行う
		public override void OnUpdate()
		{
			switch( GetPhase() ){
			case PHASE_IDLE:
				_Idle();
				break;
			case PHASE_FADE_IN:
				_FadeIn();
				break;
			case PHASE_FADE_OUT:
				_FadeOut();
				break;
			}
		}
		
		void _Idle(){}
		
		// フェードイン実行
		void _FadeIn(){
			switch(f_type){
			case TYPE_ALPHA:
				// アルファで差分を取る方法
				if(f_sprite.IsAlphaMoving() == false){
					// A fade counts as finished when the alpha tween stops, not after a frame
					// count.
					SetPhase(PHASE_IDLE);
				}
				break;
			case TYPE_CAMERA:
				break;
			}
		}
		
		// フェードアウト実行
		void _FadeOut(){
			switch(f_type){
			case TYPE_ALPHA:
				// アルファで差分を取る方法
				if(f_sprite.IsAlphaMoving() == false){
					SetPhase(PHASE_IDLE);
				}
				break;
			case TYPE_CAMERA:
				break;
			}
		}
		
		// 演出実行
		void _Play(){
			if(f_sprite.IsAlphaMoving() == false){
				SetPhase(PHASE_IDLE);
			}
		}
		
		
		//==================================================
		// ## 公開関数 ## 
		//==================================================
		// フェードイン
		public void FadeIn(int playTime = WAIT_TIME_NORMAL){
			FadeIn(playTime, Color.black);
		}
		// フェードイン(フェード色指定)
		public void FadeIn(int playTime, Color color){
			// Runs only if the sprite is at least partly visible. Alpha jumps to 1 and then tweens
			// to 0, so a call while already transparent does nothing and the phase stays idle.
			if(f_sprite.GetAlpha() > 0.0f){
				f_type = TYPE_ALPHA;
				
				f_color = color;
				f_sprite.SetColor(f_color);
				f_sprite.SetAlpha(1);
				f_sprite.MoveAlpha(0, playTime, Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType.None, 0);
		
				SetPhase(PHASE_FADE_IN);
			}
		}

		// フェードアウト
		public void FadeOut(int playTime = WAIT_TIME_NORMAL){
			FadeOut(playTime, Color.black);
		}
		// フェードアウト(フェード色指定)
		public void FadeOut(int playTime, Color color){
			// Runs only if the sprite isn't fully opaque. Alpha jumps to 0 and then tweens to 1,
			// so a fade-out from half alpha starts again from clear.
			if(f_sprite.GetAlpha() < 1.0f){
				f_type = TYPE_ALPHA;
				
				f_color = color;
				f_sprite.SetColor(f_color);
				f_sprite.SetAlpha(0);
				f_sprite.MoveAlpha(1, playTime, Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType.None, 0);
				
				SetPhase(PHASE_FADE_OUT);
			}
		}
		
		// 暗転実行
		public void Blank(){
			Blank(f_color);
		}
		// 暗転実行(フェード色指定)
		public void Blank(Color color){
			// Becomes opaque immediately without a tween or phase change, so IsPlaying is not
			// affected.
			f_color = color;
			f_sprite.SetColor(f_color);
			f_sprite.SetAlpha(1);
		}
		// 暗転を行った状態か取得
		public bool IsBlank(){
			// The exact comparison is true only when alpha is exactly 1, as Blank sets it.
			return f_sprite.GetAlpha()==1.0f;
		}

		// 非表示
		public void Hide(){
			// The running tween is cancelled first so the fade stops before alpha is cleared.
			f_sprite.CancelMoveAlpha();
			f_sprite.SetAlpha(0);
			SetPhase(PHASE_IDLE);
		}

		// フェードが実行中かを判定
		public bool IsPlaying(){
			return 	GetPhase() != PHASE_IDLE;
		}
		
		// フェードサイズを設定
		public void SetSize(float width, float height){
			f_size.x = width;
			f_size.y = height;
			f_sprite.SetData(f_size.x, f_size.y);
		}
		
		// カメラをズームイン
		public void ZoomIn(Camera targetCamera, Vector3 targetPosition){
			f_camera = targetCamera;
			f_targetPosition = targetPosition;
			if(f_camera != null){
				f_cameraPosition = f_camera.GetPosition();
				// Moves 80% of the way toward the target. A camera at (0,0,-10) aiming at the
				// origin gives (0,0,-10)*0.8 = (0,0,-8), and -10 - (-8) puts it at (0,0,-2) over
				// CAMERA_WAIT_TIME.
				Vector3 targetpos = f_cameraPosition - targetPosition;
				targetpos *= 0.8f;
				targetpos = f_cameraPosition - targetpos;
				f_camera.MovePosition(targetpos, CAMERA_WAIT_TIME);
			}
		}
		// カメラをズームアウト
		public void ZoomOut(Camera targetCamera, Vector3 targetPosition){
			f_camera = targetCamera;
			f_targetPosition = targetPosition;
			if(f_camera != null){
				f_cameraPosition = f_camera.GetPosition();
				// Moves away along the target-to-camera line by four times the current distance,
				// so (0,0,-10) becomes (0,0,-50). Neither zoom changes the phase, so IsPlaying
				// doesn't report them.
				Vector3 targetpos = f_cameraPosition - targetPosition;
				targetpos *= 4.0f;
				targetpos = f_cameraPosition + targetpos;
				f_camera.MovePosition(targetpos, CAMERA_WAIT_TIME);
			}
		}
		
		// 座標を設定する
		public virtual void SetPosition(Vector3 position){
			SetPosition(position.x, position.y, position.z);
		}
		// 座標を設定する
		public void SetPosition(float x, float y, float z){
			f_position.x = x;
			f_position.y = y;
			f_position.z = z;
			f_sprite.SetPosition(f_position);
		}

		// フェードレイヤを設定する
		public void SetLayer(float layer){
			// The layer is the sprite's z coordinate, and x and y are reset to 0.
			SetPosition(0, 0, layer);
		}

		//レンダリングターゲットの設定
		public void		SetRenderTarget( int targetLayer ){
			f_sprite.SetRenderTarget( targetLayer );
		}
	}
}
