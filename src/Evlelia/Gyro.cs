/*
 * Static readers of Unity's accelerometer and gyroscope. GetAcceleration remaps the accelerometer
 * axes and smooths them with a low-pass filter whose running value lives in a static field that
 * Enable and Disable reset to zero; the other methods read gyro values directly.
 */
using UnityEngine;

namespace Evlelia {
	public class Gyro {
		private static Vector3 f_acceleration;

		public Gyro() {
		}

		public static bool IsSupported() {
			return SystemInfo.supportsGyroscope;
		}
		
		public static void Enable() {
			UnityEngine.Input.gyro.enabled = true;
			f_acceleration = Vector3.zero;
		}
		
		public static void Disable() {
			UnityEngine.Input.gyro.enabled = false;
			f_acceleration = Vector3.zero;
		}

		/// <summary>
		/// 加速度
		/// </summary>
		/// <param name="kFilteringFactor"> フィルタリング係数 </param>
		public static Vector3 GetAcceleration(float kFilteringFactor = 0.1f) {
			// Device.acceleration の座標系から Gyro.userAcceleration の座標系に変換する（参考: http://answers.unity3d.com/questions/306594/problem-with-acceleration-sensor.html）
			Vector3 acceleration = Vector3.zero;
			// Swaps x and y and negates the new x, so a raw (1, 2, 3) becomes (-2, 1, 3).
			acceleration.x = -UnityEngine.Input.acceleration.y;
			acceleration.y = UnityEngine.Input.acceleration.x;
			acceleration.z = UnityEngine.Input.acceleration.z;
			
			// ローパスフィルタ法
			f_acceleration.x = acceleration.x * kFilteringFactor + f_acceleration.x * (1f - kFilteringFactor);
			// Each axis, x above included, keeps (1 - k) of its old value and adds k of the new
			// one; with k = 0.1 and a steady input of 1 from zero, results run 0.1, 0.19, 0.271,
			// and a k of 1 turns smoothing off.
			f_acceleration.y = acceleration.y * kFilteringFactor + f_acceleration.y * (1f - kFilteringFactor);
			f_acceleration.z = acceleration.z * kFilteringFactor + f_acceleration.z * (1f - kFilteringFactor);
			
			return f_acceleration;
		}

		/// <summary>
		/// ユーザー加速度
		/// </summary>
		public static Vector3 GetUserAcceleration() {
			// Gyro.userAcceleration の座標系に変換する
			Vector3 acceleration = Vector3.zero;
			// Rotates the x/y plane by the angle passed to Mathf.Cos and Mathf.Sin; z is copied
			// unchanged.
			acceleration.x = UnityEngine.Input.gyro.userAcceleration.x * Mathf.Cos(90f) - UnityEngine.Input.gyro.userAcceleration.y * Mathf.Sin(90f);
			acceleration.y = UnityEngine.Input.gyro.userAcceleration.x * Mathf.Sin(90f) + UnityEngine.Input.gyro.userAcceleration.y * Mathf.Cos(90f);
			acceleration.z = UnityEngine.Input.gyro.userAcceleration.z;
			
			return acceleration;
		}

		/// <summary>
		/// 回転率
		/// </summary>
		public static Vector3 GetRotation() {
			// Gyro.userAcceleration の座標系に変換する
			Vector3 rotation = Vector3.zero;
			// Same x/y rotation as GetUserAcceleration, applied to the rotation rate.
			rotation.x = UnityEngine.Input.gyro.rotationRate.x * Mathf.Cos(90f) - UnityEngine.Input.gyro.rotationRate.y * Mathf.Sin(90f);
			rotation.y = UnityEngine.Input.gyro.rotationRate.x * Mathf.Sin(90f) + UnityEngine.Input.gyro.rotationRate.y * Mathf.Cos(90f);
			rotation.z = UnityEngine.Input.gyro.rotationRate.z;
			
			return rotation;
		}

		/// <summary>
		/// 重力ベクトル
		/// </summary>
		public static Vector3 GetGravity() {
			Vector3 gravity = Vector3.zero;
			gravity.x = UnityEngine.Input.gyro.gravity.x;
			gravity.y = UnityEngine.Input.gyro.gravity.y;
			gravity.z = UnityEngine.Input.gyro.gravity.z;
			
			return gravity;
		}

		/// <summary>
		/// 回転
		/// </summary>
		public static Quaternion GetAttitude() {
			return UnityEngine.Input.gyro.attitude;
		}
	}
}
