using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	/// <summary>
	/// 	UITweenListener.
	/// 	GraphicObjectのUpdateに使うトゥイーン処理を管理するクラス.
	/// </summary>
	public class UITweenListener : Object
	{
		/// <summary>
		/// One entry per moveEventType records whether that tween is still running. The -1 type is
		/// only a default before assignment.
		/// </summary>
		public class TweenInfo
		{
			/// <summary>
			/// 	処理中かどうか.
			/// </summary>
			public bool   processing = false;
			
			/// <summary>
			/// 	移動の種類.
			/// </summary>
			public int    moveEventType = -1;
		}
		
		/// <summary>
		/// 	Evlelia.GraphicObj
		/// 	EvleliaMenuSpriteのスプライトによって可変的に変わるので参照を持っておきます.
		/// </summary>
		protected GraphicObject	f_sprite;
		
		/// <summary>
		/// 	部品情報
		/// </summary>
		protected GraphicObject.PartsInfo f_partsInfo;
		
		/// <summary>
		/// 	在処理コールバック状態.
		/// </summary>
		protected List<TweenInfo> f_tweenInfos = new List<TweenInfo>();
		
		/// <summary>
		/// 	プロパティ名.
		/// </summary>
		protected string f_colorPropertyName = string.Empty;
		
		/// <summary>
		/// 	Gets the type of the move event.
		/// </summary>
		/// <returns>The move event type.</returns>
		/// <param name="moveEventType">Move event type.</param>
		protected TweenInfo GetTweenInfo(int moveEventType)
		{
			// This returns null when no entry exists. Every caller then adds one, so each type
			// gets a single entry.
			return f_tweenInfos.Find(
				delegate (TweenInfo c) {
					return c.moveEventType == moveEventType;
				}
			);
		}
		
		/// <summary>
		/// 	Adds the tween info.
		/// </summary>
		/// <returns>The added tween info.</returns>
		/// <param name="moveEventType">Move event type.</param>
		protected TweenInfo AddTweenInfo(int moveEventType)
		{
			// This does not check for duplicates. Callers add only after GetTweenInfo returns
			// null.
			TweenInfo info = new TweenInfo();
			info.moveEventType = moveEventType;
			f_tweenInfos.Add(info);
			return info;
		}
		
		/// <summary>
		/// Initialized the specified sprite and partsInfo.
		/// </summary>
		/// <param name="sprite">Sprite.</param>
		/// <param name="partsInfo">Parts info.</param>
		public virtual void Initialized (GraphicObject sprite, GraphicObject.PartsInfo partsInfo)
		{
			f_sprite	= sprite;
			f_partsInfo	= partsInfo;
		}
		
		/// <summary>
		/// 	Raises the tween event start event.
		/// </summary>
		/// <param name="moveEventType">Move event type.</param>
		public virtual void OnTweenEventStart (int moveEventType)
		{
			TweenInfo info = GetTweenInfo(moveEventType);
			if(info == null) info = AddTweenInfo(moveEventType);
			info.processing = true;
			// Initialized must have set f_sprite before any tween event arrives. Start and Update
			// mark the type running; only Complete clears it.
			f_sprite.UpdateTweenEvent (GraphicObject.MoveEventState.Start, moveEventType, false, f_partsInfo);
		}
		
		/// <summary>
		/// 	Raises the tween event update event.
		/// </summary>
		/// <param name="moveEventType">Move event type.</param>
		public virtual void OnTweenEventUpdate (int moveEventType)
		{
			TweenInfo info = GetTweenInfo(moveEventType);
			if(info == null) info = AddTweenInfo(moveEventType);
			info.processing = true;
			f_sprite.UpdateTweenEvent (GraphicObject.MoveEventState.Update, moveEventType, false, f_partsInfo);
		}
		
		/// <summary>
		/// 	Raises the tween event complete event.
		/// </summary>
		/// <param name="moveEventType">Move event type.</param>
		public virtual void OnTweenEventComplete (int moveEventType)
		{
			TweenInfo info = GetTweenInfo(moveEventType);
			if(info == null) info = AddTweenInfo(moveEventType);
			info.processing = false;
			// Only the Complete state passes true to the sprite.
			f_sprite.UpdateTweenEvent (GraphicObject.MoveEventState.Complete, moveEventType, true, f_partsInfo);
		}
		
		/// <summary>
		/// 	Starts the tween.
		/// </summary>
		/// <param name="moveEventType">Move event type.</param>
		public virtual void StartTween (int moveEventType)
		{
			TweenInfo info = GetTweenInfo(moveEventType);
			if(info == null) info = AddTweenInfo(moveEventType);
			// Unlike OnTweenEventStart, this marks the type running without notifying the sprite.
			info.processing = true;
		}
		
		/// <summary>
		/// 	キャンセル.
		/// </summary>
		public virtual void CancelTween (int moveEventType)
		{
			// moveEventType毎のトゥイーン処理が動いているか
			if (moveEventType == Tween.TYPE_POSITION || moveEventType == Tween.TYPE_ROTATION ||
				moveEventType == Tween.TYPE_SCALE || moveEventType == Tween.TYPE_COLOR || moveEventType == Tween.TYPE_ALPHA) {
				// Only the five known types are marked stopped. Any other value matches no case
				// below and changes nothing.
				TweenInfo info = GetTweenInfo(moveEventType);
				if(info == null) info = AddTweenInfo(moveEventType);
				info.processing = false;
			}
			
			// 各GameObjectに登録しているTweenクラスのデータを除去する
			if (f_partsInfo != null) {
				// The Tween components are stopped only once Initialized has supplied parts info.
				// The processing flag above is cleared regardless.
				switch (moveEventType) {
				case Tween.TYPE_POSITION:
					Tween.StopMoveTo (f_partsInfo.gameObject);
					break;
				case Tween.TYPE_ROTATION:
					Tween.StopRotateTo (f_partsInfo.gameObject);
					break;
				case Tween.TYPE_SCALE:
					Tween.StopScaleTo (f_partsInfo.gameObject);
					break;
				case Tween.TYPE_COLOR:
					// Color and alpha are both stopped through StopValueTo.
					Tween.StopValueTo (f_partsInfo.gameObject);
					break;
				case Tween.TYPE_ALPHA:
					Tween.StopValueTo (f_partsInfo.gameObject);
					break;
				}
			}
		}
		
		/// <summary>
		/// 	終了
		/// </summary>
		public virtual bool IsFinishedTween (int moveEventType)
		{
			TweenInfo info = GetTweenInfo(moveEventType);
			// A type never started gets a new entry with processing false, so it reports finished.
			if(info == null) info = AddTweenInfo(moveEventType);
			return !info.processing;
		}
		
		/// <summary>
		/// 	Raises the tween color event update event.
		/// </summary>
		public virtual void OnTweenColorEventUpdate (Color value)
		{
			// Color updates are dropped until parts info is set, and the color type is not marked
			// running.
			if (f_partsInfo != null) {
				TweenInfo info = GetTweenInfo(Tween.TYPE_COLOR);
				if(info == null) info = AddTweenInfo(Tween.TYPE_COLOR);
				info.processing = true;
				f_sprite.OnTweenColorEventUpdate (value, f_partsInfo);
			}
		}
		
		/// <summary>
		/// 	Raises the tween alpha event update event.
		/// </summary>
		/// <param name="value">Value.</param>
		public virtual void OnTweenAlphaEventUpdate (float value)
		{
			// Alpha updates are dropped until parts info is set, the same as color.
			if (f_partsInfo != null) {
				TweenInfo info = GetTweenInfo(Tween.TYPE_ALPHA);
				if(info == null) info = AddTweenInfo(Tween.TYPE_ALPHA);
				info.processing = true;
				f_sprite.OnTweenAlphaEventUpdate (value, f_partsInfo);
			}
		}
	}
}
