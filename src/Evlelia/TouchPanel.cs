/*
 * Tracks up to f_touchMax touches from UnityEngine.Input, one slot per fingerId, and derives a
 * two-finger pinch distance. OnUpdate runs only when a target camera is set. It resets every slot
 * to None, fills each slot whose fingerId is reported this frame, then updates the pinch state
 * from slots 0 and 1. Each filled slot gets status, screen point, camera-space position, previous
 * values and a frame count. SetTouchMax reallocates and clears all per-slot arrays.
 */
using UnityEngine;

namespace Evlelia {
public class TouchPanel : InputObject {

	//	enum
	public enum TouchStatus {
		None = 0,
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
		Out,
		Free = None,
	}

	//	class variable

	//	instance variable
	TouchStatus[] f_touchStatus;
	Vector2[] f_touchPoints;
	Vector2[] f_lastTouchPoints;
	Vector2[] f_touchBeganPoints;
	Vector2[] f_touchEndedPoints;
	Vector3[] f_touchPositions;
	Vector3[] f_lastTouchPositions;
	/// <summary>
	/// Frames a touch has spent Moved or Stationary since Began.
	/// </summary>
	int[] f_touchTimes;
	UnityEngine.Camera f_targetCamera;
	int f_touchMax = 1;
	bool f_pinching;
	/// <summary>
	/// Change in screen-pixel distance between slots 0 and 1 since the pinch started.
	/// </summary>
	float f_pinchDistance;
	float f_firstDistance;
	
	//	constructor
	public TouchPanel() {
	}

	//	class function

	//	instance function
	public override void OnAwake() {
		SetName("TouchPanel");
		InitTouchStatus();
	}

	public override void OnUpdate() {
		UnityEngine.Camera camera = f_targetCamera;
		// Without a camera nothing is updated, so all state keeps its last values.
		if(camera != null) {
			// The product orthographicScale*cameraScale is 2*orthographicSize/Screen.height, since
			// the viewport height cancels: world units per screen pixel.
			float orthographicScale = (camera.orthographicSize /(camera.rect.height / 2.0f));
			float cameraScale = camera.rect.height / Screen.height;

			for(int ii=0; ii<f_touchMax; ii++) {
				// Every slot starts each frame as None, so a finger not reported this frame reads
				// None.
				f_touchStatus[ii] = TouchPanel.TouchStatus.None;
			}
			if(UnityEngine.Input.touchCount > 0) {
				for(int ii=0; ii<f_touchMax; ii++) {
					int findFingerId = -1;
					int findTouchNo = -1;
					// A slot takes only the touch whose fingerId equals its index. A touch with
					// fingerId at or above f_touchMax is ignored, e.g. a second finger with id 1
					// when f_touchMax is 1.
					for(int jj=0; jj<UnityEngine.Input.touchCount; jj++) {
						//	マルチタッチの中から、あるタッチイベントを1つだけ取り出す
						Touch touch = UnityEngine.Input.GetTouch(jj);
						if(touch.fingerId == ii) {
							findFingerId = touch.fingerId;
							findTouchNo = jj;
							break;
						}
					}
					if(findFingerId == -1) {
						continue;
					}
					Touch inputTouch = UnityEngine.Input.GetTouch(findTouchNo);
					//	タッチ状態
					switch(inputTouch.phase) {
					case TouchPhase.Began:
						f_touchStatus[findFingerId] = Evlelia.TouchPanel.TouchStatus.Began;
						// The frame count restarts at Began, grows on Moved and Stationary, and is
						// left as is on Ended and Canceled.
						f_touchTimes[findFingerId] = 0;
						break;
					case TouchPhase.Moved:
						f_touchStatus[findFingerId] = Evlelia.TouchPanel.TouchStatus.Moved;
						f_touchTimes[findFingerId]++;
						break;
					case TouchPhase.Stationary:
						f_touchStatus[findFingerId] = Evlelia.TouchPanel.TouchStatus.Stationary;
						f_touchTimes[findFingerId]++;
						break;
					case TouchPhase.Ended:
						f_touchStatus[findFingerId] = Evlelia.TouchPanel.TouchStatus.Ended;
						break;
					case TouchPhase.Canceled:
						f_touchStatus[findFingerId] = Evlelia.TouchPanel.TouchStatus.Canceled;
						break;
					}
					//	タッチ座標
					Vector2 position = inputTouch.position;
					if(inputTouch.phase == TouchPhase.Began) {
						f_touchBeganPoints[findFingerId].Set(position.x, position.y);
					}
					if(inputTouch.phase == TouchPhase.Ended) {
						f_touchEndedPoints[findFingerId].Set(position.x, position.y);
					}
					// The previous point is copied before it is overwritten; at Began it is the
					// final point of the slot's previous touch.
					f_lastTouchPoints[findFingerId].Set(f_touchPoints[findFingerId].x, f_touchPoints[findFingerId].y);
					f_touchPoints[findFingerId].Set(position.x, position.y);
					//	スクリーン座標をカメラ座標に変換
					position.x = (position.x - Screen.width/2)*orthographicScale*cameraScale;
					position.y = (position.y - Screen.height/2)*orthographicScale*cameraScale;
					f_lastTouchPositions[findFingerId].Set(f_touchPositions[findFingerId].x, f_touchPositions[findFingerId].y, f_touchPositions[findFingerId].z);
					f_touchPositions[findFingerId].Set(position.x, position.y, 0.0f);
				}
			}

			//	ピンチ判定
			if(f_touchMax > 1) {
				if(!f_pinching) {
					//	ピンチ開始
					if(f_touchStatus[0] != TouchPanel.TouchStatus.None && f_touchStatus[1] != TouchPanel.TouchStatus.None) {
						Vector2 pos0 = f_touchPoints[0];
						Vector2 pos1 = f_touchPoints[1];
						f_firstDistance = Mathf.CalcDistance(pos0.x, pos0.y, pos1.x, pos1.y);
						f_pinching = true;
					}
					f_pinchDistance = 0.0f;
				} else {
					//	ピンチ実行中
					if(f_touchStatus[0] == TouchPanel.TouchStatus.None || f_touchStatus[1] == TouchPanel.TouchStatus.None) {
						//	ピンチ終了
						f_pinchDistance = 0.0f;
						f_pinching = false;
					} else {
						Vector2 pos0 = f_touchPoints[0];
						Vector2 pos1 = f_touchPoints[1];
						// The distance is 0 on the starting frame. Later frames give current minus
						// starting distance, e.g. 100 pixels apart at the start and 160 now gives
						// 60; it is negative when the fingers close.
						f_pinchDistance = Mathf.CalcDistance(pos0.x, pos0.y, pos1.x, pos1.y) - f_firstDistance;
						f_pinching = true;
					}
				}
			}
		}
	}

