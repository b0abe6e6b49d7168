// A stand-in for Unity, not the engine: its player loop and scene manager, for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static HashSet<(GameObject body, GameObject other)> touching = new HashSet<(GameObject, GameObject)>();

        // One frame of Time.deltaTime with these keys held: Start on each new behaviour, then Update on each, then
        // the coroutines resumed, then the collision messages to the behaviours of each object with a Rigidbody2D.
        public static void Frame(params KeyCode[] held)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (started.Add(behaviour))
                {
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }
            coroutines.RemoveAll(routine => !routine.MoveNext());

            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>(
                from body in objects
                where body.GetComponent<Rigidbody2D>() != null
                from other in objects
                where Touching(body, other)
                select (body, other));
            foreach ((GameObject body, GameObject other) in now.Except(touching))
            {
                SendAll(body, "OnCollisionEnter2D", new Collision2D { gameObject = other });
            }
            foreach ((GameObject body, GameObject other) in touching.Except(now))
            {
                SendAll(body, "OnCollisionExit2D", new Collision2D { gameObject = other });
            }
            touching = now;
        }

        // What the editor's scene view does: every behaviour draws its gizmos, each call starting in white.
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (string message in new[] { "OnDrawGizmos", "OnDrawGizmosSelected" })
                {
                    Gizmos.color = Color.white;
                    Send(behaviour, message);
                }
            }
        }

        internal static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            started.Clear();
            touching.Clear();
        }

        private static bool Touching(GameObject body, GameObject other)
        {
            BoxCollider2D box = body.GetComponent<BoxCollider2D>(), otherBox = other.GetComponent<BoxCollider2D>();
            return other != body && box != null && otherBox != null && box.Overlaps(otherBox);
        }

        private static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        private static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
            {
                Send(behaviour, message, args);
            }
        }

        // Messages reach private methods by name, as in Unity.
        private static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The host registers here the code that builds each scene, in place of a scene file.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Scene active;

        public static Scene GetActiveScene() => active;

        // Takes every object out of the scene and builds the named scene again.
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.Clear();
            active.name = sceneName;
            scenes[sceneName]();
        }
    }
}
