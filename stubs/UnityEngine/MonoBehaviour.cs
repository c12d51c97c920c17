// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        /// <summary>While Awake runs, nested calls leave this behaviour to the outer one (OnEnable comes after Awake).</summary>
        internal bool awaking;
        internal bool isOn;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        /// <summary>Starts the method of that name (any visibility), converting value to its parameter type.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (!Engine.CallByName(this, methodName, value, out object routine))
            {
                Engine.Print("[Coroutine] " + methodName + " not found on " + GetType().Name);
            }
            return Engine.StartCoroutine(this, routine as IEnumerator, methodName);
        }

        /// <summary>Stops the coroutines that were started by that name.</summary>
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        /// <summary>The frame of the last yield: the coroutine resumes only in a later frame.</summary>
        internal int frame;
        /// <summary>The condition to resume on; null waits one frame.</summary>
        internal System.Func<bool> ready;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }
}
