using System;
using UnityEngine;

namespace Evlelia {
	/// <summary>
	/// Orbits a camera around a target point. The camera sits at distance along angle in the XZ
	/// plane, at an absolute height, and looks at the point. The parameters are applied again on
	/// every update, so a followed object stays tracked as it moves.
	/// </summary>
	[Serializable]
	public class CameraController : Task {
		/// <summary>
		/// Passed with the start and complete callbacks of each tween so a handler can tell which
		/// parameter's move began or ended. There is one value per Move* method.
		/// </summary>
		public enum MoveEventType {
			TargetPoint,
			Distance,
			Angle,
			Height,
			FieldOfView,
			UpDirection
		}

		/// <summary>
		/// Serializable holder for the six camera parameters. Only the fieldOfView property clamps;
		/// the constructor and direct field writes store the value unclamped.
		/// </summary>
		[Serializable]
		public class Param {
			public Vector3 f_targetPoint = Vector3.zero;
			public float f_distance;
			public float f_angle;
			public float f_height;
			public float f_fieldOfView = 20f;
			public Vector3 f_upDirection = Vector3.up;

			public Param() {
			}

			public Param(Vector3 targetPoint, float distance, float angle, float height, float fieldOfView, Vector3 upDirection) {
				f_targetPoint = targetPoint;
				f_distance = distance;
				f_angle = angle;
				f_height = height;
				f_fieldOfView = fieldOfView;
				f_upDirection = upDirection;
			}

			public Vector3 targetPoint {
				get {
					return f_targetPoint;
				}

				set {
					f_targetPoint.Set(value.x, value.y, value.z);
				}
			}

			public float distance {
				get {
					return f_distance;
				}

				set {
					f_distance = value;
				}
			}

			public float angle {
				get {
					return f_angle;
				}

				set {
					f_angle = value;
				}
			}

			public float height {
				get {
					return f_height;
				}

				set {
					f_height = value;
				}
			}

			public float fieldOfView {
				get {
					return f_fieldOfView;
				}

				set {
					// Keeps the stored value within 1..179, so 0 becomes 1 and 200 becomes 179.
					f_fieldOfView = Mathf.Clamp(value, 1f, 179f);
				}
			}

			public Vector3 upDirection {
				get {
					return f_upDirection;
				}

				set {
					f_upDirection = value;
				}
			}
		}

		/// <summary>
		/// Writes through the properties here are applied on the next OnUpdate; the Set* methods
		/// apply them at once.
		/// </summary>
		public Param f_param = new Param();

		private Camera f_targetCamera;
		private GameObject f_targetObject;

		private bool f_targetPointMoved;
		private bool f_distanceMoved;
		private bool f_angleMoved;
		private bool f_heightMoved;
		private bool f_fieldOfViewMoved;
		private bool f_upDirectionMoved;
		/// <summary>
		/// Starts as a default Param. Restore before any Store therefore moves to target zero,
		/// distance 0, angle 0, height 0, field of view 20 and up direction Vector3.up.
		/// </summary>
		private Param f_storedParam = new Param();

		public CameraController() {
		}

		/// <summary>
		/// Overwrites every serialized value in f_param, so edits made to it before awake do not
		/// survive.
		/// </summary>
		public override void OnAwake() {
			ResetParam();
		}

		/// <summary>
		/// Applying every frame is what keeps the camera on a moving target object.
		/// </summary>
		public override void OnUpdate() {
			base.OnUpdate();
			UpdateParam();
		}

		/// <summary>
		/// Without a camera nothing is applied. The parameters are still kept and take effect once
		/// SetTarget supplies a camera.
		/// </summary>
		protected virtual void UpdateParam() {
			if (f_targetCamera != null) {
				float angle = f_param.angle;	// Evlelia.Mathf の Cos/Sin は度で受ける
				Vector3 targetPoint = f_param.targetPoint;
				
				if (f_targetObject != null) {
					// 追跡対象が存在する場合、誘導点を追跡対象からの相対座標とする
					targetPoint = f_targetObject.transform.position;
					targetPoint += f_param.targetPoint;
				}

				// Height is absolute world Y; targetPoint.y and the followed object's height do
				// not affect it. With the ResetParam values and degree angles, angle 270 and
				// distance 1 about the origin give Cos 0 and Sin -1, so the camera sits at (0, 1,
				// -1).
				f_targetCamera.SetFieldOfView(f_param.fieldOfView);
				//注視点centerとカメラとの距離をdistance変数として宣言し,カメラ位置座標xに加算.
				f_targetCamera.SetPosition(targetPoint.x + Mathf.Cos(angle) * f_param.distance,
										   f_param.height,
										   targetPoint.z + Mathf.Sin(angle) * f_param.distance);
				//カメラを注視点へ向ける
				f_targetCamera.LookAt(targetPoint, f_param.upDirection);
			}
		}

		/// <summary>
		/// 操作するカメラと追跡対象（無ければ null）を設定する
		/// </summary>
		public void SetTarget(Camera targetCamera, GameObject targetObject = null) {
			// Applies at once, so the camera snaps to the current parameters. A null targetObject
			// makes targetPoint absolute; otherwise targetPoint is an offset from that object's
			// position.
			f_targetCamera = targetCamera;
			f_targetObject = targetObject;
			UpdateParam();
		}

