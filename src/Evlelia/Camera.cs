/*
 * Wraps a Unity camera on the same game object, adding the Unity Camera, GUILayer and
 * AudioListener components in OnAwake when they are missing and then applying the 2D preset
 * through SetDefaultSetting. Most setters and getters write or read the Unity camera directly, so
 * OnAwake must have run before they are used. Field of view and the near and far clip planes can
 * be animated: each Move method starts a Tween value-to from the current value and raises a moving
 * flag, and UpdateTweenEvent clears that flag on completion and calls the overridable Started,
 * Updated and Completed hooks. Raycast keeps one result until OnLateUpdate clears it.
 */
using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// Camera.
	/// </summary>
	public class Camera : GraphicObject, IPositionable, IRotationable
	{
		/// <summary>
		/// Camera move event type.
		/// </summary>
		public new class CameraMoveEventType : GraphicObject.MoveEventType
		{
			/// <summary>
			/// These IDs pick the camera branches in UpdateTweenEvent and StopTween, and every
			/// other ID falls through to the base class. An ID that matched one in
			/// GraphicObject.MoveEventType would be handled by the camera branch instead.
			/// </summary>
			public const int		FIELD_OF_VIEW	= 2000;
			public const int		NEAR_CLIP_PLANE	= 2001;
			public const int		FAR_CLIP_PLANE	= 2002;
		}

		/// <summary>
		/// ターゲットモードの種類
		/// </summary>
		public enum TargetMode {

			/// <summary>
			/// Passed to SetDefaultSetting, and only Target2D and Target3D have a preset there. Num
			/// is a count marker, so passing it changes only the audio listener.
			/// </summary>
			Target3D = 0,
			Target2D,

			Num,
		}

		/// <summary>
		/// 投影モードの種類
		/// </summary>
		public enum ProjectionMode {

			/// <summary>
			/// SetProjectionMode turns on orthographic only for Orthographic, so Perspective and
			/// Num both give a perspective camera.
			/// </summary>
			Perspective = 0,
			Orthographic,

			Num,
		}

		/// <summary>
		/// 背景に対する種類
		/// </summary>
		public enum ClearFlags {
			/// <summary>
			/// SetClearFlag maps each value one-to-one onto UnityEngine.CameraClearFlags.
			/// </summary>
			Skybox = 0,
			SolidColor,
			Depth,
			Nothing,
		}
		/// <summary>
		/// Filled in OnAwake. Most setters below use f_cameraOfUnityEngine without a null check, so
		/// they need OnAwake to have run first.
		/// </summary>
		protected UnityEngine.Camera	f_cameraOfUnityEngine;
		protected GUILayer				f_guiLayer;
		protected AudioListener			f_audioListener;

		/// <summary>
		/// Each flag is true while a tween of that property is running. The Move methods set it,
		/// and it is cleared by the matching Cancel method or when UpdateTweenEvent receives
		/// completed = true.
		/// </summary>
		protected bool					f_nearClipPlaneMoved	= false;
		protected bool					f_farClipPlaneMoved		= false;
		protected bool					f_fieldOfViewMoved		= false;

		/// <summary>
		/// Raycast result cache. While f_raycastUsed is true, Raycast skips the physics query and
		/// returns f_hitGameObject whatever position it is given.
		/// </summary>
		protected GameObject			f_hitGameObject			= null;
		protected bool					f_raycastUsed			= false;

		public Camera()
		{
		}

		/// <summary>
		/// Awake event handler
		/// </summary>
		public override void OnAwake()
		{
			SetName("Camera");

			// Stores this component's game object in the base-class field.
			f_gameObject = gameObject;

			// Reuses components already on the object, so a camera that is already set up keeps
			// its settings until the preset below overwrites them. Only missing components are
			// added.
			f_cameraOfUnityEngine	= this.gameObject.GetComponent(typeof(UnityEngine.Camera)) as UnityEngine.Camera;
			f_guiLayer				= this.gameObject.GetComponent(typeof(UnityEngine.GUILayer)) as UnityEngine.GUILayer;
			f_audioListener			= this.gameObject.GetComponent(typeof(UnityEngine.AudioListener)) as UnityEngine.AudioListener;

			if (f_cameraOfUnityEngine == null) {
				f_cameraOfUnityEngine	= this.gameObject.AddComponent(typeof(UnityEngine.Camera)) as UnityEngine.Camera;
			}

			if (f_guiLayer == null) {
				f_guiLayer				= this.gameObject.AddComponent(typeof(UnityEngine.GUILayer)) as GUILayer;
			}

			if (f_audioListener == null) {
				f_audioListener			= this.gameObject.AddComponent(typeof(UnityEngine.AudioListener)) as UnityEngine.AudioListener;
			}

			// Uses the default audioListenerEnable = false, so the listener added above starts
			// disabled.
			SetDefaultSetting(TargetMode.Target2D);
		}

		/// <summary>
		/// LateUpdate event handler.
		/// </summary>
		public override void OnLateUpdate()
		{
			// Resets the cache so the next Raycast does a fresh cast. Clearing f_hitGameObject as
			// well means a later miss returns null instead of the previous hit.
			if (f_raycastUsed) {
				f_hitGameObject	= null;
				f_raycastUsed	= false;
			}
		}

		/// <summary>
		/// インスタンスのGetter.
		/// </summary>
		public UnityEngine.Camera GetCameraOfUnityEngine()
		{
			// Falls back to a component lookup when the field is still null, for example before
			// OnAwake has run.
			if (f_cameraOfUnityEngine != null) {
				return f_cameraOfUnityEngine;
			}

			return gameObject.GetComponent<UnityEngine.Camera>();
		}


		/// <summary>
		/// 解体.
		/// </summary>
		public override void Exit()
		{
			// Destroys the whole game object, not just this component, so the Unity camera,
			// GUILayer, listener and any added effects go with it.
			if (gameObject != null) {
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// デフォルト設定
		/// </summary>
		/// <param name="mode"></param>
		public void SetDefaultSetting(TargetMode mode , bool audioListenerEnable = false)
		{
			//AudioListener.
			if (audioListenerEnable) {
				EnableAudioListener();
			} else {
				DisableAudioListener();
			}

			//パラメータを一括設定.
			if (mode == TargetMode.Target2D) {

				// 2D preset. Clearing only depth lets cameras drawn earlier show through.
				// Orthographic size 480 gives a view 960 world units tall, because Unity's
				// orthographicSize is half the height. A near plane of -1000 also draws objects
				// behind the camera.
				SetClearFlag(ClearFlags.Depth);
				// The reset has to come first because SetCullingMask only ORs in a bit. Without
				// it, layers from earlier settings would stay visible.
				ResetCullingMask();		//カメリングマスク全解除.
				SetCullingMask(systemConfig.layerDefault2D);

				SetProjectionMode(ProjectionMode.Orthographic);
				SetOrthographicSize(480f);
				SetNearClipPlane(-1000f);
				SetFarClipPlane(1000f);
				SetRect(0f, 0f, 640f, 960f);
				SetDepth(0f);

			} else if(mode == TargetMode.Target3D) {

				// 3D preset with a solid background, a 90-degree perspective view and depth -1.
				// Unity draws lower-depth cameras first, so this one is drawn before a 2D camera
				// at depth 0.
				SetClearFlag(ClearFlags.SolidColor);
				ResetCullingMask();		//カメリングマスク全解除.
				SetCullingMask(systemConfig.layerDefault3D);

				SetProjectionMode(ProjectionMode.Perspective);
				SetFieldOfView(90f);
				SetNearClipPlane(0.1f);
				SetFarClipPlane(1000f);
				SetRect(0f, 0f, 3.2f, 4.8f);
				SetDepth(-1f);

				// Background colour built from four 0–255 components by Convert.ToColor.
				SetBackGroundColor(Convert.ToColor(198 , 254 , 248 , 255));
			}
		}

		/// <summary>
		/// 背景に対するマスクをセットする.
		/// </summary>
		public void SetClearFlag(ClearFlags flags)
		{
			switch (flags) {
			case ClearFlags.Skybox:		f_cameraOfUnityEngine.clearFlags = CameraClearFlags.Skybox;			break;
			case ClearFlags.SolidColor:	f_cameraOfUnityEngine.clearFlags = CameraClearFlags.SolidColor;		break;
			case ClearFlags.Depth:		f_cameraOfUnityEngine.clearFlags = CameraClearFlags.Depth;			break;
			case ClearFlags.Nothing:	f_cameraOfUnityEngine.clearFlags = CameraClearFlags.Nothing;		break;
			// Any value outside the four cases leaves clearFlags unchanged.
			default:																						break;
			}
		}

		/// <summary>
		/// カリングマスク
		/// 0:表示しない
		/// 1:表示する
		/// </summary>
		public void SetCullingMask(int target)
		{
			if (f_cameraOfUnityEngine != null) {
				// Adds one layer bit and keeps the others. For example, target 8 ORs in 256. C#
				// masks an int shift count to five bits, so target 32 would set bit 0, and only
				// 0–31 map to distinct layers.
				f_cameraOfUnityEngine.cullingMask |= 1 << target;
			}
		}

		/// <summary>
		/// カリングマスクのリセット.
		/// </summary>
		public void ResetCullingMask()
		{
			if (f_cameraOfUnityEngine != null) {
				// A mask of 0 hides every layer until SetCullingMask adds some back.
				f_cameraOfUnityEngine.cullingMask = 0;
			}
		}

		/// <summary>
		/// 背景色指定.
		/// </summary>
		public void SetBackGroundColor(Color color)
		{
			f_cameraOfUnityEngine.backgroundColor = color;
		}

		/// <summary>
		/// 投影方式の設定
		/// 3Dではパースペクティブ（Perspective）、2Dでは並行射影（Orthographic）
		/// </summary>
		public void SetProjectionMode(ProjectionMode mode)
		{
			f_cameraOfUnityEngine.orthographic = (mode == ProjectionMode.Orthographic);
		}

		/// <summary>
		/// 3Dでの視野角度
		/// </summary>
		public void SetFieldOfView(float value)
		{
			if (f_cameraOfUnityEngine != null) {
				f_cameraOfUnityEngine.fieldOfView = value;
			}
		}

		/// <summary>
		/// 3Dでの視野角度の取得
		/// </summary>
		public float GetFieldOfView()
		{
			if (f_cameraOfUnityEngine != null) {
				return f_cameraOfUnityEngine.fieldOfView;
			}

			// Returns 1 instead of a real angle when there is no camera.
			return 1f;
		}

		/// <summary>
		/// 3Dでの視野角度を指定した値まで指定した時間かけて移動させる
		/// </summary>
		/// <param name="fieldOfView">Field of view.</param>
		/// <param name="time">Time.</param>
		/// <param name="mode">Mode.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="loopType">Loop type.</param>
		public virtual void MoveFieldOfView(float fieldOfView, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0)
		{
			// A time of zero or less applies the value at once. It raises no moving flag and calls
			// none of the notification hooks.
			if (time <= 0) {
				SetFieldOfView(fieldOfView);
			} else {
				// The current value is read back and used as the tween's starting point, so the
				// animation begins from wherever the property is now.
				SetFieldOfView(GetFieldOfView());
				PlayTweenFieldOfView(gameObject, GetFieldOfView(), fieldOfView, time, mode, loopType, delay);
				// Raised after the tween starts. UpdateTweenEvent lowers it when a Complete event
				// arrives.
				f_fieldOfViewMoved = true;
			}
		}

		/// <summary>
		/// 3Dでの視野角度移動中かを取得する
		/// </summary>
		public virtual bool IsFieldOfViewMoving()
		{
			return f_fieldOfViewMoved;
		}

		/// <summary>
		/// 3Dでの視野角度移動をキャンセルする
		/// </summary>
		public virtual void CancelMoveFieldOfView()
		{
			if(IsFieldOfViewMoving()) {
				// StopTween sends this event type to Tween.StopValueTo, and the flag is then
				// cleared by hand because no Complete event follows a cancel.
				StopTween(gameObject, CameraMoveEventType.FIELD_OF_VIEW);
				f_fieldOfViewMoved = false;
			}
		}

		/// <summary>
		/// MoveFieldOfViewのStart通知
		/// </summary>
		public virtual void OnFieldOfViewMoveStarted(float fieldOfView)
		{
		}

		/// <summary>
		/// MoveFieldOfViewのUpdate通知
		/// </summary>
		public virtual void OnFieldOfViewMoveUpdated(float fieldOfView)
		{
		}

		/// <summary>
		/// MoveFieldOfViewのComplete通知
		/// </summary>
		public virtual void OnFieldOfViewMoveCompleted(float fieldOfView)
		{
		}

		/// <summary>
		/// ValueToの開始通知
		/// </summary>
		public virtual void OnTweenFieldOfViewEventStart(float value)
		{
			// The value is written before UpdateTweenEvent runs, because the hooks it calls read
			// the property back through GetFieldOfView.
			SetFieldOfView(value);
			UpdateTweenEvent(MoveEventState.Start, CameraMoveEventType.FIELD_OF_VIEW, false);
		}

		/// <summary>
		/// ValueToの更新通知
		/// </summary>
		public virtual void OnTweenFieldOfViewEventUpdate(float value)
		{
			SetFieldOfView(value);
			UpdateTweenEvent(MoveEventState.Update, CameraMoveEventType.FIELD_OF_VIEW, false);
		}

		/// <summary>
		/// ValueToの完了通知
		/// </summary>
		public virtual void OnTweenFieldOfViewEventComplete(float value)
		{
			SetFieldOfView(value);
			// completed = true makes UpdateTweenEvent clear f_fieldOfViewMoved.
			UpdateTweenEvent(MoveEventState.Complete, CameraMoveEventType.FIELD_OF_VIEW, true);
		}

		/// <summary>
		/// 3Dでの視錐台を指定した値まで指定した時間かけて移動させる
		/// </summary>
		/// <param name="farClipPlane">FarClipPlane.</param>
		/// <param name="time">Time.</param>
		public virtual void MoveFarClipPlane(float farClipPlane, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0)
		{
			if (time <= 0) {
				SetFarClipPlane(farClipPlane);
			} else {
				// Same pattern as MoveFieldOfView: start from the current far plane, tween to the
				// target, and flag the move.
				SetFarClipPlane(GetFarClipPlane());
				PlayTweenFarClipPlane(gameObject, GetFarClipPlane(), farClipPlane, time, mode, loopType, delay);
				f_farClipPlaneMoved = true;
			}
		}

		/// <summary>
		/// 3Dでの視錐台の移動中かを取得する
		/// </summary>
		public virtual bool IsFarClipPlaneMoving()
		{
			return f_farClipPlaneMoved;
		}

		/// <summary>
		/// 3Dでの視錐台の移動をキャンセルする
		/// </summary>
		public virtual void  CancelMoveFarClipPlane()
		{
			// Clears the far-plane flag after stopping, since a cancelled tween sends no Complete
			// event.
			if(IsFarClipPlaneMoving()) {
				StopTween(gameObject, CameraMoveEventType.FAR_CLIP_PLANE);
				f_farClipPlaneMoved = false;
			}
		}

		/// <summary>
		/// MoveFarClipPlaneのStart通知
		/// </summary>
		public virtual void OnFarClipPlaneMoveStarted(float farClipPlane)
		{
		}

		/// <summary>
		/// MoveFarClipPlaneのUpdate通知
		/// </summary>
		public virtual void OnFarClipPlaneMoveUpdated(float farClipPlane)
		{
		}

		/// <summary>
		/// MoveFarClipPlaneのComplete通知
		/// </summary>
		public virtual void OnFarClipPlaneMoveCompleted(float farClipPlane)
		{
		}

		/// <summary>
		/// ValueToの開始通知
		/// </summary>
		public virtual void OnTweenFarClipPlaneEventStart(float value)
		{
			// Writes the value before notifying so the far-plane hooks read the updated distance.
			SetFarClipPlane(value);
			UpdateTweenEvent(MoveEventState.Start, CameraMoveEventType.FAR_CLIP_PLANE, false);
		}

		/// <summary>
		/// ValueToの更新通知
		/// </summary>
		public virtual void OnTweenFarClipPlaneEventUpdate(float value)
		{
			SetFarClipPlane(value);
			UpdateTweenEvent(MoveEventState.Update, CameraMoveEventType.FAR_CLIP_PLANE, false);
		}

		/// <summary>
		/// ValueToの完了通知
		/// </summary>
		public virtual void OnTweenFarClipPlaneEventComplete(float value)
		{
			SetFarClipPlane(value);
			UpdateTweenEvent(MoveEventState.Complete, CameraMoveEventType.FAR_CLIP_PLANE, true);
		}

		/// <summary>
		/// 3Dでの視錐台を指定した値まで指定した時間かけて移動させる
		/// </summary>
		/// <param name="nearClipPlane">NearClipPlane.</param>
		/// <param name="time">Time.</param>
		public virtual void MoveNearClipPlane(float nearClipPlane, int time = 0, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0)
		{
			if (time <= 0) {
				SetNearClipPlane(nearClipPlane);
			} else {
				// Same pattern as MoveFieldOfView, applied to the near plane.
				SetNearClipPlane(GetNearClipPlane());
				PlayTweenNearClipPlane(gameObject, GetNearClipPlane(), nearClipPlane, time, mode, loopType, delay);
				f_nearClipPlaneMoved = true;
			}
		}

		/// <summary>
		/// 3Dでの視錐台の移動中かを取得する
		/// </summary>
		public virtual bool IsNearClipPlaneMoving()
		{
			return f_nearClipPlaneMoved;
		}

		/// <summary>
		/// 3Dでの視錐台の移動をキャンセルする
		/// </summary>
		public virtual void  CancelMoveNearClipPlane()
		{
			// Clears the near-plane flag after stopping, since a cancelled tween sends no Complete
			// event.
			if(IsNearClipPlaneMoving()) {
				StopTween(gameObject, CameraMoveEventType.NEAR_CLIP_PLANE);
				f_nearClipPlaneMoved = false;
			}
		}

		/// <summary>
		/// MoveNearClipPlaneのStart通知
		/// </summary>
		public virtual void OnNearClipPlaneMoveStarted(float nearClipPlane)
		{
		}

		/// <summary>
		/// MoveNearClipPlaneのUpdate通知
		/// </summary>
		public virtual void OnNearClipPlaneMoveUpdated(float nearClipPlane)
		{
		}

		/// <summary>
		/// MoveNearClipPlaneのComplete通知
		/// </summary>
		public virtual void OnNearClipPlaneMoveCompleted(float nearClipPlane)
		{
		}

		/// <summary>
		/// ValueToの開始通知
		/// </summary>
		public virtual void OnTweenNearClipPlaneEventStart(float value)
		{
			// Writes the value before notifying so the near-plane hooks read the updated distance.
			SetNearClipPlane(value);
			UpdateTweenEvent(MoveEventState.Start, CameraMoveEventType.NEAR_CLIP_PLANE, false);
		}

		/// <summary>
		/// ValueToの更新通知
		/// </summary>
		public virtual void OnTweenNearClipPlaneEventUpdate(float value)
		{
			SetNearClipPlane(value);
			UpdateTweenEvent(MoveEventState.Update, CameraMoveEventType.NEAR_CLIP_PLANE, false);
		}

		/// <summary>
		/// ValueToの完了通知
		/// </summary>
		public virtual void OnTweenNearClipPlaneEventComplete(float value)
		{
			SetNearClipPlane(value);
			UpdateTweenEvent(MoveEventState.Complete, CameraMoveEventType.NEAR_CLIP_PLANE, true);
		}

		/// <summary>
		/// 移動イベントを検知する為の更新処理
		/// </summary>
		/// <param name="moveEventState">イベントの種類</param>
		/// <param name="moveEventType">このクラスで定義しているイベントタイプ</param>
		/// <param name="completed">完了した場合はtrue</param>
		public override void UpdateTweenEvent(MoveEventState moveEventState, int moveEventType, bool completed, PartsInfo partsInfo = null)
		{
			// For the three camera IDs, work happens only when partsInfo is null, and a non-null
			// partsInfo is ignored for them. Each of these branches sets its flag to !completed
			// and then calls the matching hook with the value read back from the Unity camera.
			switch (moveEventType) {
			case CameraMoveEventType.FIELD_OF_VIEW: {
				//3Dでの視野角度の移動制御
				if (partsInfo == null) {
					// Start and Update arrive with completed = false and keep the flag true.
					// Complete arrives with true and clears it.
					f_fieldOfViewMoved = !completed;
					switch(moveEventState){
					case MoveEventState.Start:	OnFieldOfViewMoveStarted(GetFieldOfView());		break;
					case MoveEventState.Update:	OnFieldOfViewMoveUpdated(GetFieldOfView());		break;
					case MoveEventState.Complete:	OnFieldOfViewMoveCompleted(GetFieldOfView());	break;
					}
				}
				break;
				}

			case CameraMoveEventType.FAR_CLIP_PLANE:
				//3Dでの視錐台（far）の制御
				if (partsInfo == null) {
					f_farClipPlaneMoved = !completed;
					switch(moveEventState){
					case MoveEventState.Start:	OnFarClipPlaneMoveStarted(GetFarClipPlane());		break;
					case MoveEventState.Update:	OnFarClipPlaneMoveUpdated(GetFarClipPlane());		break;
					case MoveEventState.Complete:	OnFarClipPlaneMoveCompleted(GetFarClipPlane());	break;
					}
				}
				break;

			case CameraMoveEventType.NEAR_CLIP_PLANE:
				//3Dでの視錐台（near）の制御
				if (partsInfo == null) {
					f_nearClipPlaneMoved = !completed;
					switch(moveEventState){
					case MoveEventState.Start:	OnNearClipPlaneMoveStarted(GetNearClipPlane());		break;
					case MoveEventState.Update:	OnNearClipPlaneMoveUpdated(GetNearClipPlane());		break;
					case MoveEventState.Complete:	OnNearClipPlaneMoveCompleted(GetNearClipPlane());	break;
					}
				}
				break;

			default: {
				// IDs that are not camera IDs are handled by GraphicObject.
				base.UpdateTweenEvent(moveEventState, moveEventType, completed, partsInfo);
				break;
				}
			}
		}

		/// <summary>
		/// 指定した対象のTweenの移動を停止する。
		/// </summary>
		protected override void StopTween(GameObject targetObject, int moveEventType)
		{
			switch (moveEventType) {
			case CameraMoveEventType.FIELD_OF_VIEW:
			case CameraMoveEventType.NEAR_CLIP_PLANE:
			case CameraMoveEventType.FAR_CLIP_PLANE:
				// Tween.StopValueTo receives only the object, not the event type. All three camera
				// IDs reach it with the same argument.
				Tween.StopValueTo(targetObject);
				break;

			default:
				base.StopTween(targetObject, moveEventType);
				break;
			}
		}

		/// <summary>
		/// 3Dでの視野角度を指定した値まで指定した時間かけて移動させる
		/// </summary>
		protected virtual void PlayTweenFieldOfView(GameObject targetObject, float fromValue, float toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
		{
			Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
			// The target value comes before the start value here. Start and complete use the
			// shared callback names with FIELD_OF_VIEW as their argument, while each update goes
			// directly to OnTweenFieldOfViewEventUpdate, which writes the interpolated value.
			tweenInfo.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", CameraMoveEventType.FIELD_OF_VIEW, "OnTweenFieldOfViewEventUpdate", null, "OnTweenEventComplete", CameraMoveEventType.FIELD_OF_VIEW);
			Tween.PlayValueTo(targetObject, tweenInfo);
		}

		/// <summary>
		/// 3Dでの視錐台を指定した値まで指定した時間かけて移動させる
		/// </summary>
		protected virtual void PlayTweenFarClipPlane(GameObject targetObject, float fromValue, float toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
		{
			Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
			// Same layout as PlayTweenFieldOfView, with the far-plane update callback and
			// FAR_CLIP_PLANE as the event argument.
			tweenInfo.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", CameraMoveEventType.FAR_CLIP_PLANE, "OnTweenFarClipPlaneEventUpdate", null, "OnTweenEventComplete", CameraMoveEventType.FAR_CLIP_PLANE);
			Tween.PlayValueTo(targetObject, tweenInfo);
		}

		/// <summary>
		/// 3Dでの視錐台を指定した値まで指定した時間かけて移動させる
		/// </summary>
		protected virtual void PlayTweenNearClipPlane(GameObject targetObject, float fromValue, float toValue, int time, Mathf.InterpolationMode mode, Mathf.InterpolationLoopType loopType, int delay)
		{
			Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
			// Same layout as PlayTweenFieldOfView, with the near-plane update callback and
			// NEAR_CLIP_PLANE as the event argument.
			tweenInfo.SetParamOfValueTo(toValue, fromValue, time, mode, loopType, delay, "OnTweenEventStart", CameraMoveEventType.NEAR_CLIP_PLANE, "OnTweenNearClipPlaneEventUpdate", null, "OnTweenEventComplete", CameraMoveEventType.NEAR_CLIP_PLANE);
			Tween.PlayValueTo(targetObject, tweenInfo);
		}

		/// <summary>
		/// 視点のサイズ指定
		/// </summary>
		public void SetOrthographicSize(float size)
		{
			if (f_cameraOfUnityEngine != null) {
				// Half the visible height in world units, and it only matters while the camera is
				// orthographic.
				f_cameraOfUnityEngine.orthographicSize = size;
			}
		}

		/// <summary>
		/// 視点の取得.
		/// </summary>
		public float GetOrthographicSize()
		{
			return f_cameraOfUnityEngine.orthographicSize;
		}

		/// <summary>
		/// 視点からNearClippingPlaneまでの距離をセット
		/// 通常２Dだと、-1000に設定しておく。（カメラの後ろの画像も表示するため）
		/// 3Dだと0.1
		/// </summary>
		public void SetNearClipPlane(float near)
		{
			f_cameraOfUnityEngine.nearClipPlane = near;
		}

		/// <summary>
		/// カメラが取得するオブジェクトの一番近い物までの距離.
		/// </summary>
		public float GetNearClipPlane()
		{
			return f_cameraOfUnityEngine.nearClipPlane;
		}

		/// <summary>
		/// 視点からFarClippingPlaneまでの距離をセット
		/// カメラが取得する一番奥の位置(1000で2D)
		/// </summary>
		public void SetFarClipPlane(float far)
		{
			f_cameraOfUnityEngine.farClipPlane = far;
		}

		/// <summary>
		/// カメラが取得するオブジェクトの一番遠くまでの距離.
		/// </summary>
		public float GetFarClipPlane()
		{
			return f_cameraOfUnityEngine.farClipPlane;
		}

		/// <summary>
		/// カメラがどの位置を画面に表示するか.
		/// 0~1にXYを正規化して指定する
		/// 画面の(x , y)~(x + width , y + height)の範囲（左下が原点の相対値、原点が(0,0)で、(1,1)で右上角）をカメラが映す
		/// それ以外黒くする（表示しない）
		/// </summary>
		public void SetRect(float x , float y , float w , float h)
		{
			SetRect(new Rect(x , y , w , h));
		}

		public void SetRect(Rect rect)
		{
			// Unity's camera rect is in viewport fractions, where 0 to 1 covers the screen, and
			// the values are passed through unchanged.
			f_cameraOfUnityEngine.rect = rect;
		}

		public Rect GetRect()
		{
			return f_cameraOfUnityEngine.rect;
		}

		/// <summary>
		/// カメラがどの位置を画面に表示するか.
		/// ピクセルで指定する
		/// 画面の(x , y)~(x + width , y + height)の範囲をカメラが映す
		/// それ以外黒くする（表示しない）
		/// </summary>
		public void SetPixelRect(float x , float y , float w , float h)
		{
			SetPixelRect(new Rect(x , y , w , h));
		}

		public void SetPixelRect(Rect rect)
		{
			// Same area as SetRect, but given in screen pixels.
			f_cameraOfUnityEngine.pixelRect = rect;
		}

		public Rect GetPixelRect()
		{
			return f_cameraOfUnityEngine.pixelRect;
		}

		/// <summary>
		/// 表示の優先順位
		/// 値が大きい物が前面に表示される
		/// </summary>
		public void SetDepth(float depth)
		{
			// Unity draws cameras in ascending depth, so a higher value is drawn later and appears
			// in front.
			f_cameraOfUnityEngine.depth = depth;
		}

		/// <summary>
		/// 表示の優先順位.
		/// </summary>
		public float GetDepth()
		{
			return f_cameraOfUnityEngine.depth;
		}


		/// <summary>
		/// カメラを追従させるオブジェクトを設定
		/// </summary>
		public void SetHookGameObject(GameObject hookObject)
		{
			// Parenting makes the camera follow the object's transform. Assigning transform.parent
			// keeps the current world position, and null detaches the camera back to the scene
			// root.
			if (hookObject == null) {
				transform.parent	= null;
			} else {
				transform.parent	= hookObject.transform;
			}
		}
			
		/// <summary>
		/// Enable audio listener.
		/// </summary>
		public void EnableAudioListener()
		{
			f_audioListener.enabled = true;
		}

		/// <summary>
		/// Disable audio listener.
		/// </summary>
		public void DisableAudioListener()
		{
			f_audioListener.enabled = false;
		}

		/// <summary>
		/// Look at.
		/// </summary>
		public virtual void LookAt(Vector3 targetPoint)
		{
			// Uses world up as the up direction.
			LookAt(targetPoint, Vector3.up);
		}

		/// <summary>
		/// Look at, with the camera's top toward worldUp.
		/// </summary>
		public virtual void LookAt(Vector3 targetPoint, Vector3 worldUp)
		{
			transform.LookAt(targetPoint, worldUp);
			// Copies the new angles into f_rotation so the base class's stored rotation matches
			// the transform after the turn.
			f_rotation = transform.localEulerAngles;
		}

		/// <summary>
		/// 光線によるヒットしたオブジェクトを取得.
		/// </summary>
		public GameObject Raycast(float x , float y , float z)
		{
			return Raycast(new Vector3(x , y , z));
		}

		public GameObject Raycast(Vector3 position)
		{
			// Only the first call after each OnLateUpdate reset does a physics query. Later calls
			// return that stored result even for a different position.
			if (f_raycastUsed == false) {
				f_raycastUsed					= true;
				// Converts the world point to a screen point and casts the camera ray through that
				// pixel. The hit is the first collider along that line, which can lie in front of
				// the given point.
				Ray ray							= f_cameraOfUnityEngine.ScreenPointToRay(f_cameraOfUnityEngine.WorldToScreenPoint(position));

				RaycastHit hit;
				if (Physics.Raycast(ray , out hit , Mathf.Infinity)) {
					f_hitGameObject				= hit.collider.gameObject;
				}
			}

			return f_hitGameObject;
		}

		/// <summary>
		/// エフェクトの追加.
		/// </summary>
		/// <returns>追加したコンポーネント.</returns>
		public virtual BaseCameraEffect AddEffect(System.Type componentType)
		{
			// Returns an existing component of that type if there is one, so there is at most one
			// effect per type. The as cast gives null when componentType does not derive from
			// BaseCameraEffect.
			BaseCameraEffect component	= this.gameObject.GetComponent(componentType) as BaseCameraEffect;
			if (component == null) {
				return this.gameObject.AddComponent(componentType) as BaseCameraEffect;
			}

			return component;
		}

		/// <summary>
		/// エフェクトを取得する.
		/// </summary>
		/// <returns>The effect.</returns>
		/// <param name="componentType">Component type.</param>
		public virtual BaseCameraEffect GetEffect(System.Type componentType)
		{
			return this.gameObject.GetComponent(componentType) as BaseCameraEffect;
		}

		/// <summary>
		/// IRotationable.GetRotation().
		/// </summary>
		Vector3 IRotationable.GetRotation()
		{
			// Explicit interface implementation that forwards to the class's own GetRotation.
			return this.GetRotation();
		}
	}
}
