// Stand-in for Unity's MonoBehaviour (UnityEngine): script base with coroutines and delayed calls by name (game time).
using System;
using System.Collections;
using System.Reflection;
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine(this, routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.routines) if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.routines) if (ReferenceEquals(c.owner, this)) c.done = true; }

        public void Invoke(string methodName, float time) => Schedule(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate > 0 ? repeatRate : -1);
        void Schedule(string m, float time, float rate)
        {
            if (Dead(this)) return;
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = m, due = Engine.now + time, rate = rate });
        }
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        internal void CallByName(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName, Type.EmptyTypes);
            if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else Call(m, null);
        }
    }
}
