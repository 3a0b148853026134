// Stand-in for Unity's engine (UnityEngine): coroutines, what they wait on, and scene loading.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>
    /// Runs at once to its first yield, then steps once a frame: after null the next frame, after
    /// WaitForSeconds once the time has passed, after an AsyncOperation or a Coroutine once it is
    /// done; a nested IEnumerator runs inside it.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private float resumeTime;
        private int steppedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Tick()
        {
            if (steppedFrame == Host.frameCount
                || waiting is WaitForSeconds && Time.time < resumeTime
                || waiting is AsyncOperation op && !op.isDone
                || waiting is Coroutine c && !c.done)
            {
                return;
            }
            Step();
        }

        internal void Step()
        {
            steppedFrame = Host.frameCount;
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                Host.Call(() => more = top.MoveNext());
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = top.Current;
                if (waiting is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                return;
            }
            done = true;
            Host.coroutines.Remove(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    /// <summary>
    /// A load's progress climbs to 0.9 over three frames and waits there while scene activation
    /// is not allowed; activation destroys every root object not kept by DontDestroyOnLoad.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<(string name, AsyncOperation op)> loading = new List<(string, AsyncOperation)>();

        internal static string loadedScene;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { allowSceneActivation = true };
            loading.Add((sceneName, op));
            return op;
        }

        internal static void Advance()
        {
            foreach (var (name, op) in loading.ToList())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = System.Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove((name, op));
                    foreach (GameObject root in Host.roots.Where(r => !r.keep).ToList())
                    {
                        Host.DestroyNow(root);
                    }
                    loadedScene = name;
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        internal static void Clear()
        {
            loading.Clear();
            loadedScene = null;
        }
    }
}
