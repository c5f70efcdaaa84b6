// Stand-in for NGUI's EventDelegate (Tasharen NGUI, shipped as source in the Unity project):
// a callback, or a target MonoBehaviour plus a method name called by reflection with its
// Parameters. Lists of them are what NGUI widgets fire (onClick, onChange ...).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	/// <summary>
	/// One argument of the target method: a fixed value, an object, or a field/property of an object.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		[NonSerialized] public Type expectedType = typeof(void);

		[NonSerialized] object mValue;

		public Parameter () { }
		public Parameter (UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter (object val) { mValue = val; }

		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				string member = this.field;	// "field" alone would mean the property's backing field
				if ((object)obj != null && !string.IsNullOrEmpty(member))
				{
					Type type = obj.GetType();
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
					PropertyInfo prop = type.GetProperty(member, flags);
					if (prop != null) return prop.GetValue(obj, null);
					FieldInfo fi = type.GetField(member, flags);
					if (fi != null) return fi.GetValue(obj);
				}
				return (object)obj;
			}
			set { mValue = value; }
		}
	}

	public delegate void Callback ();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] MethodInfo mMethod;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot = false;

	public EventDelegate () { }
	public EventDelegate (Callback call) { Set(call); }
	public EventDelegate (MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { mTarget = value; mMethod = null; mParameters = null; mCachedCallback = null; }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { mMethodName = value; mMethod = null; mParameters = null; mCachedCallback = null; }
	}

	/// <summary>
	/// One entry per parameter of the target method (created on first read), for the caller to fill in.
	/// </summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod();
				ParameterInfo[] infos = (m != null) ? m.GetParameters() : new ParameterInfo[0];
				mParameters = new Parameter[infos.Length];
				for (int i = 0; i < infos.Length; ++i)
				{
					mParameters[i] = new Parameter();
					mParameters[i].expectedType = infos[i].ParameterType;
				}
			}
			return mParameters;
		}
	}

	public bool isValid
	{
		get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	public void Set (Callback call)
	{
		mTarget = null; mMethodName = null; mMethod = null; mParameters = null;
		mCachedCallback = call;
	}

	public void Set (MonoBehaviour target, string methodName)
	{
		mCachedCallback = null; mMethod = null; mParameters = null;
		mTarget = target;
		mMethodName = methodName;
	}

	MethodInfo FindMethod ()
	{
		if (mMethod != null) return mMethod;
		if ((object)mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name == mMethodName) { mMethod = m; break; }
			}
		}
		return mMethod;
	}

	/// <summary>
	/// Calls the callback, or the target's method with the parameters' values. False if there is nothing to call.
	/// </summary>
	public bool Execute ()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName);
			return false;
		}
		ParameterInfo[] infos = method.GetParameters();
		object[] args = null;
		if (infos.Length > 0)
		{
			Parameter[] pars = parameters;
			args = new object[infos.Length];
			for (int i = 0; i < infos.Length; ++i)
				args[i] = (i < pars.Length && pars[i] != null) ? pars[i].value : null;
		}
		try
		{
			method.Invoke(mTarget, args);
		}
		catch (TargetInvocationException ex)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
		}
		return true;
	}

	/// <summary>The same callback, or the same target and method name, is the same delegate; Add skips it.</summary>
	public override bool Equals (object obj)
	{
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (mCachedCallback != null) return mCachedCallback == other.mCachedCallback;
		return other.mCachedCallback == null && (object)other.mTarget == (object)mTarget && other.mMethodName == mMethodName;
	}

	public override int GetHashCode () { return mCachedCallback != null ? mCachedCallback.GetHashCode() : (mMethodName ?? string.Empty).GetHashCode(); }

	bool Matches (Callback callback)
	{
		if (mCachedCallback != null) return mCachedCallback == callback;
		return callback != null && (object)callback.Target == (object)mTarget && callback.Method.Name == mMethodName;
	}

	/// <summary>
	/// Runs every delegate of the list. An exception is logged and the rest still run; one-shot entries are removed.
	/// </summary>
	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try
				{
					del.Execute();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}


	/// <summary>Replaces the whole list with this one callback.</summary>
	public static EventDelegate Set (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// <summary>Appends the callback unless it is already in the list.</summary>
	public static EventDelegate Add (List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Matches(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add (List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add (List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		if (list.Contains(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].Matches(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove (List<EventDelegate> list, EventDelegate ev)
	{
		return list != null && list.Remove(ev);
	}
}
