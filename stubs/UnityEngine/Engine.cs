// Stand-in for the Unity engine, not the engine: the part of it that runs the scripts of src/
// (scenes, objects, frames, coroutines, Instantiate and Destroy) on game time, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop: the host registers scene builders, loads one and steps frames.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The objects of the current scene; prefabs are not among them.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string pendingScene;
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
            public bool done;
        }

        /// <summary>Empties the engine: no scenes, objects, settings or time.</summary>
        public static void Reset()
        {
            scenes.Clear();
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            scene = pendingScene = null;
            Time.frameCount = 0;
            PlayerPrefs.values.Clear();
            Input.axes.Clear();
            Cursor.visible = true;
            Application.quitRequested = false;
            GUI.drawn = null;
        }

        /// <summary>A prefab: an object that only Instantiate uses; it does not run itself.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
                Frame();
        }

        /// <summary>One frame: scene load, due destroys, Start, FixedUpdate, physics, Update, coroutines, OnGUI for layout and repaint.</summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                foreach (var o in objects)
                    o.destroyed = true;
                objects.Clear();
                scene = pendingScene;
                pendingScene = null;
                scenes[scene]();
            }
            foreach (var d in destroys.Where(d => Due(d.time)).ToList())
            {
                d.target.destroyed = true;
                objects.Remove(d.target as GameObject);
                destroys.Remove(d);
            }
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Send("FixedUpdate");
            foreach (var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r))
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
            Send("Update");
            for (int k = 0; k < routines.Count; k++)
            {
                var r = routines[k];
                if (r.frame < Time.frameCount && Due(r.due))
                    Step(r);
            }
            routines.RemoveAll(r => r.done || !r.owner);
            GUI.drawn = null;
            // As in the engine, OnGUI runs more than once a frame: a layout event, then a repaint.
            foreach (var type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current.type = type;
                GUI.color = Color.white;
                Send("OnGUI");
            }
            Time.frameCount++;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Destroy(Object target, float delay) => destroys.Add((target, Time.time + delay));

        static void Step(Routine r)
        {
            if (r.owner && r.body.MoveNext())
            {
                r.due = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                r.frame = Time.frameCount;
            }
            else
                r.done = true;
        }

        static bool Due(float time) => Time.time >= time - 1e-4f;

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        /// <summary>Calls a message on a script, public or private, as the engine does.</summary>
        internal static void Call(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