		// 各 Move* の値の遷移を受け取る
		public void OnTweenTargetPointEventUpdate(Vector3 value) { SetTargetPoint(value); }
		public void OnTweenDistanceEventUpdate(float value) { SetDistance(value); }
		public void OnTweenAngleEventUpdate(float value) { SetAngle(value); }
		public void OnTweenHeightEventUpdate(float value) { SetHeight(value); }
		public void OnTweenFieldOfViewEventUpdate(float value) { SetFieldOfView(value); }
		public void OnTweenUpDirectionEventUpdate(Vector3 value) { SetUpDirection(value); }

		/// <summary>
		/// Default view: one unit from the point at angle 270, one unit high, field of view 20.
		/// </summary>
		protected virtual void ResetParam() {
			f_param.targetPoint = Vector3.zero;
			f_param.distance = 1;
			f_param.angle = 270;
			f_param.height = 1;
			f_param.fieldOfView = 20f;
			f_param.upDirection = Vector3.up;
		}

		/// <summary>
		/// 誘導点の座標を設定する
		/// </summary>
		/// <param name="x"> X </param>
		/// <param name="y"> Y </param>
		/// <param name="z"> Z </param>
		public void SetTargetPoint(float x, float y, float z) {
			SetTargetPoint(new Vector3(x, y, z));
		}
		
		/// <summary>
		/// 誘導点の座標を設定する
		/// </summary>
		/// <param name="targetPoint"> 座標 </param>
		public void SetTargetPoint(Vector3 targetPoint) {
			f_param.targetPoint = targetPoint;
			UpdateParam();
		}
		
		/// <summary>
		/// 誘導点の座標を取得する
		/// </summary>
		/// <returns> 座標 </returns>
		public Vector3 GetTargetPoint() {
			return f_param.targetPoint;
		}

		/// <summary>
		/// カメラ位置としての誘導点からの距離を設定する
		/// </summary>
		/// <param name="distance"> 距離 </param>
		public void SetDistance(float distance) {
			f_param.distance = distance;
			UpdateParam();
		}

		/// <summary>
		/// カメラ位置としての誘導点からの距離を取得する
		/// </summary>
		/// <returns> 距離 </returns>
		public float GetDistance() {
			return f_param.distance;
		}

		/// <summary>
		/// カメラ位置としての誘導点から見た角度を設定する
		/// </summary>
		/// <param name="angle"> 角度 </param>
		public void SetAngle(float angle) {
			f_param.angle = angle;
			UpdateParam();
		}

		/// <summary>
		/// カメラ位置としての誘導点から見た角度を取得する
		/// </summary>
		/// <returns> 角度 </returns>
		public float GetAngle() {
			return f_param.angle;
		}

		/// <summary>
		/// カメラの高さを設定する
		/// </summary>
		/// <param name="height"> 高さ </param>
		public void SetHeight(float height) {
			f_param.height = height;
			UpdateParam();
		}

		/// <summary>
		/// カメラの高さを取得する
		/// </summary>
		/// <returns> 高さ </returns>
		public float GetHeight() {
			return f_param.height;
		}

		/// <summary>
		/// 視野角
		/// </summary>
		public void SetFieldOfView(float fieldOfView) {
			f_param.fieldOfView = fieldOfView;
			UpdateParam();
		}

		/// <summary>
		/// 視野角
		/// </summary>
		public float GetFieldOfView() {
			return f_param.fieldOfView;
		}

		/// <summary>
		/// ビュートップベクトルを設定する
		/// </summary>
		/// <param name="upDirection"> ビュートップベクトル </param>
		public void SetUpDirection(Vector3 upDirection) {
			f_param.upDirection = upDirection;
			UpdateParam();
		}

		/// <summary>
		/// ビュートップベクトルを取得する
		/// </summary>
		/// <returns> ビュートップベクトル </returns>
		public Vector3 GetUpDirection() {
			return f_param.upDirection;
		}

		/// <summary>
		/// カメラパラメータを保存する
		/// </summary>
		public virtual void Store() {
			// Copies the values, so later changes to f_param leave the stored set unchanged until
			// the next Store.
			f_storedParam.targetPoint = f_param.targetPoint;
			f_storedParam.distance = f_param.distance;
			f_storedParam.angle = f_param.angle;
			f_storedParam.height = f_param.height;
			f_storedParam.fieldOfView = f_param.fieldOfView;
			f_storedParam.upDirection = f_param.upDirection;
		}

		/// <summary>
		/// カメラパラメータを復帰する
		/// </summary>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間(ミリ秒) </param>
		public virtual void Restore(Mathf.InterpolationMode mode, int time) {
			// Goes through Move, so a time of 0 or less restores instantly.
			Move(f_storedParam.targetPoint, f_storedParam.distance,
				f_storedParam.angle, f_storedParam.height, f_storedParam.fieldOfView, f_storedParam.upDirection,
				mode, time);
		}

