using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	// Gamedoにて統括して描画処理を行うためのクラス
	public class Graphic : Object {
		#region Type

		// リストに格納する種類
		public enum Type : int {
			Camera = 0,
			Sprite,
			MenuSprite,
			Model,
			Text,
			Light,
			Num
		}
		
		#endregion

		#region Private Member Variables

		// カメラ類
		private List<Camera> f_cameras = new List<Camera>();
		// スプライト
		private List<Sprite> f_spriteList = new List<Sprite>();
		// メニュースプライト
		private List<MenuSprite> f_menuSpriteList = new List<MenuSprite>();
		// モデル
		private List<Model> f_modelList = new List<Model>();
		// テキスト
		private List<Text> f_textList = new List<Text>();
		// ライト
		private List<Light> f_lightList = new List<Light>();

		// メニューカメラ
		private UnityEngine.Camera f_menuCamera;
		
		// フラグ
		private bool[] f_removed = new bool[(int)Type.Num];
		
		// マルチタッチ処理を有効にするフラグ
		private bool f_multTouchEnabled = false;
		
		#endregion
		
		#region Constructor Destructor

		private Graphic() {
		}
		
		#endregion
		
		#region Static Functions
		// インスタンスを格納する
		private static Graphic f_instance = new GameObject("Graphic").AddComponent(typeof(Graphic)) as Graphic;
		// インスタンスを取得する
		public static Graphic GetInstance() {
			return f_instance;
		}

		public override void OnAwake() {
			// 名前を設定
			SetName("Graphic");
			
			// ログ自動出力対象のグループを設定
			SetDebugLogGroup(DebugLogGroup.Graphic);
		}
		
		#endregion
		
		#region Functions
		
		// 更新
		public override void OnUpdate() {
			// 更新フラグを強制更新設定とする
			Reflesh(true);
		}
        
		// 更新
		public void Reflesh(bool force = true) {

			// フラグを強制更新設定とする
			if(force) {
				for(int i = 0; i < (int)Type.Num; ++i) {
					f_removed[i] = true;
				}
			}

			// カメラ更新フラグがたっている場合
			if(f_removed[(int)Type.Camera]) {
				// 使用後となったシステム用カメラを削除
				f_cameras.RemoveAll(e => e == null);
				f_removed[(int)Type.Camera] = false;
			}
			
			// スプライト更新フラグがたっている場合
			if(f_removed[(int)Type.Sprite]) {
				// 使用後となったスプライトを削除
				f_spriteList.RemoveAll(e => e == null);
				f_removed[(int)Type.Sprite] = false;
			}

			// メニュースプライト更新フラグがたっている場合
			if(f_removed[(int)Type.MenuSprite]) {
				// 使用後となったスプライトを削除
				f_menuSpriteList.RemoveAll(e => e == null);
				f_removed[(int)Type.MenuSprite] = false;
			}
			
			// モデル更新フラグがたっている場合
			if(f_removed[(int)Type.Model]) {
				// 使用後となったモデルを削除
				f_modelList.RemoveAll(e => e == null);
				f_removed[(int)Type.Model] = false;
			}
			
			// テキスト更新フラグがたっている場合
			if(f_removed[(int)Type.Text]) {
				// 使用後となったテキストを削除
				f_textList.RemoveAll(e => e == null);
				f_removed[(int)Type.Text] = false;
			}

			// ライト更新フラグがたっている場合
			if(f_removed[(int)Type.Light]) {
				// 使用後となったライトを削除
				f_lightList.RemoveAll(e => e == null);
				f_removed[(int)Type.Light] = false;
			}

		}

		// メニューの親となりますカメラをセットします。（生成先があるので、TaskにAddSpriteとしても、生成先は違う場所になります。。）
		public void SetMenuCamera(UnityEngine.Camera camera) {
			f_menuCamera = camera;
		}
		// メニューの親となっているカメラを取得します。
		public UnityEngine.Camera GetMenuCamera() {
			return f_menuCamera;
		}

		// WorldオブジェクトのTaskオーナーを指定しての破棄
		public void RemoveRendererTaskOwned(Task owner = null) {
			RemoveSprite(owner);
			RemoveMenuSprite(owner);
			RemoveModel(owner);
			RemoveText(owner);
			RemoveCamera(owner);
			RemoveLight(owner);
		}

		#region Camera
		
		// カメラ追加
		public Camera AddCamera(System.Type componentType, Task owner = null) {
			// カメラの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}
			return AddCamera(componentType, new GameObject(), owner);
		}
		
		// カメラ追加

		public Camera AddCamera(Camera camera, Task owner = null) {
			// カメラの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}
			
			if(camera != null) {
				camera.SetOwner(owner);
				// 使用後となったカメラを削除
				f_cameras.RemoveAll(e => e == null);
				f_cameras.Add(camera);
				// マルチタッチ処理の有効・無効を設定
				if(f_multTouchEnabled) {
					EnableMultiTouch(camera);
				} else {
					DisableMultiTouch(camera);
				}
				// 追加されたカメラを返す
				return camera;
			}
			return null;
		}

		// カメラ追加
		
		public Camera AddCamera(Task owner = null) {
			return AddCamera(typeof(Camera), owner);
		}

		// カメラ追加

		public Camera AddCamera(System.Type componentType, GameObject targetObject, Task owner = null) {
			// カメラの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}
			if(targetObject != null) {
				Camera camera;
				camera = targetObject.AddComponent(componentType) as Camera;
				if(camera != null) {
					camera.SetDebugLogGroup(DebugLogGroup.Graphic);
					camera.SetParent(gameObject);
					camera.SetOwner(owner);
					// マルチタッチ処理の有効・無効を設定
					if(f_multTouchEnabled) {
						EnableMultiTouch(camera);
					} else {
						DisableMultiTouch(camera);
					}
					// 使用後となったカメラを削除
					f_cameras.RemoveAll(e => e == null);
					f_cameras.Add(camera);
					// 追加されたカメラを返す
					return camera;
				}
			}
			return null;
		}
		
		// カメラ削除

		public void RemoveCamera(Camera camera) {
			f_cameras.RemoveAll(e => e == null);
			foreach(var cur in f_cameras) {
				if(cur == camera) {
					cur.Exit();
					break;
				}
			}
			// フラグをセット
			f_removed[(int)Type.Camera] = true;
		}

		// カメラ削除
		
		public void RemoveCamera(Task owner = null) {
			f_cameras.RemoveAll(e => e == null);
			
			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのカメラのループ
			foreach(var cur in f_cameras) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}
			
			// フラグをセット
			f_removed[(int)Type.Camera] = true;
			
		}
		#endregion
		
		#region UICamera

		// UIカメラ追加

		public Camera AddUICamera(Task owner = null) {
			return AddUICamera(typeof(Camera), owner);
		}

		// UIカメラ追加

		public Camera AddUICamera(System.Type componentType, Task owner = null) {
			return AddUICamera(componentType, new GameObject(), owner);
		}

		// UIカメラ追加

		public Camera AddUICamera(Camera camera, Task owner = null) {
			camera = AddCamera(camera, owner);
			if(camera != null) {
				UICamera uiCamera = camera.GetGameObject().GetComponent(typeof(UICamera)) as UICamera;
				if(uiCamera == null) {
					uiCamera = camera.GetGameObject().AddComponent(typeof(UICamera)) as UICamera;
				}
				uiCamera.allowMultiTouch = f_multTouchEnabled;
			}

			return camera;
		}

		// UIカメラ追加

		public Camera AddUICamera(System.Type componentType, GameObject targetObject, Task owner = null) {
			Camera camera = AddCamera(componentType, targetObject, owner);
			if(camera != null) {
				UICamera uiCamera = camera.GetGameObject().GetComponent(typeof(UICamera)) as UICamera;
				if(uiCamera == null) {
					uiCamera = camera.GetGameObject().AddComponent(typeof(UICamera)) as UICamera;
				}
				uiCamera.allowMultiTouch = f_multTouchEnabled;
			}

			return camera;
		}

		#endregion
		
		#region Sprite
		
		// スプライトの追加

		public Sprite AddSprite(System.Type componentType, Task owner = null) {
			// スプライトの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}

			GameObject spriteObject = new GameObject();
			if(spriteObject != null) {
				Sprite sprite = spriteObject.AddComponent(componentType) as Sprite;
				if(sprite != null) {
					sprite.SetDebugLogGroup(DebugLogGroup.Graphic);
					sprite.SetParent(Graphic.GetInstance().GetMenuCamera().gameObject);
					sprite.SetOwner(owner);

					// 初期レンダーターゲットでカメラに描画する
					sprite.SetRenderTarget(systemConfig.layerDefault2D, true);

					// 使用後となったスプライトを削除
					f_spriteList.RemoveAll(e => e == null);
					f_spriteList.Add(sprite);

					// 追加したスプライトを返す
					return sprite;
				}
			}
			return null;
		}

		// スプライトの削除

		public void RemoveSprite(Sprite sprite) {
			f_spriteList.RemoveAll(e => e == null);
			foreach(var cur in f_spriteList) {
				if(cur == sprite) {
					cur.Exit();
					break;
				}
			}
			
			// フラグをセット
			f_removed[(int)Type.Sprite] = true;
		}

		// スプライトの削除
		
		private void RemoveSprite(Task owner = null) {
			f_spriteList.RemoveAll(e => e == null);

			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのスプライトのループ
			foreach(var cur in f_spriteList) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}
			
			// 念のためにNULLを削除
			f_spriteList.RemoveAll(e => e == null);
			
			// フラグをセット
			f_removed[(int)Type.Sprite] = true;
			
		}
		#endregion
		
		#region MenuSprite
		
		// スプライトの追加
		
		public MenuSprite AddMenuSprite(System.Type componentType, Task owner = null) {
			// スプライトの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}
			
			GameObject menuSpriteObject = new GameObject();
			if(menuSpriteObject != null) {
				MenuSprite menuSprite = menuSpriteObject.AddComponent(componentType) as MenuSprite;
				if(menuSprite != null) {
					menuSprite.SetDebugLogGroup(DebugLogGroup.Graphic);
					menuSprite.SetParent(Graphic.GetInstance().GetMenuCamera().gameObject);
					menuSprite.SetOwner(owner);
					// 初期レンダーターゲットでカメラに描画する
					menuSprite.SetRenderTarget(systemConfig.layerDefault2D, true);

					menuSprite.transform.localScale = Vector3.one;
					
					// 使用後となったスプライトを削除
					f_menuSpriteList.RemoveAll(e => e == null);
					f_menuSpriteList.Add(menuSprite);

					// 追加したスプライトを返す
					return menuSprite;
				}
			}
			return null;
		}
		
		// スプライトの削除
		
		public void RemoveMenuSprite(MenuSprite menuSprite) {
			f_menuSpriteList.RemoveAll(e => e == null);
			foreach(var cur in f_menuSpriteList) {
				if(cur == menuSprite) {
					cur.Exit();
					break;
				}
			}
			
			// フラグをセット
			f_removed[(int)Type.MenuSprite] = true;
		}

		// スプライトの削除
		
		private void RemoveMenuSprite(Task owner = null) {
			f_menuSpriteList.RemoveAll(e => e == null);
			
			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのスプライトのループ
			foreach(var cur in f_menuSpriteList) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}
			
			// 念のためにNULLを削除
			f_menuSpriteList.RemoveAll(e => e == null);
			
			// フラグをセット
			f_removed[(int)Type.MenuSprite] = true;
			
		}
		
		#endregion
		
		#region Model
		
		// モデルの追加

		public Model AddModel(System.Type componentType, Task owner = null) {
			// モデルの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}

			GameObject modelObject = new GameObject();
			if(modelObject != null) {
				Model model = modelObject.AddComponent(componentType) as Model;
				if(model != null) {
					model.SetDebugLogGroup(DebugLogGroup.Graphic);
					model.SetParent(gameObject);
					model.SetOwner(owner);

					// 初期レンダーターゲットでカメラに描画する
					model.SetRenderTarget(systemConfig.layerDefault3D, true);

					// 使用後となったモデルを削除
					f_modelList.RemoveAll(e => e == null);
					f_modelList.Add(model);

					// 追加したモデルを返す
					return model;
				}
			}

			return null;
		}
		
		// モデルの削除

		public void RemoveModel(Model model) {
			f_modelList.RemoveAll(e => e == null);
			foreach(var cur in f_modelList) {
				if(cur == model) {
					cur.Exit();
					break;
				}
			}
			
			// フラグをセット
			f_removed[(int)Type.Model] = true;
		}

		// モデルの削除
		
		private void RemoveModel(Task owner = null) {
			f_modelList.RemoveAll(e => e == null);
			
			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのモデルのループ
			foreach(var cur in f_modelList) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}

			// 念のためにNULLを削除
			f_modelList.RemoveAll(e => e == null);
			
			// フラグをセット
			f_removed[(int)Type.Model] = true;
			
		}

		#endregion

		#region Text
		
		// テキストの追加

		public Text AddText(System.Type componentType, Task owner = null) {
			// Textの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}

			GameObject textObject = new GameObject();
			if(textObject != null) {
				Text text = textObject.AddComponent(componentType) as Text;
				if(text != null) {
					text.SetDebugLogGroup(DebugLogGroup.Graphic);
					text.SetParent(Graphic.GetInstance().GetMenuCamera().gameObject);
					text.SetOwner(owner);
					// 初期レンダーターゲットでカメラに描画する
					text.SetRenderTarget(systemConfig.layerDefault2D, true);
					
					// 使用後となったテキストを削除
					f_textList.RemoveAll(e => e == null);
					f_textList.Add(text);

					// 追加したテキストを返す
					return text;
				}
			}
			
			return null;
		}
		
		// テキストの削除

		public void RemoveText(Text text) {
			f_textList.RemoveAll(e => e == null);
			foreach(var cur in f_textList) {
				if(cur == text) {
					cur.Exit();
					break;
				}
			}

			// フラグをセット
			f_removed[(int)Type.Text] = true;
		}

		// テキストの削除
		
		private void RemoveText(Task owner = null) {
			f_textList.RemoveAll(e => e == null);
			
			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのテキストのループ
			foreach(var cur in f_textList) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}

			// 念のためにNULLを削除
			f_textList.RemoveAll(e => e == null);
			
			// フラグをセット
			f_removed[(int)Type.Text] = true;
			
		}
		#endregion
		
		#region Light
		
		// ライトの追加
		
		public Light AddLight(System.Type componentType, Task owner = null) {
			// Lightの所有権者管理がNULLだった場合は、現在動作してるTaskを設定する
			if(owner == null) {
				owner = Task.GetCurrentTask();
			}
			
			GameObject lightObject = new GameObject();
			if(lightObject != null) {
				Light light = lightObject.AddComponent(componentType) as Light;
				if(light != null) {
					light.SetDebugLogGroup(DebugLogGroup.Graphic);
					light.SetParent(gameObject);
					light.SetOwner(owner);
					// 初期レンダーターゲットでカメラに描画する
					light.SetRenderTarget(systemConfig.layerDefault3D, true);
					// デフォルトで3D用のレイヤーを処理するように指示
					light.SetCullingMask(systemConfig.layerDefault3D);
					
					// 使用後となったライトを削除
					f_lightList.RemoveAll(e => e == null);
					f_lightList.Add(light);

					// 追加したライトを返す
					return light;
				}
			}

			return null;
		}
		
		// ライトの削除

		public void RemoveLight(Light light) {
			f_lightList.RemoveAll(e => e == null);
			foreach(var cur in f_lightList) {
				if(cur == light) {
					cur.Exit();
					break;
				}
			}
			
			// フラグをセット
			f_removed[(int)Type.Light] = true;
		}

		// ライトの削除
		
		private void RemoveLight(Task owner = null) {
			f_lightList.RemoveAll(e => e == null);

			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}
			
			// すべてのライトのループ
			foreach(var cur in f_lightList) {
				// 所有権者が一致する場合は終了させる
				if(cur.GetOwner() == owner) {
					cur.Exit();
				}
			}
			
			// 念のためにNULLを削除
			f_lightList.RemoveAll(e => e == null);
			
			// フラグをセット
			f_removed[(int)Type.Light] = true;
		}
		
		#endregion

		#region Pause
		
		// 一時停止
		public void Pause(bool paused, Task owner = null) {
			// 所有権者の指定がない場合
			if(owner == null) {
				// 現在動作しているタスクを設定
				owner = Task.GetCurrentTask();
			}

			// カメラ
			foreach(var cur in f_cameras) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}
			// スプライト
			foreach(var cur in f_spriteList) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}
			
			// メニュースプライト
			foreach(var cur in f_menuSpriteList) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}

			// モデル
			foreach(var cur in f_modelList) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}
			
			// テキスト
			foreach(var cur in f_textList) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}
			
			// ライト
			foreach(var cur in f_lightList) {
				if(cur != null && cur.GetOwner() == owner) {
					cur.OnPause(paused);
				}
			}
		}
		
		#endregion

		#region GetNumOfType
		
		// フレームレートを取得する（常に0を返す）
		public int GetFps() {
			return 0;
		}
		
		// スプライトの数を取得する
		public int GetNumOfSprite() {
			return f_spriteList.Count;
		}
		// メニュースプライトの数を取得する
		public int GetNumOfMenuSprite() {
			return f_menuSpriteList.Count;
		}
		// モデルの数を取得する
		public int GetNumOfModel() {
			return f_modelList.Count;
		}
		// テキストの数を取得する
		public int GetNumOfText() {
			return f_textList.Count;
		}
		// ライトの数を取得する
		public int GetNumOfLight() {
			return f_lightList.Count;
		}
		#endregion

		// 使われていない、生成済みのDrawCallを削除する（NGUI)
		public void ReleaseInactive() {
#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
			if(Application.HasProLicense()) {
#endif
				UIDrawCall.ReleaseInactive();
#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
			}
#endif
		}

		#endregion

		#region Multi Touch Control

		// マルチタッチ処理を有効にする
		public virtual void EnableMultiTouch() {
			// 現段階の全てのカメラに適用
			foreach(var cur in f_cameras) {
				EnableMultiTouch(cur);
			}
		}
		
		// マルチタッチ処理を有効にする
		public virtual void EnableMultiTouch(Camera camera) {
			if(camera != null) {
				UICamera cameraComponent = camera.GetComponent(typeof(UICamera)) as UICamera;
				if(cameraComponent != null) {
					cameraComponent.allowMultiTouch = true;
				}
			}
		}

		// マルチタッチ処理を無効にする
		public virtual void DisableMultiTouch() {
			// 現段階の全てのカメラに適用
			foreach(var cur in f_cameras) {
				DisableMultiTouch(cur);
			}
		}
		
		// マルチタッチ処理を無効にする
		public virtual void DisableMultiTouch(Camera camera) {
			if(camera != null) {
				UICamera cameraComponent = camera.GetComponent(typeof(UICamera)) as UICamera;
				if(cameraComponent != null) {
					cameraComponent.allowMultiTouch = false;
				}
			}
		}

		#endregion

		#region Debug

		public string Dump() {
			string dumped = string.Empty;
			dumped += "\"CAMERA\":[\n";
			{
				foreach (Camera cur in f_cameras) {
					dumped += "{";
					if(cur.GetGameObject() != null) {
						dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
					} else {
						dumped += "\"name\"=\"" + cur.GetName() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";
			
			dumped += "\"Sprite\":[\n";
			{
				foreach (Sprite cur in f_spriteList) {
					dumped += "{";
					if(cur.GetGameObject() != null) {
						dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
					} else {
						dumped += "\"name\"=\"" + cur.GetName() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";
			
			dumped += "\"MenuSprite\":[\n";
			{
				foreach (MenuSprite cur in f_menuSpriteList) {
					dumped += "{";
					try {
						if(cur.GetGameObject() != null) {
							dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
						} else {
							dumped += "\"name\"=\"" + cur.GetName() + "\",";
						}
					} catch(System.Exception exception) {
						dumped += "\"name\"=\"EXCEPTION_" + exception.ToString() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";
			
			dumped += "\"Model\":[\n";
			{
				foreach (Model cur in f_modelList) {
					dumped += "{";
					try {
						if(cur.GetGameObject() != null) {
							dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
						} else {
							dumped += "\"name\"=\"" + cur.GetName() + "\",";
						}
					} catch(System.Exception exception) {
						dumped += "\"name\"=\"EXCEPTION_" + exception.ToString() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";

			dumped += "\"Text\":[\n";
			{
				foreach (Text cur in f_textList) {
					dumped += "{";
					try {
						if(cur.GetGameObject() != null) {
							dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
						} else {
							dumped += "\"name\"=\"" + cur.GetName() + "\",";
						}
					} catch(System.Exception exception) {
						dumped += "\"name\"=\"EXCEPTION_" + exception.ToString() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";
			
			dumped += "\"Light\":[\n";
			{
				foreach (Light cur in f_lightList) {
					dumped += "{";
					try {
					if(cur.GetGameObject() != null) {
						dumped += "\"name\"=\"" + cur.GetGameObject().name + "\",";
					} else {
						dumped += "\"name\"=\"" + cur.GetName() + "\",";
					}
					} catch(System.Exception exception) {
						dumped += "\"name\"=\"EXCEPTION_" + exception.ToString() + "\",";
					}
					if(cur.GetOwner() != null) {
						dumped += "\"owner\"=\"" + cur.GetOwner().name + "\"";
					} else {
						dumped += "\"owner\"=\"null\"";
					}
					dumped += "},";
				}
			}
			dumped += "],\n\n";
			return dumped;
		}
		
		#endregion
	}
}
