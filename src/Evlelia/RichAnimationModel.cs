/*
 * Drives Unity Animators on a model loaded from a prefab. SetData instantiates the prefab as a
 * child named after the file, and each PartsInfo passed to OnPartsInfoToListAdded whose GameObject
 * carries an Animator gets an AnimatorInfo entry. Most play, pause, speed, time and parameter
 * calls find their target through GetAnimatorInfo, where an empty parts name means the entry for
 * the model root itself. Pausing works at two levels: OnPause switches every Animator off or back
 * on, but resuming skips entries paused one by one through PauseAnimation or StopAnimation.
 * Receive-parameter calls go through each entry's AnimationListener, with -1 meaning no value.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Evlelia
{

	public class RichAnimationModel : AnimationModel
	{
		/// <summary>
		/// One entry per part GameObject that has an Animator, in the order parts were reported;
		/// lookups by name return the first match, so this order decides between parts sharing a
		/// name.
		/// </summary>
		protected List<AnimatorInfo> f_animatorInfos = new List<AnimatorInfo>();
		/// <summary>
		/// AnimationListener on the root of the instantiated prefab, or null; it answers queries
		/// made without a parts name.
		/// </summary>
		AnimationListener f_animationListener;
		/// <summary>
		/// Speed last set on the root animator through SetAnimationSpeed with no parts name.
		/// </summary>
		float f_animationSpeed = 1.0f;

		/// <summary>
		/// Cached components of one animated part; animationPaused records a pause requested for
		/// this part alone, so that a global resume does not restart it.
		/// </summary>
		public class AnimatorInfo
		{
			public GameObject	gameObject;
			public Animator		animator;
			public AnimationListener	animationListener;
			public bool			animationPaused;
		}


		public RichAnimationModel() {
		}


		public override void OnAwake() {
			base.OnAwake();
			SetName("RichAnimationModel");
		}


		public override void OnUpdate() {
		}


		public override void OnLateUpdate() {
			base.OnLateUpdate();
		}


		/// <summary>
		/// Destroys this component's whole GameObject, and with it the instantiated prefab child
		/// parented under it.
		/// </summary>
		public override void Exit() {
			UnityEngine.Object.Destroy(gameObject);
		}


		/// <summary>
		/// Pausing disables every Animator whatever its own flag says; resuming re-enables only
		/// those whose animationPaused is false, so a part stopped with PauseAnimation(true) stays
		/// frozen after the game resumes. Null entries and entries without an Animator are skipped.
		/// </summary>
		public override void OnPause(bool paused) {
			base.OnPause(paused);

			if (paused) {
				foreach (var info in f_animatorInfos)
				{
					if (info != null) {
						if (info.animator != null) {
							info.animator.enabled = false;
						}
					}
				}
			}
			else {
				foreach (var info in f_animatorInfos)
				{
					if (info != null) {
						if (info.animator != null) {
							if (info.animationPaused == false) {
								info.animator.enabled = true;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// An empty name unloads: the current instance is destroyed and all part, collider,
		/// animation and animator records are cleared. Otherwise an instance is created only when
		/// none exists or the existing one was loaded under a different name; asking again for the
		/// name already loaded changes nothing.
		/// </summary>
		public override void SetData(string fileName) {
			if (string.IsNullOrEmpty(fileName)) {
				if (f_object != null) {
					UnityEngine.Object.Destroy(f_object);
					f_object = null;
					RemovePartsInfoAll();
					RemoveColliderInfoAll();
					RemoveAnimationInfo();
					RemoveAnimatorInfo();
				}
			}
			else {
				RsPrefab rsPrefab = resource.GetRsPrefab(fileName);
				// A missing prefab leaves fileObject null, which leads to the warning below and no
				// instance.
				GameObject fileObject = (rsPrefab == null) ? null : rsPrefab.GetGameObject();
				bool created = false;

				// 未生成.
				if (f_object == null) {
					// Records are cleared before creating, so no entry can point at parts of an
					// earlier instance.
					RemovePartsInfoAll();
					RemoveColliderInfoAll();
					RemoveAnimationInfo();
					RemoveAnimatorInfo();
					if (fileObject != null) {
						created = true;

						// 生成.
						f_object = Instantiate(fileObject, transform.localPosition, transform.rotation) as GameObject;
						// The copy is parented to this model and then given the prefab's own local
						// position, rotation and scale, so it sits relative to the model as the
						// prefab root was authored.
						f_object.transform.parent = transform;
						f_object.transform.localPosition = fileObject.transform.localPosition;
						f_object.transform.localRotation = fileObject.transform.localRotation;
						f_object.transform.localScale = fileObject.transform.localScale;
					}
					else {
						if (string.IsNullOrEmpty(fileName) == false) {
							DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
						}
					}
				}
				// 生成済み.
				else if (f_object.name != fileName) {
					// Switching to a different file: old records are dropped and the old instance
					// destroyed before the new one is made; if the new prefab is not found, the
					// model is left with no instance.
					RemovePartsInfoAll();
					RemoveColliderInfoAll();
					RemoveAnimationInfo();
					RemoveAnimatorInfo();

					// 前のやつは破棄してやり直し.
					if (f_object != null) {
						UnityEngine.Object.Destroy(f_object);
					}

					f_object = null;

					// 生成.
					if (fileObject != null) {
						created = true;

						// 作成.
						f_object = Instantiate(fileObject, transform.localPosition, transform.rotation) as GameObject;
						f_object.transform.parent = transform;
						f_object.transform.localPosition = fileObject.transform.localPosition;
						f_object.transform.localRotation = fileObject.transform.localRotation;
						f_object.transform.localScale = fileObject.transform.localScale;
					}
					else {
						if (string.IsNullOrEmpty(fileName) == false) {
							DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
						}
					}
				}

				// Post-setup runs only for a fresh instance. Naming it after fileName is what lets
				// the name comparison above recognise the same file next time; AddPartsInfo
				// registers the new object's parts, and the stored render target, color and alpha
				// are passed again to the new instance.
				if (created == true) {
					f_object.name = fileName;
					f_animationListener = f_object.GetComponent(typeof(AnimationListener)) as AnimationListener;
					AddPartsInfo(f_object, true);
					SetRenderTarget(f_renderTarget, true);
					SetColor(f_color);
					SetAlpha(f_color.a);
				}
			}
		}


		/// <summary>
		/// Hook for each part added to the parts list; AddAnimatorInfo ignores parts that have no
		/// Animator.
		/// </summary>
		protected override void OnPartsInfoToListAdded(PartsInfo partsInfo) {
			if (partsInfo != null) {
				if (partsInfo.gameObject != null) {
					AddAnimatorInfo(partsInfo.gameObject);
				}
			}
		}


		protected Animator GetAnimator(AnimatorInfo animatorInfo) {
			if (animatorInfo != null) {
				return animatorInfo.animator;
			}

			return null;
		}


		protected Animator GetAnimator(string animationObject = null, string parentName = null) {
			AnimatorInfo animatorInfo = GetAnimatorInfo(animationObject, parentName);
			if (animatorInfo != null) {
				return animatorInfo.animator;
			}

			return null;
		}
		

		/// <summary>
		/// A null entry falls back to the root listener rather than returning null.
		/// </summary>
		protected AnimationListener GetAnimationListener(AnimatorInfo animatorInfo) {
			if (animatorInfo != null) {
				return animatorInfo.animationListener;
			}

			return f_animationListener;
		}


		/// <summary>
		/// An empty name returns the root listener; a name that matches no entry returns null, not
		/// the root listener.
		/// </summary>
		protected AnimationListener GetAnimationListener(string animationObject = null, string parentName = null) {
			if (string.IsNullOrEmpty(animationObject) == false) {
				AnimatorInfo animatorInfo = GetAnimatorInfo(animationObject, parentName);
				if (animatorInfo != null) {
					return animatorInfo.animationListener;
				}
			}
			else {
				return f_animationListener;
			}

			return null;
		}
		
		
		/// <summary>
		/// Parts without an Animator are not recorded. The listener is optional and may be null;
		/// there is no duplicate check, so adding the same object twice gives two entries.
		/// </summary>
		public virtual void AddAnimatorInfo(GameObject gameObject) {
			Animator animator = gameObject.GetComponent(typeof(Animator)) as Animator;
			if (animator != null) {
				AnimatorInfo animatorInfo = new AnimatorInfo();
				animatorInfo.gameObject = gameObject;
				animatorInfo.animator = animator;
				animatorInfo.animationPaused = false;
				animatorInfo.animationListener = gameObject.GetComponent(typeof(AnimationListener)) as AnimationListener;
				f_animatorInfos.Add(animatorInfo);
			}
		}


		/// <summary>
		/// Null clears the whole list; otherwise only the given entry is removed, compared by
		/// reference.
		/// </summary>
		public virtual void RemoveAnimatorInfo(AnimatorInfo animatorInfo = null) {
			if (animatorInfo == null) {
				f_animatorInfos.Clear();
				f_animatorInfos.RemoveAll(e => e == null);
			}
			else {
				f_animatorInfos.Remove(animatorInfo);
				f_animatorInfos.RemoveAll(e => e == null);
			}
		}
		

		/// <summary>
		/// An index at or beyond Count yields null instead of throwing.
		/// </summary>
		public virtual AnimatorInfo GetAnimatorInfo(int index) {
			if (index < f_animatorInfos.Count) {
				return f_animatorInfos[index];
			}

			return null;
		}
		

		/// <summary>
		/// Name-only lookup with no parent filter.
		/// </summary>
		protected AnimatorInfo GetAnimatorInfo(string partsName) {
			if (f_animatorInfos != null) {
				return GetAnimatorInfo(partsName, null);
			}

			return null;
		}
	

		/// <summary>
		/// An empty parts name selects the entry whose GameObject is the loaded instance itself, or
		/// null if the root has no Animator. Otherwise the first entry with that exact name wins;
		/// when parentName is given, Object.FindParentObject(parentName, ...) must also return
		/// non-null for it.
		/// </summary>
		protected AnimatorInfo GetAnimatorInfo(string partsName, string parentName) {
			if (string.IsNullOrEmpty(partsName)) {
				return f_animatorInfos.Find(c => c.gameObject == f_object);	// パーツ名なしはモデル本体.
			}
			bool noparent = string.IsNullOrEmpty(parentName);
			foreach (var info in f_animatorInfos)
			{
				if (info.gameObject.name == partsName) {
					if ((noparent == true) ||
						((noparent == false) && (Object.FindParentObject(parentName, info.gameObject) != null))) {
						return info;
					}
				}
			}

			return null;
		}
		

		/// <summary>
		/// Returns false when the part has no entry or its Animator is missing. Clears the part's
		/// own pause flag and enables its Animator before firing the trigger and restarting.
		/// </summary>
		public virtual bool PlayAnimation(string animationName = null, bool restart = true, string partsName = null) {
			AnimatorInfo animatorInfo = GetAnimatorInfo(partsName);
			if (animatorInfo != null) {
				animatorInfo.animationPaused = false;
				Animator animator = animatorInfo.animator;

				if (animator != null) {
					animator.enabled = true;

					if (string.IsNullOrEmpty(animationName) == false) {
						// animationName is used as a trigger parameter name, not a state name.
						animator.SetTrigger(animationName);
					}

					if (restart == true) {
						AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
						// Restarting replays the state that layer 0 reports at this moment, from
						// normalized time 0.
						animator.Play(stateInfo.nameHash, 0, 0f);
					}

					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Stopping is the same as pausing: the Animator is switched off and the part's pause flag
		/// set; nothing is rewound.
		/// </summary>
		public override void StopAnimation(string partsName = null) {
			PauseAnimation(true, partsName);
		}


		/// <summary>
		/// The per-part flag set here is what OnPause checks when the game resumes.
		/// </summary>
		public override void PauseAnimation(bool paused, string partsName = null) {
			AnimatorInfo animatorInfo = GetAnimatorInfo(partsName);
			if (animatorInfo != null) {
				animatorInfo.animationPaused = paused;
				Animator animator = animatorInfo.animator;

				if (animator != null) {
					animator.enabled = (paused == true) ? false : true;
				}
			}
		}


		/// <summary>
		/// Asks the AnimationListener rather than the Animator: an empty name uses the root
		/// listener and a named part uses its own; no listener means false.
		/// </summary>
		public override bool IsAnimating(string partsName = null) {
			AnimationListener listener = GetAnimationListener(partsName, null);
			if (listener != null) {
				return listener.IsPlaying();
			}

			return false;
		}


		/// <summary>
		/// 指定したアニメステートハッシュ名が再生中かどうか.
		/// ※引数なしの標準版 Animator.IsPlaying() 拡張版.
		/// </summary>
		/// <param name="nameHash">アニメステートハッシュ.</param>
		/// <param name="partsName">パーツ名.</param>
		public bool IsAnimating(int nameHash, string partsName = null) {
			// A zero hash is treated as no argument and falls back to the listener check below. A
			// non-zero hash is true only when layer 0's current state hash equals it.
			if (nameHash != 0) {
				Animator animator = GetAnimator(partsName, null);
				if (animator != null) {
					AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
					if (stateInfo.nameHash != 0) {
						if (stateInfo.nameHash == nameHash) {
							return true;
						}
					}
				}

				return false;
			}

			// 引数なしの場合は、標準版 Animator.IsPlaying() 相当.
			return IsAnimating(partsName);
		}


		/// <summary>
		/// False both when no Animator is found and when one has no controller assigned.
		/// </summary>
		public bool ExistsAnimationController(string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return (animator.runtimeAnimatorController == null) ? false : true;
			}

			return false;
		}


		/// <summary>
		/// Nothing happens if the part has no Animator. Only a call without a parts name records
		/// the speed in f_animationSpeed.
		/// </summary>
		public void SetAnimationSpeed(float speed, string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				if (string.IsNullOrEmpty(partsName) == true) {
					f_animationSpeed = speed;
				}

				animator.speed = speed;
			}
		}

	
		public float GetAnimationSpeed(string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return animator.speed;
			}

			// A missing Animator reads as 0, the same value as a stopped speed.
			return 0f;
		}


		/// <summary>
		/// frame is a normalized state time, not a frame count: 0 is the start and 1 the end of one
		/// pass of the current state.
		/// </summary>
		public void SetAnimationFrame(float frame, string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
                animator.ForceStateNormalizedTime(frame);
            }
		}


		/// <summary>
		/// Returns layer 0's normalized time; for looping states the integer part counts completed
		/// loops, so 2.25 means a quarter of the way through the third pass.
		/// </summary>
		public float GetAnimationFrame(string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}

			return 0f;
		}


		/// <summary>
		/// Resets the received value on every entry's listener; the loop runs only while the base
		/// class's parts list exists.
		/// </summary>
		public virtual void ResetAnimationReceiveParam() {
			if (f_partsList != null) {
				foreach (var animatorInfo in f_animatorInfos)
				{
					ResetAnimationReceiveParam(animatorInfo);
				}
			}
		}


		/// <summary>受信パラメータ初期化.</summary>
		/// <remarks>int.ToStringでアニメーション経由のパラメータを変換した対象の返却値回収の為の処理.</remarks>
		protected virtual void ResetAnimationReceiveParam(AnimatorInfo animatorInfo) {
			if (animatorInfo != null) {
				// animatorInfo is non-null here, so this is the part's own listener, not the root
				// one; parts without a listener are skipped.
				AnimationListener listener = GetAnimationListener(animatorInfo);
				if (listener != null) {
					listener.InitReceiveParam();
				}
			}
		}


		/// <summary>受信パラメータ初期化.</summary>
		/// <remarks>int.ToStringでアニメーション経由のパラメータを変換した対象の返却値回収の為の処理.</remarks>
		public virtual void ResetAnimationReceiveParam(string partsName, string parentName = null) {
			// An empty name resets all entries; a name with no match does nothing.
			if (string.IsNullOrEmpty(partsName) == true) {
				ResetAnimationReceiveParam();
			}
			else {
				AnimatorInfo animatorInfo = GetAnimatorInfo(partsName, parentName);
				if (animatorInfo != null) {
					ResetAnimationReceiveParam(animatorInfo);
				}
			}
		}
		

		/// <summary>受信パラメータ取得.</summary>
		/// <remarks>int.ToStringでアニメーション経由のパラメータを変換した対象の返却値回収の為の処理.</remarks>
		public virtual int GetAnimationReceiveParam() {
			// Scans entries in list order and returns the first listener value other than -1; with
			// no entries or no value anywhere the result stays -1. For example, entries returning
			// -1, then 3, then 5 give 3.
			int param = -1;

			if (f_animatorInfos != null) {
				foreach (var animatorInfo in f_animatorInfos)
				{
					param = GetAnimationReceiveParam(animatorInfo);
					if (param != -1) {
						break;
					}
				}
			}

			return param;
		}


		/// <summary>受信パラメータ取得.</summary>
		/// <remarks>int.ToStringでアニメーション経由のパラメータを変換した対象の返却値回収の為の処理.</remarks>
		protected virtual int GetAnimationReceiveParam(AnimatorInfo animatorInfo) {
			if (animatorInfo != null) {
				AnimationListener listener = GetAnimationListener(animatorInfo);
				if (listener != null) {
					return listener.GetReceiveParam();
				}
			}

			return -1;
		}


		/// <summary>
		/// An empty name searches all entries; an unknown name gives -1.
		/// </summary>
		public virtual int GetAnimationReceiveParam(string partsName, string parentName = null) {
			if (string.IsNullOrEmpty(partsName) == true) {
				return GetAnimationReceiveParam();
			}
			else {
				AnimatorInfo animatorInfo = GetAnimatorInfo(partsName, parentName);
				if (animatorInfo != null) {
					return GetAnimationReceiveParam(animatorInfo);
				}
			}

			return -1;
		}


		/// <summary>int型パラメータ設定.</summary>
		public void SetAnimationConditionsOfInteger(string paramName, int value, string partsName = null, string parentName = null) {
			// Silently ignored when the part has no Animator; the same holds for the float and
			// bool setters below.
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				animator.SetInteger(paramName, value);
			}
		}


		/// <summary>int型パラメータ取得.</summary>
		public int GetAnimationConditionsOfInteger(string paramName, string partsName = null, string parentName = null) {
			// A missing Animator returns -1, which cannot be told apart from a stored -1.
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return animator.GetInteger(paramName);
			}

			return -1;
		}
		

		/// <summary>float型パラメータ設定.</summary>
		public void SetAnimationConditionsOfFloat(string paramName, float value, string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				animator.SetFloat(paramName, value);
			}
		}


		/// <summary>float型パラメータ取得.</summary>
		public float GetAnimationConditionsOfFloat(string paramName, string partsName = null, string parentName = null) {
			// A missing Animator yields 0.
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return animator.GetFloat(paramName);
			}

			return 0.0f;
		}


		/// <summary>bool型パラメータ設定.</summary>
		public void SetAnimationConditionsOfBool(string paramName, bool value, string partsName = null, string parentName = null) {
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				animator.SetBool(paramName, value);
			}
		}


		/// <summary>bool型パラメータ取得.</summary>
		public bool GetAnimationConditionsOfBool(string paramName, string partsName = null, string parentName = null) {
			// A missing Animator yields false.
			Animator animator = GetAnimator(partsName, parentName);
			if (animator != null) {
				return animator.GetBool(paramName);
			}

			return false;
		}


		/// <summary>アニメクリップ差し替え.</summary>
		/// <remarks>ランタイムでアニメーションクリップを差し替える場合に使用.</remarks>
		/// <param name="animationClip">差し替えアニメーションクリップ.</param>
		/// <param name="clipName">差し替え対象アニメーションクリップ名.</param>
		/// <param name="partsName">パーツ名.</param>
		public void ChangeAnimationClip(AnimationClip animationClip, string clipName, string partsName = null) {
			// Builds a new override controller over whatever controller is assigned now, replaces
			// the clip named clipName with animationClip and assigns the override. The part is
			// found by name only, without a parent filter.
			Animator animator = GetAnimator(partsName, null);
			if (animator != null) {
				AnimatorOverrideController overrideController = new AnimatorOverrideController();
				overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
				overrideController[clipName] = animationClip;
				animator.runtimeAnimatorController = overrideController;
			}
		}
	}
}
