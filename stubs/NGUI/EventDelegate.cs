// Stands in for NGUI's EventDelegate: a callback, or a target's method called by name, kept in lists and run in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback f_callback;
	MonoBehaviour f_target;
	string f_methodName;

	public EventDelegate(Callback call) { f_callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { f_target = target; f_methodName = methodName; }

	// a delegate whose MonoBehaviour is destroyed is not called any more
	public bool isValid => f_callback != null ? !(f_callback.Target is UnityEngine.Object o) || o : f_target && !string.IsNullOrEmpty(f_methodName);

	// Runs the callback; a method named by string gets the arguments it declares (missing ones default).
	public bool Execute(params object[] args)
	{
		if (!isValid) return false;
		if (f_callback != null) { f_callback(); return true; }
		var ms = f_target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == f_methodName).ToArray();
		var mi = ms.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? ms.FirstOrDefault();
		if (mi == null) { Debug.LogError("[EventDelegate] " + f_target.GetType() + " has no method " + f_methodName); return false; }
		var ps = mi.GetParameters();
		var call = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			call[i] = i < args.Length ? args[i] : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
		try { mi.Invoke(f_target, call); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		return true;
	}

	public override bool Equals(object obj) =>
		obj is Callback c ? f_callback != null && f_callback.Equals(c) :
		obj is EventDelegate d && (f_callback != null ? f_callback.Equals(d.f_callback) : d.f_callback == null && ReferenceEquals(f_target, d.f_target) && f_methodName == d.f_methodName);
	public override int GetHashCode() => f_callback != null ? f_callback.GetHashCode() : (f_methodName ?? "").GetHashCode();

	// adds unless the same callback or target method is already in the list
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var d = list.FirstOrDefault(x => x != null && x.Equals(callback));
		if (d == null) list.Add(d = new EventDelegate(callback));
		return d;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev) { if (!list.Any(x => x != null && x.Equals(ev))) list.Add(ev); }

	// Runs every delegate of the list with the arguments (a copy: a callback may change the list).
	public static void Execute(List<EventDelegate> list, params object[] args)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d != null) d.Execute(args);
	}
}
