using System;
using UnityEngine;
using Debug=UnityEngine.Debug;

namespace Evlelia
{
	// ---------------------------------------------------
	// オブジェクトクラス
	// ---------------------------------------------------
	public abstract class Object : MonoBehaviour
	{
		//-------------------------------------------------
		// ログ列挙

		public enum DebugLogGroup {
			A,
			B,
			C,
			D,
			E,
			F,
			G,
			H,
			I,
			J,
			Graphic,
			Sound,
			Resource,
			Network,
			Other,
			Num,
		}

		private static int f_debugLogMask = 0;		// 0x80000000	: 未使用
													// 0x40000000	: 未使用
													// 0x20000000	: 未使用
													// 0x10000000	: 未使用

		private DebugLogGroup f_debugLogGourp;

		//--------------------------------------------------
		// メンバ

		//メインでセットするので初期化しない。
		private static SystemConfig f_systemConfig = null;

		protected virtual void Awake()  { OnAwake(); }
		public virtual void OnAwake(){}

		protected virtual void Start() { OnStart(); }
		public virtual void OnStart(){}

		protected virtual void Update() { OnUpdate(); }
		public virtual void OnUpdate(){}

		protected virtual void LateUpdate() { OnLateUpdate(); }
		public virtual void OnLateUpdate(){}

		protected virtual void FixedUpdate() { OnFixedUpdate(); }
		public virtual void OnFixedUpdate(){}

		public virtual void OnApplicationPause(bool pause) {
			if(pause) {
				OnSuspend();
			}
			else {
				OnResume();
			}
		}
		public virtual void OnSuspend(){}
		public virtual void OnResume(){}

		public virtual void OnApplicationQuit(){}

		public virtual void OnDestroy(){}
		protected virtual void OnDisable() {}
		protected virtual void OnEnable() {}

		// 名前設定
		public void SetName(string name)
		{
			gameObject.name = name;
		}

		// 名前取得
		public string GetName()
		{
			return(gameObject.name);						// オブジェクトの名前を返します						
		}

		// 親オブジェクトを練習付ける
		public void SetParent(Object parent)
		{
			SetParentGameObject(parent.gameObject);
		}

		/// <summary>
		/// 親に接続する
		/// </summary>
		/// <param name="parent">接続する親.</param>
		public void SetParent(GameObject parent)
		{
			SetParentGameObject(parent);
		}

		// 親オブジェクトを切り離す
		public void ResetParent()
		{
			ResetParentGameObject();
		}

		// 親オブジェクトを取得(GameObject)
		public GameObject GetParent()
		{
			return GetParentGameObject();
		}

		// 親オブジェクトを練習付ける
		public void SetParentGameObject(Object parent)
		{
			SetParentGameObject(parent.gameObject);
		}

		/// <summary>
		/// 親に接続する
		/// </summary>
		/// <param name="parent">オブジェクト</param>
		public void SetParentGameObject(GameObject parent)
		{
			if(parent != null) {
				// 親オブジェクトを練習付ける
				transform.parent = parent.transform;
			}
		}

		/// <summary>
		/// 親オブジェクトを切り離す
		/// </summary>
		public void ResetParentGameObject()
		{
			transform.parent = null;
		}

		/// <summary>
		/// 親オブジェクトを取得(GameObject)
		/// </summary>
		/// <returns>取得した親オブジェクト</returns>
		public GameObject GetParentGameObject()
		{
			if(transform.parent == null) {
				return null;
			}
			return transform.parent.gameObject;
		}

		// デバックログプリント
		protected void DebugPrint(string message)
		{
#if LOG_DEBUG_ENABLE
			DebugPrint(message, gameObject.name);
#endif
		}

		// デバックログプリント(static版)
		protected static void DebugPrint(string message, string name)
		{
#if LOG_DEBUG_ENABLE
			message = "[" + name + "] " + message;
			Debug.Log(message);
#endif
		}

		// デバックログプリント(警告)
		protected void DebugWarning(string message)
		{
#if LOG_DEBUG_ENABLE
			DebugWarning(message, gameObject.name);
#endif
		}

		// デバックログプリント(警告,static版)
		protected static void DebugWarning(string message, string name)
		{
#if LOG_DEBUG_ENABLE
			message = "[" + name + "] " + message;
			Debug.LogWarning(message);
#endif
		}

		// デバックログプリント(エラー)
		protected void DebugError(string message)
		{
#if LOG_DEBUG_ENABLE
			DebugError(message, gameObject.name);
#endif
		}

		// デバックログプリント(エラー,static版)
		protected static void DebugError(string message, string name)
		{
#if LOG_DEBUG_ENABLE
			message = "[" + name + "] " + message;
			Debug.LogError(message);
#endif
		}

		//---------------------------------------------------
		//----システムフレームワークからのコールバックメソッド

		/// <summary>
		/// システムコンフィグのセット
		/// </summary>
		public static void SetSystemConfig(SystemConfig systemConfig)
		{
			f_systemConfig = systemConfig;
		}

		// ゲームオブジェクトの取得
		public GameObject GetGameObject()
		{
			return gameObject;
		}

