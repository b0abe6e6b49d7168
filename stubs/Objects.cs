// A stand-in for Unity, not the engine: its objects, components, 2D queries and gizmos, as far as the game's
// scripts call them. No physics simulation and no renderer: gizmos print what they draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // A copy of the prefab's GameObject, with copies of its components, put into the scene at position.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            GameObject prefab = original.gameObject;
            GameObject copy = new GameObject(prefab.name) { tag = prefab.tag, layer = prefab.layer };
            copy.components = prefab.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform.position = position;
            return (T)copy.components[prefab.components.IndexOf(original)];
        }

        public static void Destroy(Object obj) => PlayerLoop.objects.Remove(obj as GameObject);
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();

        // Like Unity, a new GameObject is put into the scene.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.objects.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1);

        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its first yield now; PlayerLoop.Frame resumes it at the end of each frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                PlayerLoop.coroutines.Add(routine);
            }
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class ScriptableObject : Object
    {
    }

    // Bools are kept as 1 and 0.
    public class Animator : Component
    {
        private Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    // Holds the velocity that is set; nothing moves by it.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    // An axis-aligned box around the transform's position; the scale is not applied.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;

        internal Vector3 min => transform.position + new Vector3(offset.x - size.x / 2, offset.y - size.y / 2);
        internal Vector3 max => transform.position + new Vector3(offset.x + size.x / 2, offset.y + size.y / 2);

        internal bool Overlaps(BoxCollider2D other) =>
            min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private static IEnumerable<BoxCollider2D> Boxes(int layerMask) =>
            PlayerLoop.objects.Where(o => (layerMask >> o.layer & 1) == 1).Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null);

        // The boxes on the mask's layers whose nearest point to the centre lies within the radius.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Boxes(layerMask).Where(b =>
            {
                float dx = point.x - Math.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Math.Clamp(point.y, b.min.y, b.max.y);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        // The nearest box on the mask's layers that a unit ray meets within distance; from inside a box, at 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D { distance = distance };
            foreach (BoxCollider2D box in Boxes(layerMask))
            {
                float near = 0, far = hit.distance;
                if (Clip(origin.x, direction.x, box.min.x, box.max.x, ref near, ref far) && Clip(origin.y, direction.y, box.min.y, box.max.y, ref near, ref far))
                {
                    hit = new RaycastHit2D { collider = box, distance = near };
                }
            }
            return hit;
        }

        // Narrows near..far to the part of the ray between min and max on one axis.
        private static bool Clip(float start, float step, float min, float max, ref float near, ref float far)
        {
            if (step == 0)
            {
                return start >= min && start <= max;
            }
            float a = (min - start) / step, b = (max - start) / step;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) => Draw($"sphere at {center} radius {radius}");
        public static void DrawWireSphere(Vector3 center, float radius) => Draw($"wire sphere at {center} radius {radius}");
        public static void DrawLine(Vector3 from, Vector3 to) => Draw($"line from {from} to {to}");

        private static void Draw(FormattableString shape) => Debug.Log($"Gizmos: {color} " + FormattableString.Invariant(shape));
    }
}
