using UnityEngine;
using System;

namespace Evlelia
{
	public class Tween
	{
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
			return KeyNames[(int)keyType];
		}

		public static void StopMoveTo(GameObject targetObject)
		{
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
			Component[] components = targetObject.GetComponents<iTween>();
			if (components != null)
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