	public override void OnResume() {
		for(int ii=0; ii<f_touchMax; ii++) {
			if(f_touchStatus[ii] != TouchStatus.None && f_touchStatus[ii] != TouchStatus.Ended) {
				f_touchStatus[ii] = TouchStatus.Canceled;
			}
		}
	}

	private void InitTouchStatus() {
		// The new arrays start at None and zero vectors, so earlier touch data is discarded.
		f_touchStatus = new TouchStatus[f_touchMax];
		f_touchPoints = new Vector2[f_touchMax];
		f_lastTouchPoints = new Vector2[f_touchMax];
		f_touchBeganPoints = new Vector2[f_touchMax];
		f_touchEndedPoints = new Vector2[f_touchMax];
		f_touchPositions = new Vector3[f_touchMax];
		f_lastTouchPositions = new Vector3[f_touchMax];
		f_touchTimes = new int[f_touchMax];
		for(int ii=0; ii<f_touchMax; ii++) {
			f_touchPoints[ii] = Vector2.zero;
			f_lastTouchPoints[ii] = Vector2.zero;
			f_touchBeganPoints[ii] = Vector2.zero;
			f_touchEndedPoints[ii] = Vector2.zero;
			f_touchPositions[ii] = Vector3.zero;
			f_lastTouchPositions[ii] = Vector3.zero;
			f_touchTimes[ii] = 0;
		}
	}

	public void SetTargetCamera(UnityEngine.Camera targetCamera) {
		f_targetCamera = targetCamera;
	}

	public UnityEngine.Camera GetTargetCamera() {
		return f_targetCamera;
	}

	public Vector3 GetTouchPosition(int touchNo = 0) {
		// The index is clamped to 0..f_touchMax-1, so touchNo 5 with f_touchMax 2 reads slot 1.
		// The other slot getters clamp the same way.
		if(touchNo < 0) {
			touchNo = 0;
		} else
		if(touchNo >= f_touchMax) {
			touchNo = f_touchMax - 1;
		}
		return f_touchPositions[touchNo];
	}

	public Vector2 GetTouchPoint(int touchNo = 0) {
		if(touchNo < 0) {
			touchNo = 0;
		} else
		if(touchNo >= f_touchMax) {
			touchNo = f_touchMax - 1;
		}
		return f_touchPoints[touchNo];
	}

	public Vector3 GetLastTouchPosition(int touchNo = 0) {
		if(touchNo < 0) {
			touchNo = 0;
		} else
		if(touchNo >= f_touchMax) {
			touchNo = f_touchMax - 1;
		}
		return f_lastTouchPositions[touchNo];
	}

	public Vector2 GetLastTouchPoint(int touchNo = 0) {
		if(touchNo < 0) {
			touchNo = 0;
		} else
		if(touchNo >= f_touchMax) {
			touchNo = f_touchMax - 1;
		}
		return f_lastTouchPoints[touchNo];
	}

	public int GetTouchTime(int touchNo = 0) {
		if(touchNo < 0) {
			touchNo = 0;
		} else
		if(touchNo >= f_touchMax) {
			touchNo = f_touchMax - 1;
		}
		return f_touchTimes[touchNo];
	}

	public TouchStatus GetTouchStatus(int touchNo = 0) {
		// Unlike the other getters, this does not clamp, so an index outside 0..f_touchMax-1
		// throws IndexOutOfRangeException.
		return f_touchStatus[touchNo];
	}

	public bool IsPinching() {
		return f_pinching;
	}

	public float GetPinchDistance() {
		return f_pinchDistance;
	}

	public void SetTouchMax(int touchMax) {
		// Resets all slot arrays, but not f_pinching or the pinch distances.
		f_touchMax = touchMax;
		InitTouchStatus();
	}

	public int GetTouchMax() {
		return f_touchMax;
	}
}
}