		//------------------------------------------
		// システムからポインタをもらう場合

		// システムデータのポインタ取得(for C#)
		protected SystemConfig systemConfig
		{
			get{ return f_systemConfig; }
		}
		
		// ディスプレイ制御クラスのポインタ取得(for C#)
		protected Display display
		{
			get{ return Display.GetInstance(); }
		}
		
		// サウンド制御クラスのポインタ取得(for C#)
		protected Sound sound
		{
			get{ return Sound.GetInstance(); }
		}
		
		// 入力制御クラスのポインタ取得(for C#)
		protected Input input
		{
			get{ return Input.GetInstance(); }
		}

		// リソースのポインタ取得(for C#)
		protected Resource resource
		{
			get{ return Resource.GetInstance(); }
		}
		
		// リソースローダーのポインタ取得(for C#)
		protected ResourceLoader resourceLoader
		{
			get{ return ResourceLoader.GetInstance(); }
		}
		
		// グラフィック制御クラスのポインタ取得(for C#)
		protected Graphic graphic
		{
			get{ return Graphic.GetInstance(); }
		}

		//---------------------------------------------------
		// 共通ユーティリティ処理

		// 指定した名前の子オブジェクトを検索する
		protected static GameObject FindChildObject(string prefabName, GameObject gameObject)
		{
			if(gameObject != null) {
				GameObject childGameObject = null;		// 子オブジェクトのゲームオブジェクト
				foreach(Transform childTransform in gameObject.transform) {
					childGameObject = childTransform.gameObject;
					if((childGameObject.name == prefabName)) {
						return(childGameObject);						// オブジェクトを返します
					}
					else {
						if((childGameObject = FindChildObject(prefabName, childGameObject)) != null) {
							return(childGameObject);					// オブジェクトを返します
						}
					}
				}
			}
			return(null);												// 見つからなかった
		}

		// 指定した名前の子オブジェクトを指定した深さまで検索する
		protected static GameObject FindChildObject(string prefabName, GameObject gameObject, int depth)
		{
			if(gameObject != null) {
				GameObject childGameObject = null;			// 子オブジェクトのゲームオブジェクト
				depth--;
				if(depth>=0) {
					foreach(Transform childTransform in gameObject.transform) {
						childGameObject = childTransform.gameObject;
						if((childGameObject.name == prefabName)) {
							return(childGameObject);						// オブジェクトを返します
						}
						else {
							if((childGameObject = FindChildObject(prefabName, childGameObject, depth)) != null) {
								return(childGameObject);					// オブジェクトを返します
							}
						}
					}
				}
			}
			return(null);													// 見つからなかった
		}

		// 指定した名前の親オブジェクトを検索する
		protected static GameObject FindParentObject(string prefabName, GameObject gameObject)
		{
			GameObject parentGameObject = gameObject;
			GameObject prefabGameObject = null;
			Transform parentTransform = null;
			while(true) {
				parentTransform = parentGameObject.transform.parent;
				// 親がまだいる場合
				if(parentTransform != null) {
					// 親のゲームオブジェクトを取得
					prefabGameObject = parentTransform.gameObject;
					if(prefabGameObject.name == prefabName) {
						return(prefabGameObject);
					}
					parentGameObject = prefabGameObject;
				}
				else {
					break;
				}
			}
			return(null);	// 見つからなかった
		}

		// 指定したコンポーネントの親オブジェクトを検索する
		protected static GameObject FindParentObject(System.Type componentType, GameObject gameObject)
		{
			GameObject parentGameObject = gameObject;
			GameObject prefabGameObject = null;
			Transform parentTransform = null;
			while(true) {
				parentTransform = parentGameObject.transform.parent;
				// 親がまだいる場合
				if(parentTransform != null) {
					// 親のゲームオブジェクトを取得
					prefabGameObject = parentTransform.gameObject;
					if(prefabGameObject.GetComponent(componentType) != null) {
						return(prefabGameObject);
					}
					parentGameObject = prefabGameObject;
				}
				else {
					break;
				}
			}
			return(null);	// 見つからなかった
		}

		/// <summary>
		/// ログ出力のグループ設定
		/// </summary>
		public void SetDebugLogGroup(DebugLogGroup debugLogGroup)
		{
			f_debugLogGourp= debugLogGroup;
		}

		/// <summary>
		/// ログ出力のグループ可
		/// </summary>
		public static void EnableDebugPrint(DebugLogGroup debugLogGroup)
		{
			f_debugLogMask |= 1 << ((int)debugLogGroup & 31);
		}

		/// <summary>
		/// ログ出力のグループ不可
		/// </summary>
		public static void DisableDebugPrint(DebugLogGroup debugLogGroup)
		{
			f_debugLogMask &= ~(1 << ((int)debugLogGroup & 31));
		}

		/// <summary>
		/// ログ出力のグループ状態
		/// </summary>
		public static bool CheckDebugPrint(DebugLogGroup debugLogGroup)
		{
			return ((f_debugLogMask & (1<<(int)debugLogGroup)) != 0) ? true : false;
		}
	}
}
