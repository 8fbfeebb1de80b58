/*
 * Static wrappers expose Unity's platform queries: time scale, operating system, model name,
 * language, network reachability, memory figures, garbage collection, quitting, and an Android
 * battery level read through a Java class. The OS and model name are looked up once and cached in
 * static fields.
 */
using UnityEngine;
using System;

namespace Evlelia {
	public class Device {
		/// <summary>
		/// 動作OS
		/// </summary>
		public enum OperationSystem {
			/// <summary>
			/// 不明
			/// </summary>
			Unknown,
			/// <summary>
			/// Windows
			/// </summary>
			Windows,
			/// <summary>
			/// Mac
			/// </summary>
			Mac,
			/// <summary>
			/// Android
			/// </summary>
			Android,
			/// <summary>
			/// iOS
			/// </summary>
			iOS
		}
		
		public enum BatteryStatus {
			Unknown = -1,
			Charging = 0,
			NotCharging = 1,
			Full = 2
		}

		/// <summary>
		/// Starts as Unknown, the enum's zero value, which GetOperationSystem treats as not yet
		/// detected.
		/// </summary>
		private static OperationSystem f_operationSystem;

		public Device() {
		}

		private static string f_modelName = string.Empty;
		
		public static void SetTimeScale(float time) {
			Time.timeScale = time;
		}

		public static float GetTimeScale() {
			return Time.timeScale;
		}

		/// <summary>
		/// 動作OSを取得する
		/// </summary>
		public static OperationSystem GetOperationSystem() {
			// If no name matches, the field stays Unknown and the string checks run again on the
			// next call.
			if (f_operationSystem == OperationSystem.Unknown) {
				// Checked in order, so a string containing both "Windows" and "Mac" resolves to
				// Windows.
				if (SystemInfo.operatingSystem.Contains("Windows")) {
					f_operationSystem = OperationSystem.Windows;
				} else if (SystemInfo.operatingSystem.Contains("Mac")) {
					f_operationSystem = OperationSystem.Mac;
				} else if (SystemInfo.operatingSystem.Contains("Android")) {
					f_operationSystem = OperationSystem.Android;
				} else if (SystemInfo.operatingSystem.Contains("iPhone")) {
					f_operationSystem = OperationSystem.iOS;
				}
			}

			return f_operationSystem;
		}

		/// <summary>
		/// 端末のモデル名を取得する
		/// </summary>
		/// <returns> 端末のモデル名 </returns>
		public static string GetModelName() {
			// An empty deviceModel is not kept as a cached value, so it is queried again next
			// time.
			if (string.IsNullOrEmpty(f_modelName)) {
				f_modelName = SystemInfo.deviceModel;
			}

			return f_modelName;
		}

		/// <summary>
		/// システム言語の取得
		/// </summary>
		/// <returns> システム言語コード(省略名)の取得 </returns>
		public static SystemLanguage GetSystemLanguage() {
			return Application.systemLanguage;
		}

		/// <summary>
		/// ネット接続確認
		/// </summary>
		public static bool IsInternetConnecting() {
			// Any reachability other than NotReachable, carrier or local network, counts as
			// connected; it does not show that a remote host answers.
			return (Application.internetReachability != NetworkReachability.NotReachable);
		}

		public static int GetSystemMemorySize() {
			return SystemInfo.systemMemorySize;
		}

		/// <summary>
		/// Monoヒープで使用した合計容量を返す
		/// </summary>
		public static uint GetMonoUsedSize() {
			return UnityEngine.Profiler.GetMonoUsedSize();
		}

		/// <summary>
		/// Monoヒープ容量
		/// </summary>
		public static uint GetMonoHeapSize() {
			return UnityEngine.Profiler.GetMonoHeapSize();
		}

		/// <summary>
		/// Monoの総使用メモリー
		/// </summary>
		public static uint GetTotalAllocatedMemory() {
			return UnityEngine.Profiler.GetTotalAllocatedMemory();
		}

		/// <summary>
		/// 全体のメモリ占有量
		/// </summary>
		public static uint GetTotalReservedMemory() {
			return UnityEngine.Profiler.GetTotalReservedMemory();
		}

		public static void StartGarbageCollection() {
			System.GC.Collect();
		}
		
		/// <summary>
		/// アプリの終了
		/// </summary>
		public static void QuitApplication() {
			Application.Quit();
		}

		/// <summary>
		/// バッテリー残量の取得 (Androidのみ)
		/// 0～100%
		/// </summary>
		public static int GetBatteryLevel() {
			// AndroidJavaClass needs the Android runtime, so this call works only there; the using
			// block disposes the class handle once the static call returns.
			using (AndroidJavaClass androidClassBattery = new AndroidJavaClass("jp.co.evlelia.Battery")) {
				return androidClassBattery.CallStatic<int>("GetBatteryLevel");
			}
		}
	}
}
