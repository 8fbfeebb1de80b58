/*
 * Drives a sprite made from an instantiated prefab whose parts carry Unity Animator,
 * SpriteRenderer and AnimationListener components. SetData loads the prefab by name and registers
 * it as a part. Most operations come in three overloads: one takes a part name, where an empty
 * name means all parts; one loops over f_partsList; and one takes a PartsInfo, does the real work
 * and tolerates null. Getters that cover all parts combine results by first non-default value, by
 * maximum or by any-true, depending on the method. Pausing is tracked per part in
 * f_animationPauseInfos, so a global OnPause(false) resumes only parts that were not explicitly
 * stopped or paused.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
    /// <summary>
    /// アニメーション付きスプライトクラス
    /// </summary>
    public class AnimationSprite : Sprite
    {
        /// <summary>
        /// Per-part record of whether the animation was explicitly paused or stopped, matched to
        /// its PartsInfo. PlayAnimation and PauseAnimation create or update it, and OnPause reads
        /// it when resuming.
        /// </summary>
        public class AnimationPauseInfo {
            public PartsInfo partsInfo;
            public bool animationPaused;
        }


        protected		bool			f_animationPaused;
        /// <summary>
        /// Holds one entry per part that has been played or paused through this class.
        /// GetAnimationPauseInfo looks entries up, and a part with no entry counts as not paused.
        /// </summary>
        protected		List<AnimationPauseInfo> f_animationPauseInfos = new List<AnimationPauseInfo>();


		public AnimationSprite()
		{
		}

		public override void OnAwake ()
		{
			base.OnAwake ();

			SetName ("AnimationSprite");
		}

		public override void OnUpdate ()
		{
			base.OnUpdate ();
		}

		public override void OnLateUpdate ()
		{
			base.OnLateUpdate ();
		}

		/// <summary>
		/// A global pause disables every part's Animator but leaves the pause records alone, so
		/// explicit state survives it. On resume, a part is re-enabled only if its record is not
		/// paused. For example, if part A was stopped with StopAnimation and part B was playing,
		/// pausing and then resuming leaves A disabled and re-enables B.
		/// </summary>
		public override void OnPause (bool paused)
		{
			base.OnPause (paused);

			if (paused) {
				foreach (PartsInfo partsInfo in f_partsList) {
					Animator anim = GetAnimator (partsInfo);
					if (anim != null) {
						anim.enabled = false;
					}
				}
			} else {
				if (f_partsList != null) {
					foreach (PartsInfo partsInfo in f_partsList) {
						if (!IsAnimationPausing (partsInfo)) {
                            // Resuming through PauseAnimation also writes a not-paused record,
                            // creating one for parts that had none.
                            PauseAnimation (false, partsInfo);
                        }
                        
					}
				}
			}
		}

		/// <summary>
		/// Loads and starts immediately; the two-argument overload holds the logic.
		/// </summary>
		public override void SetData (string fileName)
		{
			SetData (fileName, true);
		}

		/// <summary>
		/// Swaps the displayed prefab. An empty name destroys the current instance and clears its
		/// part and collider lists; when nothing is loaded it returns without touching them. A new
		/// instance is made when none exists or when the current one's name differs from fileName.
		/// The same name leaves the existing instance in place, so calling SetData twice with one
		/// file does not reload it.
		/// </summary>
		public void SetData (string fileName, bool immediatelyPlayback)
		{
			// 指定アニメーションが空の場合
			if (string.IsNullOrEmpty (fileName)) {
				if (f_gameObject != null) {					
					GameObject.Destroy (f_gameObject);					
					f_gameObject = null;

					// パーツリストを初期化し、親から自身を外す
					RemovePartsInfoAll ();

					// コライダーリストを初期化し、親から自身を外す
					RemoveColliderInfoAll ();
				}
				return;
			}

			// 指定アニメーションが呼び出されたのが初めての場合
			RsPrefab rsp	= resource.GetRsPrefab (fileName);
			// A null resource entry and a resource with no GameObject both give a null prefab,
			// which ends in the warning branch below.
			GameObject prefab	= (rsp != null) ? rsp.GetGameObject() : null;
			// Set only when an instance is created here; it gates the setup steps after both
			// branches.
			bool instantiateSucceeded = false;

		    // Nothing is loaded yet, so leftover parts and colliders are cleared before the new
		    // instance is attached.
		    if (f_gameObject == null)
            {
				// パーツリストを初期化し、親から自身を外す
				RemovePartsInfoAll ();

				// コライダーリストを初期化し、親から自身を外す
				RemoveColliderInfoAll ();

                if (prefab != null)
                {
                    instantiateSucceeded = true;

					f_gameObject = GameObject.Instantiate(prefab, this.transform.localPosition, this.transform.rotation) as GameObject;
					// Assigning transform.parent keeps the object's world pose, so the next three
					// lines overwrite its local position, rotation and scale with the prefab's own
					// values. The result sits relative to this sprite as authored in the prefab,
					// whatever pose was passed to Instantiate.
					f_gameObject.transform.parent = this.transform;
					f_gameObject.transform.localPosition = prefab.transform.localPosition;
					f_gameObject.transform.localRotation = prefab.transform.localRotation;
					f_gameObject.transform.localScale = prefab.transform.localScale;
                }
                else
                {
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                    }
                }
            }
            // 異なるファイル名が指定された場合
            else if (f_gameObject == null || f_gameObject.name != fileName)
            {
				// パーツリストを初期化し、親から自身を外す
				RemovePartsInfoAll ();

				// コライダーリストを初期化し、親から自身を外す
				RemoveColliderInfoAll ();

                if (f_gameObject != null)
                {
                    GameObject.Destroy(f_gameObject);
                }

                // The old instance is cleared even when the new prefab is missing, so a failed
                // load leaves the sprite empty rather than still showing the old file.
                f_gameObject = null;

                if (prefab != null)
                {
                    instantiateSucceeded = true;

					f_gameObject = GameObject.Instantiate(prefab, this.transform.localPosition, this.transform.rotation) as GameObject;
					f_gameObject.transform.parent = this.transform;
					f_gameObject.transform.localPosition = prefab.transform.localPosition;
					f_gameObject.transform.localRotation = prefab.transform.localRotation;
					f_gameObject.transform.localScale = prefab.transform.localScale;
                }
                else
                {
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                    }
                }
            }

            // プレファブがインスタンス化された場合
			if (instantiateSucceeded) {
				// Unity gives instances a clone suffix in their name. Renaming the instance to
				// fileName is what lets the name comparison above recognize the same file on the
				// next call.
				f_gameObject.name = fileName;
				// Colliders are bound and the part is registered first. Then the stored flip,
				// color, alpha and render target are reapplied, so the fresh instance takes on the
				// sprite's current settings.
				BindColliderAll (f_gameObject); // コライダーを紐付ける
				AddPartsInfo (f_gameObject);
				SetFlipMode( f_flipMode );
				SetColor( f_color );
				SetAlpha( f_color.a );
				SetRenderTarget( f_renderTarget , true);				
			}
			
			// 直ちに再生開始するフラグがオフの場合
			if (!immediatelyPlayback) {		
				// Runs whether or not a new instance was created, so passing false also stops an
				// animation that is already loaded. StopAnimation marks each part as paused, and
				// OnPause(false) then respects that.
				StopAnimation ();
			}
		}

        #region 操作系メソッド

        /// <summary>
        /// Animatorコンポーネントを取得する
        /// </summary>
        protected Animator GetAnimator()
        {
            Animator anim = null;

			// Returns the Animator of the first part in list order that has one. The result is
			// null when the list is null, empty or has no Animator.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					anim = GetAnimator (partsInfo);
					if (anim != null) {
						return anim;
					}
				}
			}

            return anim;
        }

		protected Animator GetAnimator(PartsInfo partsInfo)
		{
			// A null part or a missing GameObject gives null, so callers can pass lookup results
			// without checking them.
			if(partsInfo != null && partsInfo.gameObject != null )
			{
				return partsInfo.gameObject.GetComponent(typeof(Animator)) as Animator;
			}	

			return null;
		}

        /// <summary>
        /// An empty partsName falls back to the first Animator of any part. A name that matches no
        /// part gives null through the PartsInfo overload.
        /// </summary>
        protected Animator GetAnimator(string partsName, string parentName=null)
        {
            // パーツ名が指定された場合
            if (!string.IsNullOrEmpty(partsName))
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				return GetAnimator(partsInfo);
            }
			else {
				return GetAnimator();
			}
        }

        /// <summary>
        /// SpriteRendererコンポーネントを取得する
        /// </summary>
        protected SpriteRenderer GetSpriteRenderer()
        {
            SpriteRenderer spriteRenderer = null;		

			// Uses the same first-found rule as GetAnimator, so list order decides which renderer
			// HitTest uses.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					spriteRenderer = GetSpriteRenderer (partsInfo);
					if (spriteRenderer != null) {
						return spriteRenderer;
					}
				}
			}

            return spriteRenderer;
        }

		protected SpriteRenderer GetSpriteRenderer(PartsInfo partsInfo)
		{
			if(partsInfo != null && partsInfo.gameObject != null )
			{
				return (partsInfo.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
			}	

			return null;
		}

        protected SpriteRenderer GetSpriteRenderer(string partsName, string parentName=null)
        {
            // パーツ名が指定された場合
            if (!string.IsNullOrEmpty(partsName))
            {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				return GetSpriteRenderer(partsInfo);
            }
			else {
				return GetSpriteRenderer();
			}
        }

        /// <summary>
        /// AnimationListenerコンポーネントを取得する
        /// </summary>
        protected AnimationListener GetAnimationListener()
        {
            AnimationListener animationListener = null;

			// Stops at the first part that carries an AnimationListener; the result is null if no
			// part has one.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					animationListener = GetAnimationListener (partsInfo);
					if (animationListener != null) {
						break;
					}
				}
			}

            return animationListener;
        }

		protected AnimationListener GetAnimationListener(PartsInfo partsInfo)
		{
			if(partsInfo != null)
            {
				if( partsInfo.gameObject != null )
                {
					return (partsInfo.gameObject.GetComponent(typeof(AnimationListener)) as AnimationListener);
                }
                else
                {
                    return null;
                }
            }	

			return null;
		}

        /// <summary>
        /// Unlike the other name-based lookups, this one checks for an unmatched name itself rather
        /// than relying on the PartsInfo overload; both paths return null.
        /// </summary>
        protected AnimationListener GetAnimationListener(string partsName, string parentName=null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationListener();
            }

            PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
            if (partsInfo != null)
            {
                return GetAnimationListener(partsInfo);
            }

            return null;
        }

        /// <summary>
        /// 指定したアニメーションを再生する
        /// </summary>
        public virtual void PlayAnimation(string animationName)
        {
            // Sends the trigger to every part; parts without an Animator are skipped without
            // notice.
            if (f_partsList != null)
            {
				foreach (PartsInfo partsInfo in f_partsList) {
					PlayAnimation (animationName, partsInfo);
				}
            }
        }

		public virtual void PlayAnimation(string animationName, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {					
					// Playing clears the part's pause record, creating it if needed, so a later
					// OnPause(false) resumes this part.
					AnimationPauseInfo pauseInfo = GetAnimationPauseInfo (partsInfo);
					if (pauseInfo == null) {
						pauseInfo = new AnimationPauseInfo ();
						pauseInfo.partsInfo = partsInfo;
						pauseInfo.animationPaused = false;
						f_animationPauseInfos.Add (pauseInfo);
					} else {
						pauseInfo.animationPaused = false;
					}

					// The Animator is re-enabled here because StopAnimation and PauseAnimation
					// both work by disabling it.
					anim.enabled = true;
					// An empty name skips the trigger and only restarts the current state from its
					// start.
					if (!string.IsNullOrEmpty(animationName)) {
						anim.SetTrigger (animationName);
					}

					// アニメーションが停止している場合、明示的に再生を開始したことにする
					// これにより、再生スピードを0に設定してからでも再生ができるようになる
					AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo (0);
					// Restarts the current layer-0 state at normalized time 0. The state is read
					// right after SetTrigger, before the Animator has updated, so it names the
					// state the part was already in.
					anim.Play (state.nameHash, 0, 0);
				}
			}
		}

		/// <summary>
		/// 指定したアニメーションを再生する
		/// </summary>
		public virtual void PlayAnimation(string animationName, string partsName, string parentName=null)
		{		
			// An empty partsName plays on every part; a name that matches no part does nothing.
			if (string.IsNullOrEmpty (partsName)) {
				PlayAnimation (animationName);
			} else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					PlayAnimation (animationName, partsInfo);
				}
			}
		}

		/// <summary>
		/// アニメーションを停止する
		/// </summary>
		public virtual void StopAnimation()
		{
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					StopAnimation (partsInfo);
				}
			}
		}

		/// <summary>
		/// Stopping is the same as pausing: the Animator is disabled and the part is recorded as
		/// paused. Nothing here rewinds the state.
		/// </summary>
		public virtual void StopAnimation(PartsInfo partsInfo)
		{
			PauseAnimation (true, partsInfo);
		}
		/// <summary>
		/// アニメーションを停止する
		/// </summary>
		public virtual void StopAnimation(string partsName, string parentName=null)
		{
			// An empty partsName stops every part; a name that matches no part does nothing.
			if (string.IsNullOrEmpty (partsName)) {
				StopAnimation ();
			} else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					StopAnimation (partsInfo);
				}
			}
		}

        /// <summary>
        /// アニメーションを一時停止・再開する
        /// </summary>
        public virtual void PauseAnimation(bool paused)
        {
            if (f_partsList != null)
            {
				foreach (PartsInfo partsInfo in f_partsList) {
					PauseAnimation (paused, partsInfo);
				}
            }
        }

		/// <summary>
		/// Parts without an Animator get no record, so IsAnimationPausing reports false for them.
		/// </summary>
		protected virtual void PauseAnimation(bool paused, PartsInfo partsInfo)
		{
			Animator anim = GetAnimator(partsInfo);
			if (anim != null) {
				anim.enabled = (paused ? false : true);

				AnimationPauseInfo info = GetAnimationPauseInfo (partsInfo);
				if (info == null) {
					info = new AnimationPauseInfo ();
					info.partsInfo = partsInfo;
					info.animationPaused = paused;
					f_animationPauseInfos.Add (info);
				} else {
					info.animationPaused = paused;
				}
			}
		}

        /// <summary>
        /// アニメーションを一時停止・再開する
        /// </summary>
        public virtual void PauseAnimation(bool paused, string partsName, string parentName = null)
        {
			// An empty partsName pauses or resumes every part; a name that matches no part does
			// nothing.
			if (string.IsNullOrEmpty (partsName)) {
				PauseAnimation (paused);
			} else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					PauseAnimation (paused, partsInfo);
				}
			}
        }

		/// <summary>
		/// アニメーションが一時停止しているかを取得する
		/// </summary>
		protected virtual bool IsAnimationPausing(PartsInfo partsInfo)
		{
			// A part never played or paused through this class has no record and counts as not
			// paused.
			AnimationPauseInfo info = GetAnimationPauseInfo (partsInfo);
			if (info != null) {
				return info.animationPaused;
			}

			return false;
		}

		public AnimationPauseInfo GetAnimationPauseInfo(PartsInfo partsInfo) {
			// Linear search that compares PartsInfo with ==; returns null when no record matches.
			return f_animationPauseInfos.Find( delegate(AnimationPauseInfo s) {				
				return (s.partsInfo == partsInfo);
			} );
		}

        /// <summary>
        /// アニメーション中かを取得する
        /// </summary>
        public virtual bool IsAnimating()
        {
			// Returns true as soon as any part's AnimationListener reports playing. Parts without
			// a listener count as not playing, whatever their Animator is doing.
			bool playing = false;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					playing = IsAnimating (partsInfo);
					if (playing) {
						break;
					}
				}
			}

            return playing;
        }

		public virtual bool IsAnimating(PartsInfo partsInfo)
		{
			AnimationListener animationListener = GetAnimationListener (partsInfo);		

			if (animationListener != null) {
				return animationListener.IsPlaying();
			}

			return false;
		}

        /// <summary>
        /// アニメーション中かを取得する
        /// </summary>
        public virtual bool IsAnimating(string partsName, string parentName=null)
        {			
            // An empty partsName consults only the first part that has a listener, unlike
            // IsAnimating(), which checks every part.
            AnimationListener animationListener = GetAnimationListener(partsName, parentName);

            if (animationListener != null)
            {
                return animationListener.IsPlaying();
            }

            return false;
        }

        /// <summary>
        /// 引数の再生中のアニメーションを判定
        /// </summary>
        public bool IsAnimating(int nameHash)
        {				
			// Compares nameHash against each part's current layer-0 state; a match on any part
			// returns true.
			bool playing = false;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					playing = IsAnimating (nameHash, partsInfo);
					if (playing) {
						break;
					}
				}
			}

            return playing;
        }

		public bool IsAnimating(int nameHash, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo (0);
					// A zero hash is treated as no state, so asking for hash 0 never matches.
					if (info.nameHash != 0 && info.nameHash == nameHash) {
						return true;
					}
				}
			}

			return false;
		}

		public bool IsAnimating(int nameHash, string partsName, string parentName)
		{
			// パーツ名が空の場合
			if (string.IsNullOrEmpty (partsName)) {
				return IsAnimating (nameHash);
			} else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return IsAnimating (nameHash, partsInfo);
				}
			}

			return false;
		}

        /// <summary>
        /// アニメーションコントローラーファイルが存在するかを取得
        /// </summary>
        public bool ExistsAnimationController()
        {
			// Returns true when at least one part's Animator has a controller assigned.
			bool exists = false;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					exists = ExistsAnimationController (partsInfo);
					if (exists) {
						break;
					}
				}
			}

			return exists;
        }

		protected bool ExistsAnimationController(PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					if (anim.runtimeAnimatorController != null) {
						return true;
					}
				}
			}

			return false;
		}

        /// <summary>
        /// アニメーションコントローラーファイルが存在するかを取得
        /// </summary>
        public bool ExistsAnimationController(string partsName, string parentName=null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return ExistsAnimationController();
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);

                if (partsInfo != null)
                {
                    return ExistsAnimationController(partsInfo);
                }
            }

            return false;
        }

        /// <summary>
        /// アニメーションスピードを設定する
        /// </summary>
        public virtual void SetAnimationSpeed(float speed)
        {
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetAnimationSpeed (speed, partsInfo);
				}
			}
        }

		/// <summary>
		/// Writes the speed straight to the Animator. Unlike StopAnimation, this leaves the enabled
		/// state and the pause records alone.
		/// </summary>
		protected virtual void SetAnimationSpeed(float speed, PartsInfo partsInfo)
		{
			if(partsInfo != null )
			{
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					anim.speed = speed;
				}
			}
		}

        /// <summary>
        /// アニメーションスピードを設定する
        /// </summary>
        public virtual void SetAnimationSpeed(float speed, string partsName, string parentName=null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                SetAnimationSpeed(speed);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetAnimationSpeed (speed, partsInfo);
				}                
            }
        }

        /// <summary>
        /// アニメーションスピードを取得する
        /// </summary>
        public virtual float GetAnimationSpeed()
        {
			// Returns the largest speed among the parts, starting from 0. Speeds 0.5 and 1.5 give
			// 1.5. Negative speeds never exceed the starting 0, so all-negative speeds, or no
			// Animator at all, give 0.
			float speed = 0;
			if (f_partsList != null) {
				float localSpeed = 0;
				foreach (PartsInfo partsInfo in f_partsList) {
					localSpeed = GetAnimationSpeed (partsInfo);
					if (localSpeed > speed) {
						speed = localSpeed;
					}
				}
			}

			return speed;
        }

		protected virtual float GetAnimationSpeed(PartsInfo partsInfo)
		{
			if(partsInfo != null )
			{
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					return anim.speed;
				}
			}

			// 0 is also the result for a missing part or Animator, so it cannot be told apart from
			// a frozen animation.
			return 0;
		}

        /// <summary>
        /// アニメーションスピードを取得する
        /// </summary>
        public virtual float GetAnimationSpeed(string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationSpeed();
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationSpeed (partsInfo);
				}                
            }

            return 0;
        }

        /// <summary>
        /// アニメーションフレームを設定
        /// </summary>
        public virtual void SetAnimationFrame(float frame)
        {
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetAnimationFrame (frame, partsInfo);
				}
			}
        }

		protected virtual void SetAnimationFrame(float frame, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {					
					// The value is taken as the normalized time of the current state: 0.5 is
					// halfway through the state and 1 is its end, not a frame count.
					anim.ForceStateNormalizedTime (frame);
				}
			}
		}

        /// <summary>
        /// アニメーションフレームを設定
        /// </summary>
        public virtual void SetAnimationFrame(float frame, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                SetAnimationFrame(frame);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetAnimationFrame (frame, partsInfo);
				}
            }
        }

        /// <summary>
        /// アニメーションフレームを取得
        /// </summary>
        public virtual float GetAnimationFrame()
        {
			// Returns the largest normalized time among the parts, starting from 0. For looping
			// states normalizedTime keeps growing past 1, for example 2.25 after two full loops
			// and a quarter.
			float frame = 0;
			float localFrame = 0;

			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {					
					localFrame = GetAnimationFrame (partsInfo);
					if (localFrame > frame) {
						frame = localFrame;
					}
				}
			}

			return frame;
        }

		protected virtual float GetAnimationFrame(PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					return anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
			}

			return 0;
		}

        /// <summary>
        /// アニメーションフレームを取得
        /// </summary>
        public virtual float GetAnimationFrame(string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationFrame();
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationFrame (partsInfo);
				}
            }

            return 0;
        }

        /// <summary>
        /// アニメーションで送信したパラメータを受信前の状態に戻す
        /// </summary>
        public virtual void ResetAnimationReceiveParam()
        {
			// Calls InitReceiveParam on every part's listener; parts without one are skipped.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					ResetAnimationReceiveParam (partsInfo);
				}
			}
        }

		protected virtual void ResetAnimationReceiveParam(PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				AnimationListener listener = GetAnimationListener(partsInfo);
				if (listener != null) {
					listener.InitReceiveParam();
				}
			}
		}

        /// <summary>
        /// アニメーションで送信したパラメータを受信前の状態に戻す
        /// </summary>
        public virtual void ResetAnimationReceiveParam(string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                ResetAnimationReceiveParam();
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					ResetAnimationReceiveParam (partsInfo);
				}
            }
        }

        /// <summary>
        /// アニメーションで送信したパラメータを取得する
        /// </summary>
        public virtual int GetAnimationReceiveParam()
        {			
			// -1 means nothing was received. The first part whose listener returns something else
			// wins, so parts returning -1 and then 3 give 3.
			int  retVal = -1;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					retVal = GetAnimationReceiveParam (partsInfo);
					if (retVal != -1) {
						break;
					}
				}
			}

            return retVal;
        }

		protected virtual int GetAnimationReceiveParam(PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				AnimationListener listener = GetAnimationListener(partsInfo);
				if (listener != null) {
					return listener.GetReceiveParam();
				}
			}

			return -1;
		}

        /// <summary>
        /// アニメーションで送信したパラメータを受信する
        /// </summary>
        public virtual int GetAnimationReceiveParam(string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationReceiveParam();
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationReceiveParam (partsInfo);
				}
            }

            return -1;
        }

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfInteger(string paramName, int value)
        {
			// Writes the same parameter value to every part that has an Animator.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetAnimationConditionsOfInteger (paramName, value, partsInfo);
				}
			}
        }

		protected virtual void SetAnimationConditionsOfInteger(string paramName, int value, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					anim.SetInteger (paramName, value);
				}
			}
		}

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfInteger(string paramName, int value, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                SetAnimationConditionsOfInteger(paramName, value);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetAnimationConditionsOfInteger (paramName, value, partsInfo);
				}
            }
        }

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual int GetAnimationConditionsOfInteger(string paramName)
        {
            // -1 is the not-found value, so a part whose parameter really holds -1 is passed over
            // and the search goes on to the next part.
            int retVal = -1;
            
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					retVal = GetAnimationConditionsOfInteger (paramName, partsInfo);
					if (retVal != -1) {
						break;
					}
				}
			}

            return retVal;
        }

		protected virtual int GetAnimationConditionsOfInteger(string paramName, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					return anim.GetInteger (paramName);
				}
			}

			return -1;
		}

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual int GetAnimationConditionsOfInteger(string paramName, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationConditionsOfInteger(paramName);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationConditionsOfInteger (paramName, partsInfo);
				}                
            }

            return -1;
        }

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfFloat(string paramName, float value)
        {
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetAnimationConditionsOfFloat (paramName, value, partsInfo);
				}
			}
        }

		protected virtual void SetAnimationConditionsOfFloat(string paramName, float value, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					anim.SetFloat (paramName, value);
				}
			}
		}

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfFloat(string paramName, float value, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                SetAnimationConditionsOfFloat(paramName, value);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetAnimationConditionsOfFloat (paramName, value, partsInfo);
				}
            }
        }

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual float GetAnimationConditionsOfFloat(string paramName)
        {
            // 0 is the not-found value, so the first part with a nonzero value wins: values 0 then
            // 2.5 give 2.5. If every part holds 0, the result is 0.
            float retVal = 0.0f;
            
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					retVal = GetAnimationConditionsOfFloat (paramName, partsInfo);
					if (retVal != 0.0f) {
						break;
					}
				}
			}

            return retVal;
        }

		protected virtual float GetAnimationConditionsOfFloat(string paramName, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					return anim.GetFloat (paramName);
				}
			}

			return 0.0f;
		}

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual float GetAnimationConditionsOfFloat(string paramName, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                return GetAnimationConditionsOfFloat(paramName);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationConditionsOfFloat (paramName, partsInfo);
				}
            }

            return 0.0f;
        }

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfBool(string paramName, bool value)
        {
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetAnimationConditionsOfBool (paramName, value, partsInfo);
				}
			}
        }

		protected virtual void SetAnimationConditionsOfBool(string paramName, bool value, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					anim.SetBool (paramName, value);
				}
			}
		}

        /// <summary>
        /// アニメーション条件パラメータを設定する
        /// </summary>
        public virtual void SetAnimationConditionsOfBool(string paramName, bool value, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
                SetAnimationConditionsOfBool(paramName, value);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetAnimationConditionsOfBool (paramName, value, partsInfo);
				}                
            }
        }

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual bool GetAnimationConditionsOfBool(string paramName)
        {
			// Any part holding true makes the result true. False means every part holds false or
			// lacks an Animator.
			bool retVal = false;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {					
					retVal = GetAnimationConditionsOfBool (paramName, partsInfo);
					if (retVal) {
						break;
					}
				}
			}

            return retVal;
        }

		protected virtual bool GetAnimationConditionsOfBool(string paramName, PartsInfo partsInfo)
		{
			if (partsInfo != null) {
				Animator anim = GetAnimator(partsInfo);
				if (anim != null) {
					return anim.GetBool (paramName);
				}
			}

			return false;
		}

        /// <summary>
        /// アニメーション条件パラメータを取得する
        /// </summary>
        public virtual bool GetAnimationConditionsOfBool(string paramName, string partsName, string parentName = null)
        {
            // パーツ名が空の場合
            if (string.IsNullOrEmpty(partsName))
            {
				return GetAnimationConditionsOfBool(paramName);
            }
            else {
                PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return GetAnimationConditionsOfBool (paramName, partsInfo);
				}
            }

			return false;
        }

        /// <summary>
        /// カラーの反映
        /// </summary>
        protected override void ReflectColorToObject(Color color, PartsInfo partsInfo)
        {
			// Applies the color only to a SpriteRenderer on the part's own GameObject; parts
			// without one are left unchanged.
			if (partsInfo != null) {
				SpriteRenderer spriteRenderer = GetSpriteRenderer(partsInfo);
				if (spriteRenderer != null) {
					spriteRenderer.color = color;
				}
			}		
        }

		/// <summary>
		/// パーツ情報リストに追加された直後に呼ばれる関数
		/// </summary>
		protected override void OnPartsInfoToListAdded(PartsInfo partsInfo)
		{			
			// Seeds partsInfo.color from the renderer's current color, so the stored value matches
			// what the prefab already shows.
			if (partsInfo != null && partsInfo.gameObject != null )
			{
				SpriteRenderer spriteRenderer = GetSpriteRenderer(partsInfo);
				if (spriteRenderer != null) {
					partsInfo.color = spriteRenderer.color;
				}                   
			}
		}

		#region 当たり判定メソッド
		/// <summary>
		/// 当たり判定を取得する
		/// </summary>
		public override bool HitTest(float x, float y, float z)
		{
			// Tests the point against the rectangle of the first part's sprite bounds, scaled by
			// this sprite's scale and turned by its z rotation. The z argument is not used.
			// Returns false when there is no sprite renderer or no sprite.
			Vector3 objectPos		= this.GetPosition();
			Vector3 objectRot		= this.GetRotation();
			Vector3 objectScale		= this.GetScale();	
			float	objectPosX		= 0;
			float	objectPosY		= 0;
			float	objectWidth		= 1;
			float	objectHeight	= 1;
			SpriteRenderer sprRend	= GetSpriteRenderer();
			if(sprRend == null || sprRend.sprite == null )
			{
				return false;
			}

			// スプライト自身の範囲(ピボット基準)を拡大して使う。中心はピボットからのずれ
			objectWidth		= Mathf.Abs( sprRend.sprite.bounds.size.x * objectScale.x);
			objectHeight	= Mathf.Abs( sprRend.sprite.bounds.size.y * objectScale.y);
			// The bounds centre is negated and scaled to give the offset between the pivot and the
			// rectangle's centre. A sprite whose bounds centre is (0.5, 0) at scale 2 shifts the
			// test by -1 in x.
			objectPosX		= -sprRend.sprite.bounds.center.x * objectScale.x;
			objectPosY		= -sprRend.sprite.bounds.center.y * objectScale.y;	
			
			// 回転適用
			float	relativeX	= x - objectPos.x;
			float	relativeY	= y - objectPos.y;
			
			float angle = objectRot.z; // 回転した角度(Mathf.Sin・Cosは度で受け取る)	
			// These four products rotate the point's offset from the sprite position by the
			// negative z angle, which brings it into the sprite's unrotated frame.
			float calcX1 = relativeX * Mathf.Cos(-angle);
			float calcY1 = relativeY * Mathf.Sin(-angle);
			float calcX2 = relativeX * Mathf.Sin(-angle);
			float calcY2 = relativeY * Mathf.Cos(-angle);
			
			// Strict comparisons put the edges outside. Take no rotation, scale 1 and bounds of 2
			// by 1 centred on a pivot at the origin. Point (0.5, 0.2) gives |0.5| < 1 and |0.2| <
			// 0.5, a hit. Point (1.2, 0) fails the x test.
			if ((Mathf.Abs(objectPosX + calcX1 - calcY1) < (objectWidth / 2)) && (Mathf.Abs(objectPosY + calcX2 + calcY2) < (objectHeight / 2)))
			{
				return true;
			}
			return false;
		}
		#endregion

        #endregion // 操作系メソッド

        #region 表示メソッド

        /// <summary>
        /// 別のスプライトに設定変更する(プレハブで作成される場合)
        /// </summary>
        public void SetSprite(string spriteName)
        {
			// Swaps the sprite on every part whose renderer has a SpriteList; an unknown name
			// leaves that part's sprite as it was.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetSprite (spriteName, partsInfo);
				}
			}
		}

		protected void SetSprite(string spriteName, PartsInfo partsInfo)
		{
			if(partsInfo != null )
			{
				SpriteRenderer spriteRenderer = GetSpriteRenderer(partsInfo);
				if (spriteRenderer != null)
				{
					// The SpriteList must be on the same GameObject as the SpriteRenderer.
					SpriteList list = spriteRenderer.GetComponent<SpriteList>();
					if (list != null)
					{
						UnityEngine.Sprite spr = list.GetSprite(spriteName);
						if (spr != null) {
							spriteRenderer.sprite = spr;
						}
					}
				}
			}
		}

		/// <summary>
		/// 別のスプライトに設定変更する(プレハブで作成される場合)
		/// </summary>
		public void SetSprite(string spriteName, string partsName, string parentName=null)
		{
			if (string.IsNullOrEmpty (partsName)) {
				SetSprite (spriteName);
			} else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					SetSprite (spriteName, partsInfo);
				}
			}
        }

        /// <summary>
        /// 別のスプライトに設定変更する(プレハブで作成される場合)
        /// </summary>
        public void ChangeSprite(string spriteName, string partsName = null)
        {
            // Logs a warning on every call, then forwards to SetSprite with no parent name.
            DebugWarning("ChangeSprite => SetSprite");
            SetSprite(spriteName, partsName);
        }

		/// <summary>
		/// スプライトが存在するかを判定する
		/// </summary>
		public bool ExistsSprite(string spriteName)
		{
			// Returns true when any part's SpriteList knows the name.
			bool exists = false;
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					if (ExistsSprite (spriteName, partsInfo)) {
						exists = true;
						break;
					}
				}
			}

			return exists;
		}

		/// <summary>
		/// スプライトが存在するかを判定する
		/// </summary>
		protected bool ExistsSprite(string spriteName, PartsInfo partsInfo)
		{
			if (partsInfo != null && partsInfo.gameObject != null )
			{
				SpriteRenderer spriteRenderer = partsInfo.gameObject.GetComponent<SpriteRenderer>();
				if (spriteRenderer != null)
				{
					SpriteList list = spriteRenderer.GetComponent<SpriteList>();
					if (list != null)
					{
						return (list.GetSprite(spriteName) != null ? true : false);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// スプライトが存在するかを判定する
		/// </summary>
		public bool ExistsSprite(string spriteName, string partsName, string parentName=null)
		{
			// パーツ名が空の場合
			if (string.IsNullOrEmpty (partsName)) {
				return ExistsSprite(spriteName);
			}			
			else {
				PartsInfo partsInfo = GetPartsInfo(partsName, parentName);
				if (partsInfo != null) {
					return ExistsSprite (spriteName, partsInfo);
				}
			}

			return false;
		}

		/// <summary>
		/// Assigns the texture as mainTexture of every part's renderer material.
		/// </summary>
		public void SetTexture(Texture texture)
		{
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetTexture (texture, partsInfo);
				}
			}
        }

		protected void SetTexture(Texture texture, PartsInfo partsInfo)
		{
			if (partsInfo != null && partsInfo.gameObject != null )
			{
				SpriteRenderer spriteRenderer = (partsInfo.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
				// In Unity, reading spriteRenderer.material gives this renderer its own material
				// instance, so the texture change affects only this part.
				if (spriteRenderer != null && spriteRenderer.material != null)
					spriteRenderer.material.mainTexture = texture;
			}
		}

		/// <summary>
		/// 別のテクスチャを割り当てる
		/// </summary>
        public void SetTexture(Texture texture, string partsName, string parentName=null)
        {
            // パーツ名が指定された場合
            if (!string.IsNullOrEmpty(partsName))
            {
                 // The lookup result is passed on unchecked. An unknown name reaches the null
                 // check in the PartsInfo overload and does nothing.
                 PartsInfo partsInfo = GetPartsInfo(partsName, parentName);

				SetTexture (texture, partsInfo);               
            }
			else {
				SetTexture(texture);
			}
        }

        /// <summary>
        /// 別のテクスチャを割り当てる
        /// </summary>
        public void SetTextureToMaterialProperty(Texture texture, string propertyName)
        {
			// Applies the texture to each part using the property rules of the PartsInfo overload.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					SetTextureToMaterialProperty (texture, propertyName, partsInfo);
				}
			}
        }

		protected void SetTextureToMaterialProperty(Texture texture, string propertyName, PartsInfo partsInfo)
		{
			if (partsInfo != null && partsInfo.gameObject != null )
			{
				SpriteRenderer spriteRenderer = (partsInfo.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
				if (spriteRenderer != null && spriteRenderer.material != null) {
					// An empty property name targets mainTexture. A named property is written only
					// if the material defines it, so a wrong name is ignored.
					if (string.IsNullOrEmpty (propertyName)) {
						spriteRenderer.material.mainTexture = texture;
					} else if (spriteRenderer.material.HasProperty (propertyName)) {
						spriteRenderer.material.SetTexture (propertyName, texture);
					}
				}
			}
		}

        /// <summary>
        /// 別のテクスチャを割り当てる
        /// </summary>
        public void SetTextureToMaterialProperty(Texture texture, string propertyName, string partsName, string parentName)
        {
            // パーツ名が指定された場合
            if (!string.IsNullOrEmpty(partsName))
            {
                 PartsInfo partsInfo = GetPartsInfo(partsName, parentName);

				SetTextureToMaterialProperty (texture, propertyName, partsInfo);
            }
			else {
				SetTextureToMaterialProperty (texture, propertyName);
			}
        }

        /// <summary>
        /// アニメーションクリップを変更する(プレハブで作成される場合)
        /// </summary>
        public void ChangeAnimationClip(AnimationClip animationClip, string clipName)
        {
			// Each part gets its own override controller, built on that part's current controller.
			if (f_partsList != null) {
				foreach (PartsInfo partsInfo in f_partsList) {
					ChangeAnimationClip (animationClip, clipName, partsInfo);
				}
			}
        }

		protected void ChangeAnimationClip(AnimationClip animationClip, string clipName, PartsInfo partsInfo)
		{
			Animator anim = GetAnimator(partsInfo);
			if (anim != null)
			{
				// Each call wraps the current controller in a new AnimatorOverrideController and
				// replaces the clip named clipName. The current controller may be an override from
				// an earlier call, so repeated calls stack overrides.
				AnimatorOverrideController overrideController = new AnimatorOverrideController();
				overrideController.runtimeAnimatorController = anim.runtimeAnimatorController;
				overrideController[clipName] = animationClip;
				anim.runtimeAnimatorController = overrideController;
			}
		}

        public void ChangeAnimationClip(AnimationClip animationClip, string clipName, string partsName, string parentName=null)
        {
            // パーツ名が指定された場合
            if (!string.IsNullOrEmpty(partsName))
            {
				// An unknown part name gives a null PartsInfo, which GetAnimator turns into a
				// no-op.
				ChangeAnimationClip (animationClip, clipName, GetPartsInfo(partsName, parentName));
            }
            else
            {
				ChangeAnimationClip (animationClip, clipName);
            }
        }

        #endregion // 表示メソッド
    }
}
