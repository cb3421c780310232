// A plain stand-in for the Unity engine, not Unity itself: the members the game's scripts call,
// and the player's own work (Engine: the loaded objects, the scenes by name and the frame).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>(); //the loaded scene
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(); //code that builds each scene
        internal static string pendingScene;

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours)
            {
                b.Call("Update");
            }
            foreach (var rb in objects.SelectMany(o => o.GetComponents<Rigidbody2D>()))
            {
                var p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + rb.velocity.x * deltaTime, p.y + rb.velocity.y * deltaTime, p.z);
            }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                objects.Clear();
                scenes[scene]();
            }
        }
    }

    public class GameObject
    {
        public string name;
        public int layer;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        //calls Start, Update or another message by name, private or not, as Unity does
        public void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Transform : Component
    {
        public Vector3 position; //world position: a child does not follow its parent
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color blue => new Color(0, 0, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct LayerMask
    {
        public int value; //one bit a layer

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode { None, Space, Return, UpArrow, DownArrow, LeftArrow, RightArrow, G }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(); //the keys pressed this frame

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0)
            : (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is whatever Engine.Frame was given, even the 1 s the tests step; Unity
        /// caps it at Time.maximumDeltaTime, a third of a second by default.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// In this stub Gizmos only write a line to Console.Error; Unity draws the shapes in the
        /// Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) => Console.Error.WriteLine($"DrawWireCube {center} {size} {color}");
        public static void DrawWireSphere(Vector3 center, float radius) => Console.Error.WriteLine($"DrawWireSphere {center} {radius} {color}");
    }

    /// <summary>
    /// In this stub a body only moves by velocity times deltaTime in Engine.Frame, with no gravity
    /// or collision response, whereas Unity's dynamic Rigidbody2D falls under gravity by default
    /// and is pushed apart by colliders.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public class Animation : Component
    {
    }

    public class Collider2D : Component
    {
        public Vector2 size; //a box around its object's position
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Overlap(layerMask, c =>
        {
            //distance from the circle's centre to the nearest point of the box
            var p = c.transform.position;
            float dx = Math.Max(Math.Abs(point.x - p.x) - c.size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - p.y) - c.size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        });

        /// <summary>
        /// The angle argument is ignored here, so the box is always axis-aligned; Unity's
        /// OverlapBoxAll rotates the box by angle degrees.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) => Overlap(layerMask, c =>
        {
            var p = c.transform.position;
            return Math.Abs(point.x - p.x) <= (size.x + c.size.x) / 2 && Math.Abs(point.y - p.y) <= (size.y + c.size.y) / 2;
        });

        private static Collider2D[] Overlap(int layerMask, Func<Collider2D, bool> meets) =>
            Engine.objects.Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.GetComponents<Collider2D>()).Where(meets).ToArray();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        //the scene replaces the loaded objects at the end of the frame
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
