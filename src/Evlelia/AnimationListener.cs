/*
 * Records animation callbacks as state that other code can poll: a playing flag set by the start
 * and finish events, and the last integer sent to the receiver. It also fires Animator triggers on
 * named child objects from a comma-separated spec.
 */
using System;
using UnityEngine;

namespace Evlelia {
/// <summary>
/// Animation listener.
/// </summary>
[AddComponentMenu("Custom/Evlelia/AnimationListener")]
	public class AnimationListener : Object {
		
		bool f_playing;
		/// <summary>
		/// -1 means no parameter has arrived since creation or since the last InitReceiveParam.
		/// </summary>
		int f_receiveParam = -1;

		public AnimationListener() {
		}

		public void OnAnimationStart() {
			f_playing = true;
		}

		public void OnAnimationFinish() {
			f_playing = false;
		}

		public void OnAnimationReceiver(int param) {
			f_receiveParam = param;
		}

		public bool IsPlaying() {
			return f_playing;
		}

		public int GetReceiveParam() {
			return f_receiveParam;
		}

		public void InitReceiveParam() {
			f_receiveParam = -1;
		}

		/// <summary>
		/// The spec is "name:trigger" pairs joined by commas, e.g. "Door:Open,Lamp:On". The trigger
		/// is everything after the first colon. An entry is skipped if it has no name before a
		/// colon, if FindChildObject returns no object, or if that object has no Animator.
		/// </summary>
		public void OnTriggerToTarget(string target) {
		string[] targetsInfo = target.Split(new char[]{','});
		for(int ii=0; ii<targetsInfo.Length; ii++) {
			int index = targetsInfo[ii].IndexOf(":");
			if(index > 0) {
				string targetName = targetsInfo[ii].Substring(0, index);
				string triggerName = targetsInfo[ii].Substring(index+1);
				GameObject targetObject = FindChildObject(targetName, gameObject);
				if(targetObject != null) {
					Animator animator = targetObject.GetComponent<Animator>();
					if(animator) {
						animator.SetTrigger(triggerName);
					}
				}
			}
		}
    }
}
}
