/*
 * Adds handling of the PINHOLE_SIZE move event to UITweenListener. Size tween updates mark that
 * event's TweenInfo as processing and pass the value to the PinHoleMenuSprite. Cancelling clears
 * the flag and stops the value tween, and other event types go to the base class.
 */
using UnityEngine;

namespace Evlelia {
	public class PinHoleTweenListener : UITweenListener {

		public PinHoleTweenListener() {
		}

		public override void CancelTween(int moveEventType) {
			if(f_partsInfo == null) return;
			switch(moveEventType) {
			case PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE:{
				TweenInfo tweenInfo = GetTweenInfo(moveEventType);
				if(tweenInfo == null) {
					// The TweenInfo is created on demand, so the flag is recorded even before any
					// update has run.
					tweenInfo = AddTweenInfo(moveEventType);
				}
				tweenInfo.processing = false;
				Tween.StopValueTo(f_partsInfo.gameObject);
			}break;
			default:
				base.CancelTween(moveEventType);
				break;
			}
		}

		public virtual void OnTweenPinHoleSizeEventUpdate(float value) {
		if(f_partsInfo == null) return;
		TweenInfo tweenInfo = GetTweenInfo(PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
		if(tweenInfo == null) {
			tweenInfo = AddTweenInfo(PinHoleMenuSprite.PinHoleMoveEventType.PINHOLE_SIZE);
		}
		tweenInfo.processing = true;
		// The cast throws InvalidCastException if f_sprite is not a PinHoleMenuSprite.
		PinHoleMenuSprite sprite = (PinHoleMenuSprite)f_sprite;
		sprite.OnTweenPinHoleSizeEventUpdate(value, f_partsInfo);
		}
	}
}
