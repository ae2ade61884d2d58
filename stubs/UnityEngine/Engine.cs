// Stand-in for the Unity engine: the host side that the engine keeps to itself. The example and the tests
// call it to register and load scenes, make prefabs, run frames, press keys, hold axes and send collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Transform> roots = new();
        internal static readonly Dictionary<string, Action> scenes = new();
        internal static readonly Dictionary<string, float> axes = new();
        internal static HashSet<KeyCode> keys = new();
        static HashSet<KeyCode> pressed = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();
        static List<(GameObject target, float delay)> doomed = new();
        internal static string next;

        public static string scene { get; private set; }
        public static bool quitting { get; internal set; }

        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Drops the scene's objects, builds the named scene, then enables what it holds.</summary>
        public static void Load(string name)
        {
            roots = new();
            routines = new();
            doomed = new();
            started.Clear();
            scenes[name]();
            scene = name;
            foreach (var root in roots.ToList())
            {
                Enable(root.gameObject);
            }
        }

        /// <summary>Takes an object out of the scene, to be copied with Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go.transform);
            return go;
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Hold(string axis, float value) => axes[axis] = value;

        /// <summary>The body's scripts are told of the collision, unless time is stopped.</summary>
        public static void Collide(GameObject body, GameObject other)
        {
            if (Time.timeScale > 0f)
            {
                foreach (var behaviour in body.components.OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Call("OnCollisionEnter2D", new Collision2D { gameObject = other });
                }
            }
        }

        public static List<GameObject> Active() => roots.SelectMany(r => Tree(r.gameObject)).Where(g => g.activeInHierarchy).ToList();

        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);

        public static void Frame(float seconds = 1f / 60f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            (keys, pressed) = (pressed, new());
            foreach (var behaviour in Behaviours().Where(started.Add).ToList())
            {
                behaviour.Call("Start");
            }
            foreach (var body in Active().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // Bodies only move by their velocity. No gravity, drag or contacts are computed as
                // in Unity's 2D physics, so collisions come only from Collide.
                body.transform.Translate(body.velocity * Time.deltaTime);
            }
            foreach (var behaviour in Behaviours().Where(started.Contains))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            var waiting = routines;
            routines = new();
            foreach (var (owner, routine, wait) in waiting)
            {
                if (owner.gameObject.activeInHierarchy && owner.gameObject.inScene)
                {
                    if (wait > Time.deltaTime) routines.Add((owner, routine, wait - Time.deltaTime));
                    else Step(owner, routine);
                }
            }
            var timed = doomed;
            doomed = new();
            foreach (var (target, delay) in timed)
            {
                if (delay > Time.deltaTime) doomed.Add((target, delay - Time.deltaTime));
                else (target.transform.parent?.children ?? roots).Remove(target.transform);
            }
            keys.Clear();
            if (next != null)
            {
                var name = next;
                next = null;
                Load(name);
            }
        }

        internal static void Destroy(GameObject target, float delay) => doomed.Add((target, delay));

        /// <summary>Runs a coroutine up to its next yield and keeps it while it waits.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0f));
            }
        }

        internal static void Enable(GameObject go)
        {
            foreach (var behaviour in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                behaviour.Call("OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) => go.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(go);

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }
}
