/*
 * Builds iTween calls from TweenInfo settings. Each Play method turns the settings into an
 * argument Hashtable through MakeArgs and adds its own target keys before calling the matching
 * iTween method. Each Stop method stops one tween kind only when IsPlaying finds a component of
 * that kind. Key strings come from KeyNames, indexed by KeyType, so the two must stay in the same
 * order. Times and delays are given in frames and converted to seconds using
 * Application.targetFrameRate.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Evlelia
{
	public class Tween
	{
		/// <summary>
		/// These copy the GraphicObject.MoveEventType ids, and nothing in this class reads them.
		/// </summary>
		public const int TYPE_POSITION = GraphicObject.MoveEventType.POSITION;
		public const int TYPE_ROTATION = GraphicObject.MoveEventType.ROTATION;
		public const int TYPE_SCALE = GraphicObject.MoveEventType.SCALE;
		public const int TYPE_COLOR = GraphicObject.MoveEventType.COLOR;
		public const int TYPE_ALPHA = GraphicObject.MoveEventType.ALPHA;

		/// <summary>
		/// Each member's position is its index into KeyNames, so adding or reordering a member
		/// without the same change there maps it to the wrong key.
		/// </summary>
		public enum KeyType
		{
			X,
			Y,
			Z,
			R,
			G,
			B,
			A,
			FromValue,
			ToValue,
			Time,
			IsLocal,
			EaseType,
			LoopType,
			Delay,
			OnStartFunction,
			OnStartParam,
			OnUpdateFunction,
			OnUpdateParam,
			OnCompleteFunction,
			OnCompleteParam,
			Path,
			OrientToPath,
			IncludeChildren,
		};
		/// <summary>
		/// The array holds 23 names, one for each KeyType member and in the same order.
		/// </summary>
		public static string[] KeyNames = new string[]{
			"x",
			"y",
			"z",
			"r",
			"g",
			"b",
			"a",
			"from",
			"to",
			"time",
			"islocal",
			"easetype",
			"looptype",
			"delay",
			"onstart",
			"onstartparams",
			"onupdate",
			"onupdateparams",
			"oncomplete",
			"oncompleteparams",
			"path",
			"orienttopath",
			"includechildren"
		};

		public static string GetKeyName(KeyType keyType)
		{
			// The enum value is cast directly to an array index, so a value outside KeyNames
			// throws.
			return KeyNames[(int)keyType];
		}

		public static void PlayMoveTo(GameObject targetObject, TweenInfo info)
		{
			Hashtable args = MakeArgs(targetObject, info);
			// When a path array is set, it takes priority over toValue and is sent with the
			// orient-to-path flag. Otherwise toValue is sent as "position".
			if(info.toValues != null)
			{
				args[GetKeyName(KeyType.Path)] = info.toValues;
				args[GetKeyName(KeyType.OrientToPath)] = info.orientToPath;
			}
			else
			{
				args["position"] = info.toValue;
			}
			iTween.MoveTo(targetObject, args);
		}

		public static void PlayRotateTo(GameObject targetObject, TweenInfo info)
		{
			Hashtable args = MakeArgs(targetObject, info);
			// The rotation and scale calls send toValue under their own iTween key in the same way
			// that a single-point move uses "position".
			args["rotation"] = info.toValue;
			iTween.RotateTo(targetObject, args);
		}

		public static void PlayScaleTo(GameObject targetObject, TweenInfo info)
		{
			Hashtable args = MakeArgs(targetObject, info);
			args["scale"] = info.toValue;
			iTween.ScaleTo(targetObject, args);
		}

		public static void PlayValueTo(GameObject targetObject, TweenInfo info)
		{
			Hashtable args = MakeArgs(targetObject, info);
			// ValueTo is the only call that sends a from value as well as a to value.
			args[GetKeyName(KeyType.FromValue)] = info.fromValue;
			args[GetKeyName(KeyType.ToValue)] = info.toValue;
			iTween.ValueTo(targetObject, args);
		}

		// TweenInfo から iTween の引数を作る（時間と遅延はフレーム数なので秒に直す）
		private static Hashtable MakeArgs(GameObject targetObject, TweenInfo info)
		{
			Hashtable args = new Hashtable();
			// Frames are converted to seconds, so a time of 30 at a targetFrameRate of 60 becomes
			// 0.5, and the delay is converted the same way.
			args[GetKeyName(KeyType.Time)] = (float)info.time / (float)Application.targetFrameRate;
			args[GetKeyName(KeyType.Delay)] = (float)info.delay / (float)Application.targetFrameRate;
			// InterpolationMode の値は iTween.EaseType と同じ並び
			args[GetKeyName(KeyType.EaseType)] = (iTween.EaseType)(int)info.mode;
			// Any loop type other than Loop or PingPong, including None, maps to iTween's none.
			switch(info.loopType)
			{
			case Mathf.InterpolationLoopType.Loop:
				args[GetKeyName(KeyType.LoopType)] = iTween.LoopType.loop;
				break;
			case Mathf.InterpolationLoopType.PingPong:
				args[GetKeyName(KeyType.LoopType)] = iTween.LoopType.pingPong;
				break;
			default:
				args[GetKeyName(KeyType.LoopType)] = iTween.LoopType.none;
				break;
			}
			// The localChanged field is sent as the islocal flag.
			args[GetKeyName(KeyType.IsLocal)] = info.localChanged;
			// Each callback is added only when its function name is non-empty, so unused callbacks
			// leave no keys in the table.
			AddCallback(args, targetObject, KeyType.OnStartFunction, KeyType.OnStartParam, info.onStartFunctionName, info.onStartParam);
			AddCallback(args, targetObject, KeyType.OnUpdateFunction, KeyType.OnUpdateParam, info.onUpdateFunctionName, info.onUpdateParam);
			AddCallback(args, targetObject, KeyType.OnCompleteFunction, KeyType.OnCompleteParam, info.onCompleteFunctionName, info.onCompleteParam);
			return args;
		}

		// コールバックは SendMessage で対象のオブジェクトに送る
		private static void AddCallback(Hashtable args, GameObject targetObject, KeyType functionKey, KeyType paramKey, string functionName, object param)
		{
			if(string.IsNullOrEmpty(functionName) == false)
			{
				args[GetKeyName(functionKey)] = functionName;
				// The target key is the function key plus "target", such as "onstarttarget", so
				// the callback is sent to the tweened object itself. The param key is set even
				// when the param is null.
				args[GetKeyName(functionKey) + "target"] = targetObject;
				args[GetKeyName(paramKey)] = param;
			}
		}

		public static void StopMoveTo(GameObject targetObject)
		{
			// iTween.Stop is called only when IsPlaying finds a running tween of that kind, and
			// the same guard is used by the other four Stop methods.
			string type = "move";
			if(IsPlaying(targetObject, type))
			{
				iTween.Stop(targetObject, type);
			}
		}

		public static void StopRotateTo(GameObject targetObject)
		{
			string type = "rotate";
			if(IsPlaying(targetObject, type))
			{
				iTween.Stop(targetObject, type);
			}
		}

		public static void StopScaleTo(GameObject targetObject)
		{
			string type = "scale";
			if(IsPlaying(targetObject, type))
			{
				iTween.Stop(targetObject, type);
			}
		}

		public static void StopColorTo(GameObject targetObject)
		{
			string type = "color";
			if(IsPlaying(targetObject, type))
			{
				iTween.Stop(targetObject, type);
			}
		}

		public static void StopValueTo(GameObject targetObject)
		{
			string type = "value";
			if(IsPlaying(targetObject, type))
			{
				iTween.Stop(targetObject, type);
			}
		}

		public static bool IsPlaying(GameObject targetObject, string type = null)
		{
			// With no type given, any iTween component counts. Otherwise the component's type and
			// method strings are joined, for example "move" and "to" become "moveto", and the
			// first type.Length characters are compared with the type ignoring case, so "move"
			// matches.
			Component[] components = targetObject.GetComponents<iTween>();
			if (components != null && components.Length > 0)
			{
				if (string.IsNullOrEmpty(type) == true)
					return true;
				foreach (iTween i in components)
				{
					string name = i.type + i.method;
					if (string.IsNullOrEmpty(name) == false)
					{
						name = name.Substring(0, type.Length);
						if (name.ToLower() == type.ToLower())
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The defaults describe a zero-frame, linear, non-looping local tween with no callbacks.
		/// Each SetParamOf method overwrites only its own fields, so a reused instance keeps values
		/// such as toValues or fromValue from an earlier call.
		/// </summary>
		public class TweenInfo
		{
			public object toValue = null;
			public object fromValue = null;
			public Vector3[] toValues = null;
			public int time = 0;
			public Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear;
			public Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None;
			public int delay = 0;
			public bool localChanged = true;
			public bool orientToPath = false;
			public bool includeChildren = false;
			public string onStartFunctionName = null;
			public object onStartParam = null;
			public string onUpdateFunctionName = null;
			public object onUpdateParam = null;
			public string onCompleteFunctionName = null;
			public object onCompleteParam = null;

			/// <summary>
			/// This single-point overload sets toValue and leaves toValues as it was, and
			/// PlayMoveTo checks toValues first.
			/// </summary>
			public void SetParamOfMoveTo(Vector3 toValue, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, bool localChanged = true, 
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValue = toValue;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.localChanged = localChanged;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}

			/// <summary>
			/// The path overload stores the waypoint array together with the orientToPath flag that
			/// PlayMoveTo sends alongside it.
			/// </summary>
			public void SetParamOfMoveTo(Vector3[] toValues, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, 
				bool localChanged = true, bool orientToPath = false, 
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValues = toValues;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.localChanged = localChanged;
				this.orientToPath = orientToPath;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}

			public void SetParamOfRotateTo(Vector3 toValue, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, bool localChanged = true, 
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValue = toValue;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.localChanged = localChanged;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}

			public void SetParamOfScaleTo(Vector3 toValue, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, bool localChanged = true,
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValue = toValue;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.localChanged = localChanged;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}

			/// <summary>
			/// The color overload is the only one that sets includeChildren, and MakeArgs does not
			/// send that field.
			/// </summary>
			public void SetParamOfColorTo(Color toValue, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, bool localChanged = true, bool includeChildren = false, 
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValue = toValue;
				this.includeChildren = includeChildren;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.localChanged = localChanged;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}

			/// <summary>
			/// The value overload leaves localChanged unchanged, so MakeArgs still sends the
			/// field's current value as islocal.
			/// </summary>
			public void SetParamOfValueTo(object toValue, object fromValue, int time, Mathf.InterpolationMode mode = Mathf.InterpolationMode.Linear, Mathf.InterpolationLoopType loopType = Mathf.InterpolationLoopType.None, int delay = 0, 
				string onStartFunctionName = null, object onStartParam = null,
				string onUpdateFunctionName = null, object onUpdateParam = null,
				string onCompleteFunctionName = null, object onCompleteParam = null)
			{
				this.toValue = toValue;
				this.fromValue = fromValue;
				this.time = time;
				this.mode = mode;
				this.loopType = loopType;
				this.delay = delay;
				this.onStartFunctionName = onStartFunctionName;
				this.onStartParam = onStartParam;
				this.onUpdateFunctionName = onUpdateFunctionName;
				this.onUpdateParam = onUpdateParam;
				this.onCompleteFunctionName = onCompleteFunctionName;
				this.onCompleteParam = onCompleteParam;
			}
		};
	}
}
