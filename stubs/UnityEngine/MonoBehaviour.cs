// Stand-in for Unity's MonoBehaviour and coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's StartCoroutine(string) also takes an optional value argument passed to the method.
    /// This stub has no such argument, and it looks up only methods that take no parameters.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enableSent;

        // Runs the body now up to its first yield; nothing starts on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = null;
            for (Type t = GetType(); t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (m == null)
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);

        internal override void EnabledChanged()
        {
            if (Engine.begun && awoken && gameObject.activeInHierarchy)
            {
                if (enabled)
                {
                    Engine.SendEnable(this);
                }
                else
                {
                    Engine.SendDisable(this);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool endOfFrame;
        internal Coroutine waitFor;
    }
}
