/*
 * Abstract base for effect tasks, holding the parent, position and integer parameter that
 * Effect.Entry sets right after creating it, for subclasses to read.
 */
using UnityEngine;

namespace Evlelia {
	public abstract class EffectObject : Task {
		protected Object f_parent;
		protected Vector3 f_position = new Vector3(0f, 0f, 0f);
		protected int f_param;
		
		protected EffectObject() {
		}

		public override void OnAwake() {
			SetName("EffectObject");
		}
		
		public override void OnStart() {
		}
		
		public override void OnUpdate() {
		}

		public void SetEffectParent(Object parent) {
			f_parent = parent;
		}

		public void SetEffectPosition(Vector3 position) {
			SetEffectPosition(position.x, position.y, position.z);
		}

		public void SetEffectPosition(float x, float y, float z) {
			// Set writes into the existing vector in place.
			f_position.Set(x, y, z);
		}
		
		public void SetParam(int param) {
			f_param = param;
		}
	}
}