		/// <summary>
		/// カメラパラメータを移動する
		/// </summary>
		/// <param name="distance"> カメラ位置としての誘導点からの距離 </param>
		/// <param name="angle"> カメラ位置としての誘導点から見た角度 </param>
		/// <param name="height"> カメラの高さ </param>
		/// <param name="fieldOfView"> 視野角 </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間(ミリ秒) </param>
		public void Move(Vector3 targetPoint, float distance, float angle, float height, float fieldOfView, UnityEngine.Vector3 upDirection, Mathf.InterpolationMode mode, int time) {
			// Zero or negative time assigns all six values and applies them once. Otherwise each
			// parameter gets its own tween with the same mode and time, so the tweens end
			// together.
			if (time <= 0) {
				f_param.targetPoint = targetPoint;
				f_param.distance = distance;
				f_param.angle = angle;
				f_param.height = height;
				f_param.fieldOfView = fieldOfView;
				f_param.upDirection = upDirection;
				UpdateParam();
			} else {
				MoveTargetPoint(targetPoint, mode, time);
				MoveDistance(distance, mode, time);
				MoveAngle(angle, mode, time);
				MoveHeight(height, mode, time);
				MoveFieldOfView(fieldOfView, mode, time);
				MoveUpDirection(upDirection, mode, time);
			}
		}

		/// <summary>
		/// 誘導点の座標を移動する
		/// </summary>
		/// <param name="targetPoint"> 座標 </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveTargetPoint(Vector3 targetPoint, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			// With time of 0 or less, loopType and delay are ignored and the value is set
			// immediately.
			if (time <= 0) {
				SetTargetPoint(targetPoint);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				// The tween starts from the current value at call time. The update handler is
				// passed by name and sent to this gameObject, so renaming an OnTween*EventUpdate
				// method breaks its tween without a compile error.
				tweenInfo.SetParamOfValueTo(targetPoint,
										    f_param.targetPoint,
								  		    time, mode, loopType, delay,
								  		    "OnTweenEventStart", MoveEventType.TargetPoint,
									  	    "OnTweenTargetPointEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.TargetPoint);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}

		/// <summary>
		/// カメラ位置としての誘導点からの距離を移動する
		/// </summary>
		/// <param name="distance"> 距離 </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveDistance(float distance, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			if (time <= 0) {
				SetDistance(distance);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				tweenInfo.SetParamOfValueTo(distance,
				                            f_param.distance,
				                            time, mode, loopType, delay,
				                            "OnTweenEventStart", MoveEventType.Distance,
				                            "OnTweenDistanceEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.Distance);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}

		/// <summary>
		/// カメラ位置としての誘導点から見た角度を移動する
		/// </summary>
		/// <param name="angle"> 角度 </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveAngle(float angle, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			if (time <= 0) {
				SetAngle(angle);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				tweenInfo.SetParamOfValueTo(angle,
				                            f_param.angle,
				                            time, mode, loopType, delay,
				                            "OnTweenEventStart", MoveEventType.Angle,
				                            "OnTweenAngleEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.Angle);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}

		/// <summary>
		/// カメラの高さを移動する
		/// </summary>
		/// <param name="height"> 高さ </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveHeight(float height, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			if (time <= 0) {
				SetHeight(height);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				tweenInfo.SetParamOfValueTo(height,
				                            f_param.height,
				                            time, mode, loopType, delay,
				                            "OnTweenEventStart", MoveEventType.Height,
				                            "OnTweenHeightEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.Height);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}

		/// <summary>
		/// 視野角を移動する
		/// </summary>
		/// <param name="fieldOfView"> 視野角 </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveFieldOfView(float fieldOfView, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			if (time <= 0) {
				SetFieldOfView(fieldOfView);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				tweenInfo.SetParamOfValueTo(fieldOfView,
				                            f_param.fieldOfView,
				                            time, mode, loopType, delay,
				                            "OnTweenEventStart", MoveEventType.FieldOfView,
				                            "OnTweenFieldOfViewEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.FieldOfView);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}

		/// <summary>
		/// ビュートップベクトルを移動する
		/// </summary>
		/// <param name="upDirection"> ビュートップベクトル </param>
		/// <param name="mode"> 補間方法 </param>
		/// <param name="time"> 移動時間 </param>
		/// <param name="loopType"> ループタイプ </param>
		/// <param name="delay"> 遅延 </param>
		public void MoveUpDirection(Vector3 upDirection, Mathf.InterpolationMode mode, int time, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0) {
			if (time <= 0) {
				SetUpDirection(upDirection);
			} else {
				Tween.TweenInfo tweenInfo = new Tween.TweenInfo();
				tweenInfo.SetParamOfValueTo(upDirection,
				                            f_param.upDirection,
				                            time, mode, loopType, delay,
				                            "OnTweenEventStart", MoveEventType.UpDirection,
				                            "OnTweenUpDirectionEventUpdate", gameObject,
                                            "OnTweenEventComplete", MoveEventType.UpDirection);
				Tween.PlayValueTo(gameObject, tweenInfo);
			}
		}
	}
}
