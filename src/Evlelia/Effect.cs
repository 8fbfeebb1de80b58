/*
 * Keeps a fixed-size table of effect tasks. Entry creates a task in the first free slot and sets
 * its parent, position and parameter. Cancel and CancelAll only ask effects to exit, and
 * OnLateUpdate later frees the slots of effects that report exited and lowers the live count.
 * SetObjectMax resizes the table and must run before Entry, which OnAwake does.
 */
using System;
using UnityEngine;

namespace Evlelia {
	public class Effect : Task {
		private const int DEFAULT_EFFECT_OBJECT_MAX = 10;

		private EffectObject[] f_effectObjects;
		private int f_objectMax;
		private int f_entryEffectNum;

		public Effect() {
		}

		public override void OnAwake() {
			SetName("Effect");
			SetObjectMax(DEFAULT_EFFECT_OBJECT_MAX);
		}
		
		public override void OnStart() {
		}
		
		public override void OnUpdate() {
		}

		public override void OnLateUpdate() {
			// A cancelled effect keeps its slot and its place in the count until IsExited turns
			// true here.
			for (int index = 0; index < f_objectMax; ++index) {
				if (f_effectObjects[index] != null && f_effectObjects[index].IsExited()) {
					--f_entryEffectNum;
					f_effectObjects[index] = null;
				}
			}
		}

		public EffectObject Entry(Type type, Vector3 position, int param = 0) {
			return Entry(type, position.x, position.y, position.z, param);
		}

		public EffectObject Entry(Type type, float x = 0, float y = 0, float z = 0, int param = 0) {
			return Entry(type, null, x, y, z, param);
		}

		public EffectObject Entry(Type type, Object parent, Vector3 position, int param = 0) {
			return Entry(type, parent, position.x, position.y, position.z, param);
		}
		
		public EffectObject Entry(Type type, Object parent, float x = 0, float y = 0, float z = 0, int param = 0) {
			// Returns null when every slot is full; with the default maximum of 10, the eleventh
			// concurrent entry fails.
			for (int index = 0; index < f_objectMax; ++index) {
				if (f_effectObjects[index] == null) {
					// The cast throws if the created task is not an EffectObject.
					f_effectObjects[index] = (EffectObject)AddTask(type);

					if (parent != null) {
						f_effectObjects[index].SetEffectParent(parent);
					}

					f_effectObjects[index].SetEffectPosition(x, y, z);
					f_effectObjects[index].SetParam(param);
					++f_entryEffectNum;

					return f_effectObjects[index];
				}
			}

			return null;
		}

		public void SetObjectMax(int objectMaxValue) {
			// On the first call f_objectMax is still 0, so CancelAll does not touch the
			// unallocated array.
			CancelAll();
			f_effectObjects = null;
			f_objectMax = objectMaxValue;
			// Effects from the old table are only told to exit; they are absent from the new table
			// and its count.
			f_effectObjects = new EffectObject[f_objectMax];
			
			for (int i = 0; i < f_objectMax; ++i) {
				f_effectObjects[i] = null;
			}
			
			f_entryEffectNum = 0;
		}
		
		/// <summary>
		/// エフェクトをすべて終了する
		/// </summary>
		public void CancelAll() {
			for (int index = 0; index < f_objectMax; ++index) {
				if (f_effectObjects[index] != null) {
					f_effectObjects[index].Exit();
				}
			}
		}

		/// <summary>
		/// エフェクトを終了する
		/// </summary>
		/// <param name="effectObjects"> エフェクト </param>
		public void Cancel(EffectObject[] effectObjects) {
			if (effectObjects != null && effectObjects.Length != 0) {
				for (int index = 0; index < effectObjects.Length; index++) {
					Cancel(effectObjects[index]);
				}
			}
		}

		/// <summary>
		/// エフェクトを終了する
		/// </summary>
		/// <param name="effectObject"> エフェクト </param>
		public void Cancel(EffectObject effectObject) {
			if (effectObject != null) {
				effectObject.Exit();
			}
		}
		
		public int GetEntryEffectNum() {
			return f_entryEffectNum;
		}
	}
}
