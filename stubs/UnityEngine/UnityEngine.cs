// A plain stand-in for the Unity engine, not Unity itself: only the members that the scripts in
// src/ call, written from those callers. Engine.cs beside it is the host side (scene, player loop).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // True only while the object exists and is not destroyed.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// The object, and for a GameObject every component, is marked destroyed at once, so it
        /// tests false in the same frame. Unity destroys the object only after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go) go.components.ForEach(c => c.destroyed = true);
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public Transform transform { get; }

        // A new object joins the current scene.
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

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o && o.name == name);

        /// <summary>
        /// A method that no component has is skipped in silence here. Unity's SendMessage by
        /// default logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value = null) =>
            components.ToList().ForEach(c => c.Message(methodName, value));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // A message reaches a private or public method, with its argument where the method takes one.
        internal void Message(string methodName, object value)
        {
            if (!this) return;
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    // There are no parents, so local equals world.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new(1, 1, 1);
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;

        // One fixed step of 0.02 s in the default force mode.
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
    }

    public class Animator : Behaviour
    {
        public readonly SortedDictionary<string, object> values = new();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D(GameObject other)
    {
        public GameObject gameObject => other;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Vector3.Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            return current + new Vector2(target.x - current.x, target.y - current.y) * (maxDistanceDelta / distance);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static float Distance(Vector3 a, Vector3 b) =>
            new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion q;
        public Quaternion(float x, float y, float z, float w) => q = new(x, y, z, w);

        // Rotates about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = MathF.PI / 180;
            var e = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad);
            return new(e.X, e.Y, e.Z, e.W);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Each angle reads 0 to 360.
        public Vector3 eulerAngles
        {
            get
            {
                var n = q.Length() == 0 ? System.Numerics.Quaternion.Identity : System.Numerics.Quaternion.Normalize(q);
                return new(Degrees(MathF.Asin(Math.Clamp(2 * (n.W * n.X - n.Y * n.Z), -1, 1))),
                    Degrees(MathF.Atan2(2 * (n.W * n.Y + n.X * n.Z), 1 - 2 * (n.X * n.X + n.Y * n.Y))),
                    Degrees(MathF.Atan2(2 * (n.W * n.Z + n.X * n.Y), 1 - 2 * (n.X * n.X + n.Z * n.Z))));
            }
        }

        static float Degrees(float radians)
        {
            float d = MathF.Round(radians * 180 / MathF.PI, 3) % 360;
            return d < 0 ? d + 360 : d;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new(seed);

        // The max is excluded.
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The height is fixed at 1080 here, whereas Unity reports the real height of the screen or
        /// game window.
        /// </summary>
        public static int height = 1080;
    }

    public enum KeyCode { A, D, E, F, S, W, Space, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = new();
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);

        /// <summary>
        /// This gives -1, 0 or 1 at once from the held keys. Unity smooths keyboard axes over
        /// several frames by the axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene replaces the current one at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
