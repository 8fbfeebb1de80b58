/*
 * Loads a prefab as a child of this model and plays clips on its legacy Animation component from a
 * queue of requests. SetData creates or replaces the child and caches its Animation component. The
 * PlayAnimation overloads fill f_animationInfos and start the entry at f_animationPlayCounter.
 * Each OnUpdate calls UpdateAnimation, which moves on to the next entry once the current one has
 * stopped playing. A play call can only succeed after SetData has loaded a prefab that carries an
 * Animation component.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Evlelia;

namespace Evlelia
{
/// <summary>
/// アニメーションモデルクラス
/// </summary>
public class AnimationModel : Model
{
	private const string		SHADER_COLOR_PROPERTY_NAME_DEFAULT		= "_Color";
	private const string		SHADER_COLOR_PROPERTY_NAME_MATERIAL		= "_MaterialColor";
	private const string		SHADER_INTENSITY_PROPERTY_NAME_DEFAULT	= "_MainTexInetnsity";

	// ============================================
	// アニメーション情報
	// ============================================
	public enum AnimationWrapMode : int
	{
		/// <summary>
		/// Each member takes its number straight from Unity's WrapMode, so the casts in
		/// PlayAnimation, SetWrapMode and SetAnimationWrapMode map one to one.
		/// </summary>
		Default				= (int)UnityEngine.WrapMode.Default,
		Once				= (int)UnityEngine.WrapMode.Once,
		Loop				= (int)UnityEngine.WrapMode.Loop,
		PingPong			= (int)UnityEngine.WrapMode.PingPong,
		ClampForever		= (int)UnityEngine.WrapMode.ClampForever,
	}

	/// <summary>
	/// Each member takes its number straight from Unity's PlayMode, so the value can be cast and
	/// passed to Animation.Play or CrossFade.
	/// </summary>
	public enum AnimationPlayMode : int
	{
		StopSameLayer		= (int)UnityEngine.PlayMode.StopSameLayer,
		StopAll				= (int)UnityEngine.PlayMode.StopAll,
	};

	/// <summary>
	/// アニメーション情報クラス
	/// </summary>
	public class AnimationInfo
	{
		public string					animationName;			// アニメーション名
		public AnimationWrapMode		animationWapMode;		// アニメーションラップモード
		public AnimationPlayMode		animationPlayMode;		// アニメーション再生モード
		/// <summary>
		/// Counted in frames, not seconds: PlayAnimation divides it by Application.targetFrameRate,
		/// and zero or less plays without a crossfade.
		/// </summary>
		public int						clossFadeTime;			// クロスフェードにかける時間
		/// <summary>
		/// When false, PlayAnimation starts the state at its full length with speed -1, so the clip
		/// runs backwards.
		/// </summary>
		public bool						directionForward = true;// 順再生(true)・逆再生(false)
	}

	// ============================================
	// フィールド
	// ============================================
	protected UnityEngine.Animation	f_animations = null;				// アニメーションデータ格納用

	/// <summary>
	/// Set only after a play call starts a clip, and cleared by StopAnimation; IsAnimating() with
	/// no name checks this clip.
	/// </summary>
	protected string				f_animationName = string.Empty;		// 現在再生中のアニメーション名

	/// <summary>
	/// Written only when the model's own animation is paused, not when a named part is paused.
	/// </summary>
	protected bool					f_animationPaused = false;			// アニメーションを一時停止しているか

	/// <summary>
	/// Index into f_animationInfos of the entry being played; UpdateAnimation moves it forward and
	/// the immediate play calls reset it to 0.
	/// </summary>
	protected int					f_animationPlayCounter = 0;			// 再生中のアニメーションINDEX

	/// <summary>
	/// Queue of clip requests, played in list order, one entry at a time, by UpdateAnimation.
	/// </summary>
	protected System.Collections.Generic.List<AnimationInfo>
									f_animationInfos = new System.Collections.Generic.List<AnimationInfo>();

	
	public override void OnAwake()
	{
		base.OnAwake();

		SetName("AnimationModel");
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		UpdateAnimation();
	}

	public override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}

	public override void OnPause(bool paused)
	{
		base.OnPause(paused);

		// Passes no part name, so pausing the model also records the state in f_animationPaused.
		PauseAnimation(paused);
	}

	public override void Exit()
	{
		// Destroys the whole host GameObject, not only the loaded child in f_object.
		Destroy(gameObject);
	}

	public override void SetData(string fileName)
	{
		// An empty name unloads: it destroys the child and drops every cached part, collider and
		// queued animation.
		if (string.IsNullOrEmpty(fileName))
		{
			// ファイル名の指定がない場合、表示を削除する
			if (f_object != null)
			{
				Destroy(f_object);
				f_object = null;
				f_animations = null;
				f_animationPlayCounter = 0;
				RemovePartsInfoAll();
				RemoveColliderInfoAll();
				RemoveAnimationInfo();
			}

			return;
		}

		// The prefab is looked up before the branches, so both the first load and the replacement
		// use the same resource.
		RsPrefab rsPrefab = resource.GetRsPrefab(fileName);
		GameObject prefab = (rsPrefab != null) ? rsPrefab.GetGameObject() : null;

		bool loaded = false;

		if (f_object == null)
		{
			RemovePartsInfoAll();
			RemoveColliderInfoAll();
			RemoveAnimationInfo();

			// まだ表示されていない場合は、ロードし表示する
			if (prefab != null)
			{
				loaded = true;

				// 生成する
				f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
				// The local position, rotation and scale are copied from the prefab after
				// parenting, so the child keeps the prefab's own offset relative to this model.
				f_object.transform.parent = transform;
				// Null when the prefab has no Animation component; every play, stop and query
				// method then returns early or gives false.
				f_animations = f_object.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;

				// 位置調整
				f_object.transform.localPosition	= prefab.transform.localPosition;	// ワールド座標でも、localPositionを0にしたい
				f_object.transform.localRotation	= prefab.transform.localRotation;
				f_object.transform.localScale		= prefab.transform.localScale;
			}
			else if (string.IsNullOrEmpty(fileName) == false)
			{
				// ファイルが読み込めてない
				DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
			}
		}
		else if (f_object.name != fileName)
		{
			RemovePartsInfoAll();
			RemoveColliderInfoAll();
			RemoveAnimationInfo();

			// ファイル名が違う場合、削除してから表示し直す
			if (f_object != null)
			{
				Destroy(f_object);
			}
			f_object = null;

			// 表示する
			if (prefab != null)
			{
				loaded = true;

				// 生成する
				f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
				f_object.transform.parent = transform;
				f_animations = f_object.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;

				// 位置調整
				f_object.transform.localPosition	= prefab.transform.localPosition;	// ワールド座標でも、localPositionを0にしたい
				f_object.transform.localRotation	= prefab.transform.localRotation;
				f_object.transform.localScale		= prefab.transform.localScale;
			}
			else if (string.IsNullOrEmpty(fileName) == false)
			{
				// ファイルが読み込めてない
				DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
			}
		}

		// Parts and render target are registered only after a new child was created, not when the
		// same file was requested again.
		if (loaded == true)
		{
			f_object.name = fileName;
			AddPartsInfo(f_object, inChild:true);
			SetRenderTarget(f_renderTarget, inChild:true);
		}
	}

	/// <summary>
	/// アニメーションを取得する
	/// </summary>
	/// <param name="partsName">パーツ名</param>
	/// <returns></returns>
	protected UnityEngine.Animation GetAnimation(string partsName = null)
	{
		// A named part is searched for on its own; if it is not found the result is null, with no
		// fallback to the model's animation.
		if (string.IsNullOrEmpty(partsName) == false)
		{
			GameObject parts = GetParts(partsName);
			if (parts != null)
			{
				return parts.GetComponent(typeof(UnityEngine.Animation)) as UnityEngine.Animation;
			}
			else
			{
				return null;
			}
		}

		return f_animations;
	}

	protected bool PlayAnimation(AnimationInfo animationInfo)
	{
		if (animationInfo != null)
		{
			string						animationName		= animationInfo.animationName;
			AnimationModel.AnimationWrapMode		animationWrapMode	= animationInfo.animationWapMode;
			bool						directionForward	= animationInfo.directionForward;
			AnimationModel.AnimationPlayMode		animationPlayMode	= animationInfo.animationPlayMode;
			int							animationCrossFadeTime	= animationInfo.clossFadeTime;		// クロスフェードにかける時間

			if (f_animations != null)
			{
				// Checks the name against the states of the cached component; an unknown name only
				// logs a warning and returns false, which lets UpdateAnimation skip to the next
				// entry.
				if (ExistsAnimation(animationName) == true)
				{
					// アニメーションを再生する
					if (directionForward == true)
					{
						// 順方向再生設定
						f_animations[animationName].time			= 0;
						f_animations[animationName].speed			= 1;
						f_animations[animationName].wrapMode		= (UnityEngine.WrapMode)animationWrapMode;
					}
					else
					{
						// 逆方へ設定
						f_animations[animationName].time			= f_animations[animationName].length;
						f_animations[animationName].speed			= -1;
						f_animations[animationName].wrapMode		= (UnityEngine.WrapMode)animationWrapMode;
					}
					// Direct play reports success only if Animation.Play returns true, and
					// OnAnimationStart fires only then.
					if (animationCrossFadeTime <= 0)
					{
						// animationCrossFadeTimeの指定が無い場合は直アニメーション再生
						if (f_animations.Play(animationName, (UnityEngine.PlayMode)animationPlayMode) == true)
						{
							// アニメーション再生開始
							OnAnimationStart(animationName);

							f_animationName = animationName;
							return true;
						}
					}
					else
					{
						// animationCrossFadeTimeの指定がある場合は、クロスフェードにかける時間を指定して再生
						float fadeLength = (float)animationCrossFadeTime / (float)Application.targetFrameRate;

						f_animations.CrossFade(animationName, fadeLength, (UnityEngine.PlayMode)animationPlayMode);
						f_animationName = animationName;

						// アニメーション再生開始
						OnAnimationStart(animationName);

						// Only this branch also sets the component-wide wrap mode; the direct
						// branch sets only the wrap mode of this clip's state.
						SetWrapMode(animationWrapMode);
						return true;
					}
				}
				else
				{
					DebugWarning("[WARNING] Animation is not loaded! <" + animationName + ">");
				}
			}
		}

		return false;
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="animationNames">アニメーション名配列</param>
	/// <param name="directionForward">順再生時はtrue,逆再生時はfalse</param>
	/// <param name="lastLoop">最後の再生をループするか</param>
	/// <param name="immediately">既存のアニメーションをすべて破棄するか</param>
	/// <returns></returns>
	public bool PlayAnimation(string[] animationNames, bool directionForward = true, bool lastLoop = false, bool immediately = true)
	{
		// With immediately true the queue is emptied and the first new entry plays now; with false
		// the names are appended behind any queued entries and play later from UpdateAnimation,
		// and the call returns false.
		if (immediately == true)
		{
			f_animationPlayCounter = 0;
			RemoveAnimationInfo();
		}

		AnimationModel.AnimationWrapMode loop = AnimationModel.AnimationWrapMode.Once;

		for (int i = 0; i < animationNames.Length; i++)
		{
			// Every entry is queued as Once except the last, which becomes Loop when lastLoop is
			// set; a looping state keeps playing, so the queue stays on it.
			if (i == animationNames.Length - 1 && lastLoop)
			{
				loop = AnimationModel.AnimationWrapMode.Loop;
			}

			// Array entries always use StopSameLayer and a crossfade of 5 frames.
			AddAnimationInfo(animationNames[i], loop, directionForward, AnimationModel.AnimationPlayMode.StopSameLayer, 5);
		}

		if (immediately == true)
		{
			AnimationInfo animationInfo = GetAnimationInfo(f_animationPlayCounter);

			if (animationInfo != null)
			{
				return PlayAnimation(animationInfo);
			}
		}
		else
		{
			return false;
		}

		return false;
	}

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="animationName">アニメーション名</param>
	/// <param name="animationWapMode">アニメーションラップモード</param>
	/// <param name="directionForward">順再生時はtrue,逆再生時はfalse</param>
	/// <param name="animationPlayMode">アニメーション再生モード</param>
	/// <param name="clossFadeTime">クロスフェードにかける時間</param>
	/// <param name="immediately">既存のアニメーションをすべて破棄するか</param>
	/// <returns></returns>
	public bool PlayAnimation(string animationName, AnimationModel.AnimationWrapMode animationWapMode = AnimationWrapMode.Default, bool directionForward = true, AnimationPlayMode animationPlayMode = AnimationPlayMode.StopSameLayer, int clossFadeTime = 0, bool immediately = true)
	{
		// Same queueing rule as the array overload, but with one entry and the caller's wrap mode,
		// play mode and crossfade time.
		if (immediately == true)
		{
			f_animationPlayCounter = 0;
			RemoveAnimationInfo();
		}

		AddAnimationInfo(animationName, animationWapMode, directionForward, animationPlayMode, clossFadeTime);

		if (immediately == true)
		{
			AnimationInfo animationInfo = GetAnimationInfo(f_animationPlayCounter);

			if (animationInfo != null)
			{
				return PlayAnimation(animationInfo);
			}
		}

		return false;
	}

	/// <summary>
	/// アニメーションの停止
	/// </summary>
	/// <param name="animationName">アニメーション名</param>
	public virtual void StopAnimation(string animationName = null)
	{
		if (f_animations != null)
		{
			// Stopping one named clip leaves the queue and counter as they are and clears
			// f_animationName only when that clip is the current one.
			if (string.IsNullOrEmpty(animationName) == false)
			{
				f_animations.Stop(animationName);
				if (animationName == f_animationName)
				{
					f_animationName = string.Empty;
				}
			}
			else 
			{
				// パラメータなしで呼ばれた場合は、現在表示されているアニメ停止
				f_animations.Stop();
				f_animationName = string.Empty;
				f_animationInfos.Clear();	// アニメ停止時は、アニメ情報も破棄する
				f_animationPlayCounter = 0;
			}
		}
	}

	/// <summary>
	/// アニメーションの再生スピードの変更
	/// </summary>
	/// <param name="speed">アニメーションの再生スピード（0.0～1.0）</param>
	public virtual void SetAnimationSpeed(float speed)
	{
		if (f_animations != null)
		{
			// Overwrites the speed of every state, including the -1 set for reverse play; for
			// example, SetAnimationSpeed(1) after a reverse start makes the clip run forwards.
			foreach (AnimationState state in f_animations)
			{
				state.speed = speed;
			}
		}
	}

	/// <summary>
	/// アニメーションを一時停止(AnimationState側)
	/// </summary>
	/// <param name="paused">一時停止するか</param>
	public virtual void PauseAnimation(bool paused, string partsName = null)
	{
		// The flag follows only the model's own animation; pausing a named part just disables that
		// part's component.
		if (string.IsNullOrEmpty(partsName) == true)
		{
			f_animationPaused = paused;
		}

		UnityEngine.Animation animation = GetAnimation(partsName);
		if (animation != null)
		{
			// Pausing disables the Animation component rather than changing the state speeds, so
			// the speeds are kept for when it resumes.
			animation.enabled = (paused) ? false : true;
		}
	}

	/// <summary>
	/// アニメーションラップモード設定
	/// </summary>
	/// <param name="animationWapMode">ラップモード</param>
	public virtual void SetAnimationWrapMode(AnimationModel.AnimationWrapMode animationWapMode = AnimationWrapMode.Default)
	{
		if (f_animations != null)
		{
			f_animations.wrapMode = (UnityEngine.WrapMode)animationWapMode;
		}
	}

	/// <summary>
	/// アニメーションが再生中かどうか
	/// </summary>
	/// <param name="animationName">アニメーション名</param>
	/// <returns>結果</returns>
	public virtual bool IsAnimating(string animationName = null)
	{
		if (f_animations == null)
		{
			return false;
		}

		// With no name this asks about the last clip started by this class; a clip started another
		// way is not seen.
		if (string.IsNullOrEmpty(animationName) == true)
		{
			if (string.IsNullOrEmpty(f_animationName) == false && f_animations.IsPlaying(f_animationName) == true)
			{
				return true;
			}
		}
		else
		{
			if (f_animations.IsPlaying(animationName))
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Used by UpdateAnimation to decide whether the current queue entry has finished.
	/// </summary>
	public virtual bool IsAnimating(AnimationInfo animationInfo)
	{
		if (f_animations != null && animationInfo != null)
		{
			if (f_animations.IsPlaying(animationInfo.animationName) == true)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// アニメーション情報を追加する
	/// </summary>
	/// <param name="animationName"></param>
	/// <param name="animationWapMode"></param>
	/// <param name="directionForward"></param>
	/// <param name="animationPlayMode"></param>
	/// <param name="clossFadeTime"></param>
	public virtual void AddAnimationInfo(string animationName, AnimationModel.AnimationWrapMode animationWapMode, bool directionForward, AnimationPlayMode animationPlayMode, int clossFadeTime)
	{
		// Each call appends a new entry, so the same name can appear more than once and will play
		// again.
		AnimationInfo animationInfo = new AnimationInfo();
		animationInfo.animationName = animationName;
		animationInfo.animationWapMode = animationWapMode;
		animationInfo.directionForward = directionForward;
		animationInfo.animationPlayMode = animationPlayMode;
		animationInfo.clossFadeTime = clossFadeTime;

		f_animationInfos.Add(animationInfo);
	}

	/// <summary>
	/// アニメーション情報を破棄する
	/// </summary>
	/// <param name="animationInfo"></param>
	public virtual void RemoveAnimationInfo(AnimationInfo animationInfo = null)
	{
		// Null removes every entry; otherwise only the given instance is removed, by reference.
		if (animationInfo == null)
		{
			f_animationInfos.Clear();
			f_animationInfos.RemoveAll(e => e == null);
		}
		else
		{
			f_animationInfos.Remove(animationInfo);
			f_animationInfos.RemoveAll(e => e == null);
		}
	}

	/// <summary>
	/// アニメーション情報を取得する
	/// </summary>
	/// <param name="index">アニメーションINDEX</param>
	/// <returns></returns>
	public virtual AnimationInfo GetAnimationInfo(int index)
	{
		// Expects a non-negative index; an index at or past the end gives null, which is how the
		// queue reports that it is finished.
		if (index < f_animationInfos.Count)
		{
			return f_animationInfos[index];
		}

		return null;
	}

	/// <summary>
	/// アニメーションが存在するか
	/// </summary>
	/// <param name="animationName">アニメーション名</param>
	/// <returns></returns>
	public bool ExistsAnimation(string animationName)
	{
		if (f_animations != null)
		{
			// Compares state names one by one; an empty name or no component gives false.
			foreach (UnityEngine.AnimationState state in f_animations)
			{
				if (state.name == animationName)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// アニメーション名一覧を取得する
	/// </summary>
	/// <returns>アニメーション名一覧</returns>
	public string[] GetAnimationNames()
	{
		if (f_animations != null)
		{
			// The states are walked twice: once to count them for the array size, then again to
			// fill it in the same order.
			int animationCount = 0;
			foreach (UnityEngine.AnimationState state in f_animations)
			{
				animationCount++;
			}

			string[] animationNames = new string[animationCount];
			animationCount = 0;
			foreach (UnityEngine.AnimationState state in f_animations)
			{
				animationNames[animationCount] = state.name;
				animationCount++;
			}

			return animationNames;
		}

		// Null means no Animation component is loaded; a component with no states gives an empty
		// array instead.
		return null;
	}

	/// <summary>
	/// アニメーションの自動再生スイッチ
	/// </summary>
	/// <param name="playAutomatically">falseの場合は直自動再生を行わない</param>
	public virtual void SetAnimationPlayAutomatically(bool playAutomatically)
	{
		if (f_animations != null)
		{
			f_animations.playAutomatically = playAutomatically;
		}
	}

	/// <summary>
	/// アニメーションのラップモードを変更する
	/// </summary>
	/// <param name="wrapMode">ラップモード</param>
	public virtual void SetWrapMode(AnimationModel.AnimationWrapMode wrapMode)
	{
		if (f_animations != null)
		{
			f_animations.wrapMode = (UnityEngine.WrapMode)wrapMode;
		}
	}

	/// <summary>
	/// アニメーションの更新
	/// </summary>
	protected void UpdateAnimation()
	{
		// For example, with queue A, B, C and counter 0: once A stops, the counter becomes 1 and B
		// plays. If B cannot play, the recursive call finds B not playing, moves to 2 and plays C.
		// After C stops, the counter equals Count, so GetAnimationInfo returns null and nothing
		// more happens.
		if (f_animationInfos.Count > 0)
		{
			AnimationInfo animationInfo = GetAnimationInfo(f_animationPlayCounter);
			if (animationInfo != null)
			{
				if (IsAnimating(animationInfo) == false)
				{
					// 登録されているアニメーション情報を再生終了した
					f_animationPlayCounter++;

					// 登録されているアニメーションが残っている場合は続けて再生する、最後の場合は何もしない
					if (f_animationPlayCounter < f_animationInfos.Count)
					{
						animationInfo = GetAnimationInfo(f_animationPlayCounter);
						if (animationInfo != null)
						{
							// The recursion goes one level deeper for each entry that fails in a
							// row, and it ends when the counter reaches the end of the queue.
							if (PlayAnimation(animationInfo) == false)
							{
								// 再生出来なかった場合は次のアニメを再生する
								UpdateAnimation();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// アニメーション開始通知
	/// </summary>
	/// <param name="animationName"></param>
	public virtual void OnAnimationStart(string animationName)
	{
	}
}
}
