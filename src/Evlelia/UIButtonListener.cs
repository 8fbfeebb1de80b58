using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// 	UIListener.
	/// 	NGUIの各ボタンにAddComponentして使う.
	/// </summary>
	public class UIButtonListener : Object
	{
		public delegate void ProcessCallback (GameObject buttonObject);
		/// <summary>
		/// Only one decided callback is held; SetDecidedCallback replaces it rather than adding to
		/// it.
		/// </summary>
		ProcessCallback OnDecided;

		/// <summary>
		/// 	GameObjectから取得したボタン名.
		/// </summary>
		string		f_buttonName = string.Empty;
		/// <summary>
		/// PlayAnimation does nothing unless both this and f_animator have been set.
		/// </summary>
		ButtonAnimationController f_animationController;
		Animator	f_animator;

		/// <summary>
		/// 	決定音の名前.
		/// </summary>
		string		f_clickedSound = string.Empty;

		/// <summary>
		/// 	ダブルクリック音の名前.
		/// </summary>
		string		f_doubleClickedSound = string.Empty;

		/// <summary>
		/// 	押下音の名前.
		/// </summary>
		string		f_pressedSound = string.Empty;

		/// <summary>
		/// 	離し音の名前.
		/// </summary>
		string		f_releasedSound = string.Empty;

		/// <summary>
		/// 	リピート音の名前.
		/// </summary>
		string		f_repeatedSound = string.Empty;

		/// <summary>
		/// 	有効かどうか.
		/// </summary>
		bool		f_enabled = true;

		/// <summary>
		/// 	クリックされた.
		/// </summary>
		bool		f_clicked = false;

		/// <summary>
		/// 	ダブルクリックされた.
		/// </summary>
		bool		f_doubleClicked = false;

		/// <summary>
		/// 	押された.
		/// </summary>
		bool		f_downed = false;

		/// <summary>
		/// 	押された状態.
		/// </summary>
		bool		f_pressed = false;

		/// <summary>
		/// 	離された状態.
		/// </summary>
		bool		f_released = false;

		/// <summary>
		/// 	連続した.
		/// </summary>
		bool		f_repeated = false;

		/// <summary>
		/// 	ドラッグした.
		/// </summary>
		bool		f_draged = false;

		/// <summary>
		/// 	選択された.
		/// </summary>
		bool		f_selected = false;

		/// <summary>
		/// 	選択解除された.
		/// </summary>
		bool		f_deselected = false;

		/// <summary>
		/// 	ドラッグアウトした.
		/// </summary>
		bool		f_dragedOver = false;

		/// <summary>
		/// 	カウンター.
		/// </summary>
		int			f_repeatCounter = 0;

		/// <summary>
		/// 	再生しているアニメーションクリップ名.
		/// </summary>
		string		f_playClipName = string.Empty;

		// ================================================================================ //

		/// <summary>
		/// 	コンストラクタ.
		/// </summary>
		public UIButtonListener ()
		{
		}

		/// <summary>
		/// 	Raises the awake event.
		/// </summary>
		public override void OnAwake ()
		{
			// 現在のGameObject名を取得
			f_buttonName = gameObject.name;

			// Setup default SE names
			f_clickedSound = systemConfig.buttonSeDefaultFileName.decided;
			// Each default can be overridden by the Set*Sound methods. An empty name means that
			// sound is skipped.
			f_pressedSound = systemConfig.buttonSeDefaultFileName.pressed;
			f_releasedSound = systemConfig.buttonSeDefaultFileName.released;
			f_doubleClickedSound = systemConfig.buttonSeDefaultFileName.doubleClicked;
			f_repeatedSound = systemConfig.buttonSeDefaultFileName.repeated;
		}

		/// <summary>
		/// 	Updates the listener.
		/// </summary>
		public virtual void UpdateListener ()
		{
			// パラメータのリセット
			f_clicked = false;
			// Clicked, double-clicked and downed last one update only. They are cleared here
			// before anything else runs.
			f_doubleClicked = false;
			f_downed = false;

			// Release処理
			if (f_released) {
				// A release seen since the last update clears the press, repeat and drag state
				// here. It runs before the repeat step, so a released button never counts toward a
				// repeat.
				f_pressed = false;
				f_repeated = false;
				f_repeatCounter = 0;
				f_dragedOver = false;
				f_draged = false;
			}

			// リピート処理
			if (f_pressed) {
				// The counter only advances while pressed. With buttonRepeatFrame at 30, the 30th
				// update while held sets repeated, and every later update keeps it set.
				f_repeatCounter++;
				if (f_repeatCounter < systemConfig.buttonRepeatFrame) {
					f_repeated = false;
				} else {
					f_repeated = true;

					// Play SE
					if (!string.IsNullOrEmpty (f_repeatedSound)) {
						// Once past the threshold this plays on every update while the button is
						// held, not just once.
						sound.effect.PlayOneShot (f_repeatedSound, 0, 1.0f, 1.0f, 0.0f);
					}
				}
			}

			// Stateは毎回リセットされます
			f_released = false;
		}

		/// <summary>
		/// 	Sets the status.
		/// </summary>
		/// <param name="buttonStatus">Button status.</param>
		public virtual void SetStatus (MenuSprite.ButtonStatus buttonStatus)
		{
			switch (buttonStatus) {
			// SetStatus forces a state from outside, without finger checks or the enabled flag.
			case MenuSprite.ButtonStatus.Normal:
				// 解放->通常設定時は特殊処理を行う
				if (f_pressed) {
					// This releases silently but still marks released without a click, so
					// IsCanceled is true until the next update.
					Release (false);
				} else {
					// リセット
					Reset ();
				}
				break;
			case MenuSprite.ButtonStatus.Downed:
				// 押下->押下設定時はDown状態をtrueに
				if (f_pressed) {
					// Already held: only the down flag is raised. No sound or animation plays.
					f_downed = true;
				} else {
					// リセット
					Reset ();
					
					// Reset has just cleared pressed, so Press sees a not-pressed to pressed
					// change and sets downed.
					Press ();
				}
				break;
			case MenuSprite.ButtonStatus.Decided:
				// 押下->決定設定時は決定状態をtrueに
				if (f_pressed) {
					// 押下状態
					Click ();
				} else {
					// 未押下状態
					// リセット
					Reset ();

					// 押したのにしているのは、Click()が動作しないようにするため
					Press (false);
					// Press(false) is silent but still plays the Pressed animation at once. Click
					// then sounds, triggers Decided without forcing it, and invokes the decided
					// callback.
					Click (true, false);
				}
				break;
			case MenuSprite.ButtonStatus.DoubleClicked:
				// 押下->決定設定時は決定状態をtrueに
				if (f_pressed) {
					// 押下状態
					Click ();
				} else {
					// 未押下状態
					// リセット
					Reset ();

					// 押したのにしているのは、Click()が動作しないようにするため
					Press (false);
					Click (true, false);
				}
				// This runs after the click in both branches. It is a no-op if a double click was
				// already flagged in this update.
				OnDoubleClick ();
				break;
			case MenuSprite.ButtonStatus.Touched:
				// タッチ->押下設定時は押下状態をtrueに
				if (f_pressed) {
					// Nothing to do.
				} else {
					// リセット
					Reset ();
					
					// Press plays the pressed sound here. The already-held branch plays nothing.
					Press ();
				}
				break;
			case MenuSprite.ButtonStatus.Canceled:
				// 解放->キャンセル設定時はキャンセル状態をtrueに
				if (f_pressed) {
					// 押下状態
					Release ();
				} else {
					// 未押下状態
					// リセット
					Reset ();
					
					// 押したのにしているのは、Release()が動作しないようにするため
					Press (false);
					// This leaves released set without clicked, so IsCanceled reports true until
					// the next update.
					Release (true, false);
				}
				break;
			case MenuSprite.ButtonStatus.Repeated:
				Reset ();

				// リピートさせるにはPressedかつRepeatedである必要があるため、FramePeriodオーバーのパラメータPressのみを設定する
				Press ();
				f_repeated = true;
				// The counter starts at the threshold, so repeated is true now. The next
				// UpdateListener pushes it past the threshold and keeps it true.
				f_repeatCounter = systemConfig.buttonRepeatFrame;

				break;
			case MenuSprite.ButtonStatus.Invalided:
				// ロックを受け付けない状態->Normalに戻す
				if (f_pressed) {
					// This is handled the same way as Normal.
					Release (false);
				} else {
					// リセット
					Reset ();
				}
				break;
			}
		}

		/// <summary>
		/// 	Press.
		/// </summary>
		/// <param name="soundPlay">If set to <c>true</c> plays the sound.</param>
		void Press (bool soundPlay = true, bool immediate = true)
		{
			// DownフレームかどうかはPressedプロパティ使って判断
			f_downed = !f_pressed;

			// 押した
			f_pressed = true;

			// 押下音
			if (soundPlay && !string.IsNullOrEmpty (f_pressedSound)) {
				// Press sets downed only when the button was not already pressed, so downed marks
				// the first frame of a press.
				sound.effect.PlayOneShot (f_pressedSound, 0, 1.0f, 1.0f, 0.0f);
			}

			// アニメーショントリガ再生
			PlayAnimation (ButtonAnimationController.AnimationTrigger.Pressed, immediate);
		}

		/// <summary>
		/// 	Release.
		/// </summary>
		/// <param name="soundPlay">If set to <c>true</c> plays the sound.</param>
		void Release (bool soundPlay = true, bool immediate = true)
		{
			// 離した状態
			f_released = true;

			// 押した
			f_pressed = false;

			// Down
			f_downed = false;

			// SE
			if (soundPlay && !string.IsNullOrEmpty (f_releasedSound)) {
				// Release does not touch the repeat counter. UpdateListener clears it on the next
				// call.
				sound.effect.PlayOneShot (f_releasedSound, 0, 1.0f, 1.0f, 0.0f);
			}

			// アニメーショントリガ再生
			PlayAnimation (ButtonAnimationController.AnimationTrigger.Released, immediate);
		}

		/// <summary>
		/// 	Click.
		/// </summary>
		void Click (bool soundPlay = true, bool immediate = true)
		{
			// クリックした
			f_clicked = true;

			// 離した状態
			f_released = true;

			// 押した
			f_pressed = false;
			
			// Down
			f_downed = false;
			
			// クリック音
			if (soundPlay && !string.IsNullOrEmpty (f_clickedSound)) {
				// A click also counts as a release with pressed cleared, so IsCanceled stays false
				// for it.
				sound.effect.PlayOneShot (f_clickedSound, 0, 1.0f, 1.0f, 0.0f);
			}
			
			// クリック時に再生
			PlayAnimation (ButtonAnimationController.AnimationTrigger.Decided, immediate);

			// コールバック
			if (OnDecided != null) {
				// The callback runs last, so it sees IsClicked true and IsPressed false.
				OnDecided (gameObject);
			}
			
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> press.
		/// </summary>
		public virtual void OnPress ()
		{
			// Nothing to do.
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> release.
		/// </summary>
		public virtual void OnRelease ()
		{
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> click.
		/// </summary>
		public virtual void OnClick ()
		{
			// Nothing to do.
		}

		/// <summary>
		/// 	Handles the press ex. 複数指に対応した押下Event
		/// </summary>
		/// <param name="fingerID">Finger ID.</param>
		public virtual void OnPressEx (int fingerID)
		{
			// This is ignored while already held, while disabled, or for a finger ID that
			// CheckFingerID rejects.
			if(!f_pressed && f_enabled && CheckFingerID (fingerID)){
				Press ();
			}
		}

		/// <summary>
		/// 	Handles the release ex. 複数指に対応した解放Event
		/// </summary>
		/// <param name="fingerID">Finger ID.</param>
		public virtual void OnReleaseEx (int fingerID)
		{
			if(!f_released && f_enabled && CheckFingerID (fingerID)){
				// A click fires only for a held button not yet clicked. While dragging, it fires
				// only if the drag is over the button.
				if(f_pressed){
					if (!f_clicked) {
						// ドラッグされている場合はドラッグアウトしている場合のみ
						if (!f_draged || f_dragedOver) {
							OnClickEx (fingerID);
						}
					}
				}

				// This is set before Release so the guard above rejects further release events
				// until UpdateListener clears it.
				f_released = true;

				if (!f_clicked) {
					// A clicked button skips Release, so no release sound or animation follows a
					// click. An unclicked release is reported as canceled.
					Release ();
				}

				// Pressed is cleared even when Release was skipped.
				f_pressed = false;
			}
		}

		/// <summary>
		/// 	Handles the click ex. 複数指に対応したクリックEvent
		/// </summary>
		/// <param name="fingerID">Finger ID.</param>
		public virtual void OnClickEx (int fingerID)
		{
			// At most one click per update cycle; f_clicked is cleared by UpdateListener or Reset.
			if(!f_clicked && f_enabled && CheckFingerID (fingerID)){
				Click ();
			}
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> select.
		/// </summary>
		public virtual void OnSelect ()
		{
			// 選択された
			f_selected = true;
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> deselect.
		/// </summary>
		public virtual void OnDeselect ()
		{
			// 選択解除
			f_deselected = true;
		}

		/// <summary>
		/// 	Handles the <see cref="Evlelia.UIButtonListener"/> double click.
		/// </summary>
		public virtual void OnDoubleClick ()
		{
			// This fires once until UpdateListener or Reset clears the flag. Its animation is
			// always triggered, never played immediately.
			if (!f_doubleClicked) {
				// ダブルクリックされた状態
				f_doubleClicked = true;

				// SEを鳴らす
				if (!string.IsNullOrEmpty (f_doubleClickedSound)) {
					sound.effect.PlayOneShot (f_doubleClickedSound, 0, 1.0f, 1.0f, 0.0f);
				}
				
				// アニメーションを再生
				PlayAnimation (ButtonAnimationController.AnimationTrigger.DoubleClicked, false);
			}
		}

		/// <summary>
		/// 	Raises the drag start event.
		/// </summary>
		public virtual void OnDragStart ()
		{
			// ドラッグ中である
			f_draged = true;
		}

		/// <summary>
		/// 	Raises the drag end event.
		/// </summary>
		public virtual void OnDragEnd ()
		{
			// ドラッグ中でない
			f_draged = false;
		}

		/// <summary>
		/// 	Raises the drag over event.
		/// </summary>
		public virtual void OnDragOver ()
		{
			// ドラッグアウトしていない
			f_dragedOver = true;
		}

		/// <summary>
		/// 	Raises the drag out event.
		/// </summary>
		public virtual void OnDragOut ()
		{
			// ドラッグアウトしている
			f_dragedOver = false;
		}

		/// <summary>
		/// 	Raises the drag event.
		/// </summary>
		public virtual void OnDrag ()
		{
			// Nothing to do.
		}

		/// <summary>
		/// 	Determines whether this instance is clicked.
		/// </summary>
		/// <returns><c>true</c> if this instance is clicked; otherwise, <c>false</c>.</returns>
		public virtual bool IsClicked ()
		{
			return f_clicked;
		}

		/// <summary>
		/// 	Determines whether this instance is downed.
		/// </summary>
		/// <returns><c>true</c> if this instance is downed; otherwise, <c>false</c>.</returns>
		public virtual bool IsDowned ()
		{
			return f_downed;
		}

		/// <summary>
		/// 	Determines whether this instance is pressed.
		/// </summary>
		/// <returns><c>true</c> if this instance is pressed; otherwise, <c>false</c>.</returns>
		public virtual bool IsPressed ()
		{
			return f_pressed;
		}

		/// <summary>
		/// 	Determines whether this instance is released.
		/// </summary>
		/// <returns><c>true</c> if this instance is released; otherwise, <c>false</c>.</returns>
		public virtual bool IsReleased ()
		{
			return f_released;
		}

		/// <summary>
		/// 	Determines whether this instance is double clicked.
		/// </summary>
		/// <returns><c>true</c> if this instance is double clicked; otherwise, <c>false</c>.</returns>
		public virtual bool IsDoubleClicked ()
		{
			return f_doubleClicked;
		}

		/// <summary>
		/// 	Determines whether this instance is repeated.
		/// </summary>
		/// <returns><c>true</c> if this instance is repeated; otherwise, <c>false</c>.</returns>
		public virtual bool IsRepeated ()
		{
			return f_repeated;
		}

		/// <summary>
		/// 	Determines whether this instance is canceled.
		/// </summary>
		/// <returns><c>true</c> if this instance is canceled; otherwise, <c>false</c>.</returns>
		public virtual bool IsCanceled ()
		{
			// True for a release with no click: a drag ended off the button, or a Canceled, Normal
			// or Invalided status while held.
			return (f_released && !f_clicked);
		}

		/// <summary>
		/// 	Sets the clicked sound.
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		public virtual void SetClickedSound (string soundName)
		{
			f_clickedSound = soundName;
		}

		/// <summary>
		/// 	Sets the pressed sound.
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		public virtual void SetPressedSound (string soundName)
		{
			f_pressedSound = soundName;
		}

		/// <summary>
		/// 	Sets the released sound.
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		public virtual void SetReleasedSound (string soundName)
		{
			f_releasedSound = soundName;
		}

		/// <summary>
		/// 	Sets the double clicked sound.
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		public virtual void SetDoubleClickedSound (string soundName)
		{
			f_doubleClickedSound = soundName;
		}

		/// <summary>
		/// 	Sets the repeated sound.
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		public virtual void SetRepeatedSound (string soundName)
		{
			f_repeatedSound = soundName;
		}

		/// <summary>
		/// 	Reset this instance.
		/// </summary>
		public virtual void Reset ()
		{
			// Reset leaves downed, the repeat counter and the drag-over flag as they were.
			f_clicked = false;
			f_doubleClicked = false;
			f_pressed = false;
			f_released = false;
			f_repeated = false;
			f_draged = false;
			f_selected = false;
			f_deselected = false;
		}

		/// <summary>
		/// 	Sets the animator.
		/// </summary>
		/// <param name="animator">Animator.</param>
		public virtual void SetAnimator (Animator animator)
		{
			f_animator = animator;
		}

		/// <summary>
		/// 	Sets the animation controller.
		/// </summary>
		/// <param name="animationController">Animation controller.</param>
		public virtual void SetButtonAnimationController (ButtonAnimationController animationController)
		{
			f_animationController = animationController;
		}
		
		/// <summary>
		/// 	Plaies the animation.
		/// </summary>
		/// <param name="trigger">Trigger.</param>
		public virtual void PlayAnimation (ButtonAnimationController.AnimationTrigger trigger, bool immediate = false)
		{
			// Animatorが登録されているかつ、Ani情報が登録されているなら再生する。
			if (f_animator != null && f_animationController != null) {
				// Only the first entry for the trigger with a non-empty clip name is used. Later
				// matches are ignored.
				foreach (ButtonAnimationController.AnimationInfo info  in f_animationController.animationInfos) {
					if (info.trigger == trigger) {
						if (!string.IsNullOrEmpty(info.clipName)) {
							if (!string.IsNullOrEmpty (f_playClipName)) {
								// The previous trigger is reset so a pending one cannot fire after
								// this one. Only non-immediate calls record a name, so after an
								// immediate Play this still targets the older trigger.
								f_animator.ResetTrigger (f_playClipName);
							}
							if(immediate){
								// The clip name is used directly as the state name for Play.
								f_animator.Play(info.clipName);
							}else{
								f_animator.playbackTime = 0f;
								f_animator.SetTrigger (info.clipName);
								// The trigger name is kept so the next call can reset it.
								f_playClipName = info.clipName;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// 	決定時のコールバック.
		/// </summary>
		public virtual void SetDecidedCallback(ProcessCallback onDecided){
			OnDecided = onDecided;
		}

		/// <summary>
		/// 	Enable this instance.
		/// </summary>
		public virtual void Enable ()
		{
			f_enabled = true;
		}

		/// <summary>
		/// 	Disable this instance.
		/// </summary>
		public virtual void Disable ()
		{
			f_enabled = false;
		}

		/// <summary>
		/// 	Determines whether this instance is enabled.
		/// </summary>
		/// <returns><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</returns>
		public virtual bool IsEnabled ()
		{
			return f_enabled;
		}

		/// <summary>
		/// 	Checks the finger I.
		/// </summary>
		/// <returns><c>true</c>, if finger I was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckFingerID (int fingerID)
		{
			// Only finger IDs -100 and 0 are accepted. Every other ID makes the Ex handlers ignore
			// the event.
			if (fingerID == -100 || fingerID == 0) {
				return true;
			} else {
				return false;
			}
		}
	}
}
