// A plain stand-in for the Unity engine (not Unity): the player loop, coroutines, contacts and scene loading,
// driven by the host (the example), which registers the scenes, says which objects touch and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        internal static string pending;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<GameObject> dying = new HashSet<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static List<GameObject[]> contacts = new List<GameObject[]>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            float until;
            int started;

            public void Next()
            {
                routines.Remove(this);
                if (!steps.MoveNext()) return;
                until = steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                started = frame;
                routines.Add(this);
            }

            public bool Due => started < frame && Time.time >= until;
        }

        public static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy);

        // A prefab lives outside the scene.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        // A new start of the program, with the given scene loaded.
        public static void Boot(string name)
        {
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Input.touches = new Touch[0];
            pending = name;
            Load();
        }

        // One frame of 0.02 s real time.
        public static void Step()
        {
            frame++;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            var scripts = Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start", null);
            }
            // Each Step runs FixedUpdate exactly once and then Update, whatever Time.timeScale is;
            // Unity runs FixedUpdate zero or more times per frame at its fixed rate.
            foreach (var method in new[] { "FixedUpdate", "Update" })
                foreach (var script in scripts.Where(s => s.gameObject.activeInHierarchy)) script.Call(method, null);
            foreach (var pair in contacts.ToList())
            {
                pair[0].SendMessage("OnCollisionStay2D", new Collision2D(pair[1]));
                pair[1].SendMessage("OnCollisionStay2D", new Collision2D(pair[0]));
            }
            // Coroutines here keep running while their object is inactive; Unity stops them when
            // the object is deactivated.
            foreach (var routine in routines.Where(r => r.Due).ToList()) routine.Next();
            foreach (var obj in dying.Where(o => Time.time >= o.dieAt).ToList()) Kill(obj);
            if (pending != null) Load();
        }

        // The host says that two objects touch (enter) or part; a trigger on either side makes it a trigger contact.
        public static void Touch(GameObject a, GameObject b, bool enter)
        {
            var colliderA = a.GetComponent<Collider2D>();
            var colliderB = b.GetComponent<Collider2D>();
            // Messages are sent whether or not either object has a Rigidbody2D; Unity sends
            // collision and trigger messages only when one of them has one.
            bool trigger = colliderA.isTrigger || colliderB.isTrigger;
            string message = "On" + (trigger ? "Trigger" : "Collision") + (enter ? "Enter" : "Exit") + "2D";
            a.SendMessage(message, trigger ? (object)colliderB : new Collision2D(b));
            b.SendMessage(message, trigger ? (object)colliderA : new Collision2D(a));
            if (trigger) return;
            contacts.RemoveAll(pair => pair.Contains(a) && pair.Contains(b));
            if (enter) contacts.Add(new[] { a, b });
        }

        static void Kill(GameObject obj)
        {
            dying.Remove(obj);
            foreach (var o in objects.Where(o => Under(o, obj)).ToList())
            {
                o.Vanish();
                objects.Remove(o);
            }
            routines.RemoveAll(r => r.owner.gone);
            contacts.RemoveAll(pair => pair[0].gone || pair[1].gone);
        }

        static bool Under(GameObject o, GameObject ancestor) => ReferenceEquals(o, ancestor) || o.transform.parent != null && Under(o.transform.parent.gameObject, ancestor);

        static void Load()
        {
            objects.ForEach(o => o.Vanish());
            objects.Clear();
            dying.Clear();
            routines.Clear();
            contacts.Clear();
            scene = pending;
            pending = null;
            scenes[scene]();
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The touches that the host set for this frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
