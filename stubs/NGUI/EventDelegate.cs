// Replacement of NGUI's EventDelegate (written for this project, not NGUI's code): a serialized (target, method
// name) pair or a code callback, kept in lists such as UIButton.onClick and run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    [NonSerialized] private Callback mCallback;

    private EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Adds a callback unless the list already holds it; returns its entry.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
            if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    /// <summary>Adds an entry unless the list already holds the same callback or target and method.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate d in list)
        {
            if (ev.mCallback != null ? ev.mCallback.Equals(d.mCallback) : d.mCallback == null && d.mTarget == ev.mTarget && d.mMethodName == ev.mMethodName)
                return;
        }
        list.Add(ev);
    }

    /// <summary>Runs every entry of the list, in order (entries added meanwhile wait for the next time).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Run();
    }

    private void Run()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        MethodInfo m = Lifecycle.FindMethod(mTarget.GetType(), mMethodName);
        if (m == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
            return;
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
        try
        {
            m.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
