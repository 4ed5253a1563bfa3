// Stand-in for UnityEngine.MonoBehaviour and coroutines: Awake/OnEnable/Start/Update/LateUpdate/FixedUpdate,
// OnDisable/OnDestroy, StartCoroutine with nested routines, Invoke/CancelInvoke, as the Engine frame loop drives them.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Coroutine m_WaitingOn;
        internal object m_Yield;
        internal float m_ResumeTime;
        internal int m_YieldFrame;
        internal int m_YieldTick;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.m_ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine = m.Invoke(this, args) as IEnumerator;
            // On an inactive object this returns null without logging, unlike Unity, which logs
            // the same inactive-object error as the IEnumerator overload.
            if (routine == null || !gameObject.m_ActiveInHierarchy) return null;
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.m_Routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
    }
}
