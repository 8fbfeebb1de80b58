/*
 * Base for sprite-like graphic objects, adding per-finger touch tracking and a registry of
 * colliders on top of GraphicObject. Every late update, UpdateTouchStatus reads the touch panel,
 * runs HitTest for each finger and turns the raw states into this sprite's own states, calling the
 * OnTouch hooks that subclasses override. A touch counts only when it begins inside the sprite,
 * and since HitTest here always returns false, subclasses must supply it for touches to register.
 * Colliders on the root are kept in f_colliderInfos by type, while colliders on named parts are
 * read or added directly on the part.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	public abstract class Sprite : GraphicObject, IColorable, IPositionable, IRotationable, IScalable
	{
		public enum FlipMode
		{
			None = 0,
			MirrorH,
			MirrorV,
			Rotate,
		}

		public enum CenterPoint
		{
			None = 0,
			LeftTop,
			Top,
			RightTop,
			Left,
			Center,
			Right,
			LeftBottom,
			Bottom,
			RightBottom,
		}

		/// <summary>
		/// Pairs a collider with its type so that lookups by type need no GetComponent.
		/// </summary>
		[System.Serializable]
		public class ColliderInfo
		{
			public ColliderType type;
			public Collider collider;
		}

		protected FlipMode f_flipMode;
		protected CenterPoint f_centerPoint = CenterPoint.Center;
		protected bool f_touchEnabled;
		/// <summary>
		/// Number of touch slots the arrays are sized for; -1 forces them to be rebuilt on the next
		/// update.
		/// </summary>
		protected int f_touchDetectionMax = 1;
		/// <summary>
		/// Per-finger state as this sprite sees it, which differs from the panel's: a finger
		/// dragged off the sprite reads Out, and a release off the sprite reads Canceled.
		/// </summary>
		protected TouchPanel.TouchStatus[] f_touchStatus;
		/// <summary>
		/// True while a finger that began on this sprite is still down; Moved, Stationary and Ended
		/// are processed only for such fingers.
		/// </summary>
		protected bool[] f_touched;
		/// <summary>
		/// Index of the first finger touching this sprite, or -1; it is cleared only once that
		/// finger's panel state returns to None.
		/// </summary>
		protected int f_firstTouchNo = -1;
		protected Camera f_targetCamera;
		[SerializeField]
		protected List<ColliderInfo> f_colliderInfos = new List<ColliderInfo>();


		protected Sprite() {
		}


		public override void OnAwake() {
			base.OnAwake();
			SetName("Sprite");
		}


		public override void OnUpdate() {
			base.OnUpdate();
		}


		/// <summary>
		/// Touch states are refreshed once per frame, after the base late update.
		/// </summary>
		public override void OnLateUpdate() {
			base.OnLateUpdate();

			UpdateTouchStatus();
		}


		/// <summary>
		/// Destroys the separate f_gameObject, if any, before this component's own GameObject.
		/// </summary>
		public override void Exit() {
			if (f_gameObject != null) {
				UnityEngine.Object.Destroy(f_gameObject);
				f_gameObject = null;
			}
			UnityEngine.Object.Destroy(gameObject);
		}


		/// <summary>タッチイベントステータス更新.</summary>
		public virtual void UpdateTouchStatus() {
			// Nothing is tracked while touch is disabled, and the arrays keep their last values.
			if (f_touchEnabled == true) {
				// The arrays are rebuilt and reset to None whenever the panel's slot count differs
				// from their size or they have not been built yet.
				if ((f_touchDetectionMax == -1) || (f_touchDetectionMax != input.touchPanel.GetTouchMax()) ||
					(f_touchStatus == null) || (f_touched == null)) {
					f_touchDetectionMax = input.touchPanel.GetTouchMax();
					f_touched = new bool[f_touchDetectionMax];
					f_touchStatus = new TouchPanel.TouchStatus[f_touchDetectionMax];

					for (int i = 0; i < f_touchDetectionMax; i++) {
						f_touched[i] = false;
						f_touchStatus[i] = TouchPanel.TouchStatus.None;
					}
				}

				// タッチイベントステータス更新.
				for (int i = 0; i < input.touchPanel.GetTouchMax(); i++) {
					// ローレベルタッチパネルのタッチ状態を取得.
					TouchPanel.TouchStatus hardStatus = input.touchPanel.GetTouchStatus(i);

					switch (hardStatus) {
						// A finger slot going idle resets its state; if it held the first touch,
						// the next Began on the sprite becomes the first.
						case TouchPanel.TouchStatus.None: {
							if (f_firstTouchNo == i) {
								f_firstTouchNo = -1;
							}

							f_touchStatus[i] = TouchPanel.TouchStatus.None;
							f_touched[i] = false;
						}
						break;

						// Only a hit marks the finger as touched; a finger that begins outside is
						// left unmarked, and the later cases ignore it even if it slides onto the
						// sprite.
						case TouchPanel.TouchStatus.Began: {
							// タッチ開始.
							if (HitTest(input.touchPanel.GetTouchPosition(i))) {
								f_touched[i] = true;
							}

							if (f_touched[i] == true) {
								if (f_firstTouchNo == -1) {
									f_firstTouchNo = i;
								}

								f_touchStatus[i] = TouchPanel.TouchStatus.Began;

								// タッチ開始通知.
								OnTouchBegan(i);
							}
						}
						break;

						// Out is reported every frame the finger stays outside; the finger stays
						// touched, so moving back inside reports Moved again.
						case TouchPanel.TouchStatus.Moved: {
							// タッチ中.
							if (f_touched[i] == true) {
								if (HitTest(input.touchPanel.GetTouchPosition(i))) {
									f_touchStatus[i] = TouchPanel.TouchStatus.Moved;

									// タッチ中通知.
									OnTouchMoved(i);
								}
								else {
									f_touchStatus[i] = TouchPanel.TouchStatus.Out;

									// タッチ領域外通知.
									OnTouchOut(i);
								}
							}
						}
						break;

						case TouchPanel.TouchStatus.Stationary: {
							// タッチ中.(動きなし).
							if (f_touched[i] == true) {
								if (HitTest(input.touchPanel.GetTouchPosition(i))) {
									f_touchStatus[i] = TouchPanel.TouchStatus.Stationary;

									// タッチ中通知.
									OnTouchStationary(i);
								}
								else {
									f_touchStatus[i] = TouchPanel.TouchStatus.Out;

									// タッチ領域外通知.
									OnTouchOut(i);
								}
							}
						}
						break;

						// Panel Ended and Canceled are handled alike: the sprite reports Ended if
						// the finger lifts inside and Canceled if outside, then releases the
						// finger. The state keeps that value until the panel slot returns to None.
						case TouchPanel.TouchStatus.Ended:
						case TouchPanel.TouchStatus.Canceled: {
							// タッチ終了/キャンセル.
							if (f_touched[i] == true) {
								if (HitTest(input.touchPanel.GetTouchPosition(i))) {
									f_touchStatus[i] = TouchPanel.TouchStatus.Ended;

									// タッチ終了通知.
									OnTouchEnded(i);
								}
								else {
									f_touchStatus[i] = TouchPanel.TouchStatus.Canceled;

									// タッチ領域外キャンセル通知.
									OnTouchCanceled(i);
								}

								f_touched[i] = false;
							}
						}
						break;
					}
				}
			}
		}


		public virtual void SetData() {
		}


		public virtual void SetData(string fileName) {
		}


		public virtual void SetFlipMode(FlipMode flipMode) {
			f_flipMode = flipMode;
		}


		public virtual FlipMode GetFlipMode() {
			return f_flipMode;
		}


		public virtual bool HitTest(Vector3 testPoint) {
			return HitTest(testPoint.x, testPoint.y, testPoint.z);
		}


		/// <summary>
		/// The default never hits, so no touch can begin until a subclass overrides this.
		/// </summary>
		public virtual bool HitTest(float x, float y, float z) {
			return false;
		}

	
		/// <summary>
		/// camera may be null; it is only stored here.
		/// </summary>
		public virtual void EnableTouch(Camera camera = null) {
			f_touchEnabled = true;
			f_targetCamera = camera;
		}


		/// <summary>
		/// Stops updates but leaves the last states in place, so GetTouchStatus keeps returning
		/// them.
		/// </summary>
		public virtual void DisableTouch() {
			f_touchEnabled = false;
		}


		public virtual bool IsTouchEnabled() {
			return f_touchEnabled;
		}


		/// <summary>
		/// With -1, returns the state of the first finger that touched the sprite, or None if there
		/// is none. Indices at or past the slot count, or arrays not yet built, also give None.
		/// </summary>
		public virtual TouchPanel.TouchStatus GetTouchStatus(int touchNo = -1) {
			if ((f_touchDetectionMax <= 0) || (f_touchStatus == null)) {
				return TouchPanel.TouchStatus.None;
			}

			if (touchNo == -1) {
				if ((f_firstTouchNo == -1) || (f_firstTouchNo >= f_touchDetectionMax)) {
					return TouchPanel.TouchStatus.None;
				}

				return f_touchStatus[f_firstTouchNo];
			}
			else if (touchNo >= f_touchDetectionMax) {
				return TouchPanel.TouchStatus.None;
			}

			return f_touchStatus[touchNo];
		}


		protected virtual void OnTouchBegan(int touchNo) {
		}


		protected virtual void OnTouchMoved(int touchNo) {
		}


		protected virtual void OnTouchStationary(int touchNo) {
		}


		protected virtual void OnTouchOut(int touchNo) {
		}


		protected virtual void OnTouchEnded(int touchNo) {
		}


		protected virtual void OnTouchCanceled(int touchNo) {
		}


		/// <summary>
		/// Registers the first Box, Sphere, Capsule and Mesh collider found on gameObject, one
		/// entry for each type present.
		/// </summary>
		protected virtual void BindColliderAll(GameObject gameObject) {
			Collider collider = null;

			// BoxCollider
			collider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
			if (collider != null) {
				AddColliderInfo(ColliderType.Box, collider);
			}

			// SphereCollider
			collider = gameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;
			if (collider != null) {
				AddColliderInfo(ColliderType.Sphere, collider);
			}

			// CapsuleCollider
			collider = gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
			if (collider != null) {
				AddColliderInfo(ColliderType.Capsule, collider);
			}

			// MeshCollider
			collider = gameObject.GetComponent(typeof(MeshCollider)) as MeshCollider;
			if (collider != null) {
				AddColliderInfo(ColliderType.Mesh, collider);
			}
		}


		protected virtual void AddColliderInfo(ColliderType type, Collider collider) {
			ColliderInfo colliderInfo = new ColliderInfo();
			colliderInfo.collider = collider;
			colliderInfo.type = type;
			f_colliderInfos.Add(colliderInfo);
		}


		/// <summary>
		/// First registered entry of the type, or null.
		/// </summary>
		protected virtual ColliderInfo GetColliderInfo(ColliderType type) {
			return f_colliderInfos.Find(c => c.type == type);
		}

		
		/// <summary>
		/// Removes only the first entry of that type; the collider component itself stays on its
		/// object.
		/// </summary>
		protected virtual void RemoveColliderInfo(ColliderType type) {
			ColliderInfo colliderInfo = f_colliderInfos.Find(c => c.type == type);
			if (colliderInfo != null) {
				f_colliderInfos.Remove(colliderInfo);
				f_colliderInfos.RemoveAll(e => e == null);
				colliderInfo = null;
			}
		}
		
		
		protected virtual void RemoveColliderInfoAll() {
			f_colliderInfos.Clear();
			f_colliderInfos.RemoveAll(e => e == null);
		}
		

		/// <summary>
		/// With a parts name, the collider is read straight from the part's components and the
		/// registry is not used; without one, the registry entry for the root is returned. Null
		/// when the part or the collider is missing.
		/// </summary>
		public virtual Collider GetCollider(ColliderType type, string partsName = null, string parentName = null) {
			if (string.IsNullOrEmpty(partsName) == false) {
				GameObject partsGameObject = GetParts(partsName, parentName);
				if (partsGameObject != null) {
					switch (type) {
						case ColliderType.Box:		return partsGameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
						case ColliderType.Sphere:	return partsGameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;
						case ColliderType.Capsule:	return partsGameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
						case ColliderType.Mesh:		return partsGameObject.GetComponent(typeof(MeshCollider)) as MeshCollider;
					}
				}
			}
			else {
				ColliderInfo colliderInfo = GetColliderInfo(type);
				if (colliderInfo != null) {
					return colliderInfo.collider;
				}
			}

			return null;
		}


		/// <summary>
		/// For a part, a component is added on every call and is not registered. For the root, a
		/// collider is added to this component's GameObject and registered only if no entry of that
		/// type exists, so repeated calls add at most one per type.
		/// </summary>
		public virtual void AddCollider(ColliderType type, string partsName = null, string parentName = null) {
			if (string.IsNullOrEmpty(partsName) == false) {
				GameObject partsGameObject = GetParts(partsName, parentName);
				if (partsGameObject != null) {
					switch (type) {
						case ColliderType.Box:		partsGameObject.AddComponent(typeof(BoxCollider));		break;
						case ColliderType.Sphere:	partsGameObject.AddComponent(typeof(SphereCollider));	break;
						case ColliderType.Capsule:	partsGameObject.AddComponent(typeof(CapsuleCollider));	break;
						case ColliderType.Mesh:		partsGameObject.AddComponent(typeof(MeshCollider));		break;
					}
				}
			}
			else {
				ColliderInfo colliderInfo = GetColliderInfo(type);
				if (colliderInfo == null) {
					Collider collider = null;

					switch (type) {
						case ColliderType.Box:		collider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;			break;
						case ColliderType.Sphere:	collider = gameObject.AddComponent(typeof(SphereCollider)) as SphereCollider;	break;
						case ColliderType.Capsule:	collider = gameObject.AddComponent(typeof(CapsuleCollider)) as CapsuleCollider;	break;
						case ColliderType.Mesh:		collider = gameObject.AddComponent(typeof(MeshCollider)) as MeshCollider;		break;
					}

					if (collider != null) {
						AddColliderInfo(type, collider);
					}
				}
			}
		}


		public virtual void SetSize(float width, float height) {
			f_size.x = width;
			f_size.y = height;
		}


		/// <summary>
		/// An empty parts name resizes the sprite itself; an unknown part changes nothing.
		/// </summary>
		public virtual void SetSize(float width, float height, string partsName, string parentName = null) {
			if (string.IsNullOrEmpty(partsName)) {
				SetSize(width, height);
			}
			else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetSize(width, height, partsInfo);
				}
			}
		}


		/// <summary>
		/// A null part falls back to the sprite's own size.
		/// </summary>
		public virtual void SetSize(float width, float height, PartsInfo partsInfo) {
			if (partsInfo != null) {
			}
			else {
				SetSize(width, height);
			}
		}


		/// <summary>
		/// Acts only on the first Collider found on f_gameObject.
		/// </summary>
		public override void EnableCollider() {
			Collider collider = f_gameObject.GetComponent<Collider>();
			if (collider != null) {
				collider.enabled = true;
			}
		}


		public override void EnableCollider(PartsInfo partsInfo) {
			if (partsInfo == null) {
				EnableCollider();
			}
			else {
				Collider collider = partsInfo.gameObject.GetComponent<Collider>();
				if (collider != null) {
					collider.enabled = true;
				}
			}
		}


		public override void DisableCollider() {
			Collider collider = f_gameObject.GetComponent<Collider>();
			if (collider != null) {
				collider.enabled = false;
			}
		}


		public override void DisableCollider(PartsInfo partsInfo) {
			if (partsInfo == null) {
				DisableCollider();
			}
			else {
				Collider collider = partsInfo.gameObject.GetComponent<Collider>();
				if (collider != null) {
					collider.enabled = false;
				}
			}
		}


		/// <summary>
		/// The explicit interface members forward to the inherited GetRotation and GetScale.
		/// </summary>
		Vector3 IRotationable.GetRotation() {
			return GetRotation();
		}


		Vector3 IScalable.GetScale() {
			return GetScale();
		}
	}
}
