/*
 * Stand-in for Unity's MonoBehaviour: coroutines (resumed on null, WaitForSeconds and
 * AsyncOperation), Invoke and InvokeRepeating by method name, and print. The player loop in
 * Engine.cs calls the lifecycle methods by reflection.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<Routine> routines = new List<Routine>();
        readonly List<Invocation> invocations = new List<Invocation>();

        class Routine
        {
            public IEnumerator body;
            public int resumeFrame;
            public double resumeTime;
            public AsyncOperation operation;
        }

        class Invocation
        {
            public string method;
            public double due;
            public float repeatRate;
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var started = new Routine { body = routine };
            routines.Add(started);
            Advance(started);
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void Invoke(string methodName, float time) =>
            invocations.Add(new Invocation { method = methodName, due = Engine.time + time, repeatRate = -1 });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Invocation { method = methodName, due = Engine.time + time, repeatRate = repeatRate });

        public static void print(object message) => Debug.Log(message);

        internal void StopAll()
        {
            routines.Clear();
            invocations.Clear();
        }

        void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.resumeFrame = Engine.frameCount + 1;
            routine.resumeTime = routine.body.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
            routine.operation = routine.body.Current as AsyncOperation;
        }

        /// <summary>Runs the invokes and coroutines that are due this frame.</summary>
        internal void RunDue()
        {
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (!invocations.Contains(invocation) || Engine.time < invocation.due - 1e-6)
                    continue;
                if (invocation.repeatRate < 0)
                    invocations.Remove(invocation);
                else
                    invocation.due += invocation.repeatRate;
                Engine.Call(this, invocation.method);
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && Engine.frameCount >= routine.resumeFrame
                    && Engine.time >= routine.resumeTime - 1e-6 && (routine.operation == null || routine.operation.isDone))
                    Advance(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A scene load in the background: not done, and no load, while activation is held.</summary>
    public class AsyncOperation
    {
        internal readonly string scene;

        internal AsyncOperation(string scene) { this.scene = scene; }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Host: whether the scene has been loaded.</summary>
        public bool isDone { get; internal set; }
    }
}
