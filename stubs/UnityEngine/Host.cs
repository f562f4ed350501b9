// Stand-in for the Unity engine's player loop (not here): the host's part that the start and the
// tests drive. Frames of 0.02 s of game time: Start before a component's first update, FixedUpdate,
// the physics sweep, Update, then Invoke calls, coroutines and tweens that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timed
        {
            public double at;
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Timed> invokes = new List<Timed>();
        internal static List<Timed> coroutines = new List<Timed>();
        internal static List<Func<bool>> tweens = new List<Func<bool>>();
        internal static bool loading;
        internal static double now;
        private static Action _build;

        /// <summary>
        /// Registers the scene for SceneManager.LoadScene, loads it and runs its first frame.
        /// </summary>
        public static void Start(Action build)
        {
            _build = build;
            Load();
            Step();
        }

        /// <summary>
        /// Destroys the scene (but what DontDestroyOnLoad keeps), builds it again and wakes it.
        /// </summary>
        internal static void Load()
        {
            foreach (GameObject go in roots.Where(g => !g.keptOnLoad).ToList())
            {
                Object.Destroy(go);
            }

            invokes.RemoveAll(t => t.owner.destroyed);
            coroutines.RemoveAll(t => t.owner.destroyed);
            tweens.Clear();
            loading = true;
            _build();
            loading = false;
            foreach (GameObject go in roots.ToList())
            {
                Wake(go);
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / 0.02); frames > 0; frames--)
            {
                Step();
            }
        }

        public static void Step()
        {
            // Every frame lasts 0.02 s of scaled time, whereas Unity measures each frame's real
            // duration.
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            List<MonoBehaviour> live = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started && b.gameObject.IsLive))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }

            // FixedUpdate runs once per frame here, whereas Unity runs it as many times as its
            // fixed timestep fits into the frame, possibly not at all.
            Each(live, "FixedUpdate");
            Physics.Sweep();
            Each(live, "Update");
            foreach (Timed invoke in invokes.Where(Due).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.owner.destroyed)
                {
                    Call(invoke.owner, invoke.method);
                }
            }

            foreach (Timed coroutine in coroutines.Where(Due).ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner.gameObject.IsLive)
                {
                    Resume(coroutine);
                }
            }

            foreach (Func<bool> tween in tweens.ToList())
            {
                if (!tween())
                {
                    tweens.Remove(tween);
                }
            }
        }

        /// <summary>
        /// The live components of a type: in the scene, not destroyed, active in the hierarchy.
        /// </summary>
        public static IEnumerable<T> Live<T>() where T : Component
        {
            return roots.ToList().SelectMany(All).Where(g => g.IsLive).SelectMany(g => g._components.OfType<T>().ToList()).Where(c => !c.destroyed);
        }

        internal static void Resume(Timed coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.at = now + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0.01);
                coroutines.Add(coroutine);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (go.IsLive && !loading)
            {
                foreach (GameObject each in All(go))
                {
                    each._components.ToList().ForEach(WakeOne);
                }
            }
        }

        internal static void WakeOne(Component component)
        {
            if (component is MonoBehaviour && component.gameObject.IsLive && !component.destroyed)
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }

                Call(component, "OnEnable");
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (GameObject each in All(go).Where(g => g.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in each._components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                {
                    Call(behaviour, "OnDisable");
                    coroutines.RemoveAll(c => c.owner == behaviour);
                }
            }
        }

        internal static void Call(Component target, string method, object argument = null)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { argument });
            }
        }

        private static IEnumerable<GameObject> All(GameObject go)
        {
            return new[] { go }.Concat(go.transform._children.ToList().SelectMany(c => All(c.gameObject)));
        }

        private static void Each(List<MonoBehaviour> live, string method)
        {
            // Behaviour.enabled is not checked, so a disabled behaviour still gets Start,
            // FixedUpdate and Update, unlike Unity, which skips them.
            foreach (MonoBehaviour behaviour in live.Where(b => !b.destroyed && b.gameObject.IsLive))
            {
                Call(behaviour, method);
            }
        }

        private static bool Due(Timed timed)
        {
            return timed.at <= now + 1e-3;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime = 0.02f;
        public static float time => (float)Host.now;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
