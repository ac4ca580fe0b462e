// Stand-in for the Unity engine, which can't run here: only the types and members that src/ uses, and the
// engine's own part that runs them (Awake on AddComponent or activation; each fixed step: Start once, FixedUpdate,
// the server sending changed SyncVars, then moving each Rigidbody by its velocity). No gravity, drag or collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // A turn of the given radians about an axis of any length; a zero axis gives no turn.
        internal static Quaternion AngleAxis(float radians, Vector3 axis)
        {
            if (axis.magnitude == 0) return identity;
            var v = axis * (MathF.Sin(radians / 2) / axis.magnitude);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(radians / 2));
        }

        // Degrees, turned about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y * MathF.PI / 180, Vector3.up) * AngleAxis(x * MathF.PI / 180, new Vector3(1, 0, 0))
            * AngleAxis(z * MathF.PI / 180, Vector3.forward);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }

        // Interpolates the shorter way with t clamped to [0, 1], then normalises.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
            var q = new Quaternion(a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;     // the fixed step
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // Hue, saturation and value each uniform in [0, 1], alpha 1.
        public static Color ColorHSV()
        {
            float h = (float)source.NextDouble() * 6, s = (float)source.NextDouble(), v = (float)source.NextDouble();
            float Channel(float n) { float k = (n + h) % 6; return v - v * s * Mathf.Clamp(Math.Min(k, 4 - k), 0, 1); }
            return new Color(Channel(5), Channel(3), Channel(1));
        }
    }

    public class Object
    {
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeSelf) Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Awake runs once: when the component is added to an active object, else when its object is activated.
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) components.ForEach(Wake);
        }

        static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Engine.Call(b, "Awake"); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ??= new Material();     // this renderer's own instance
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;       // angular: radians a second about a world axis

        // Relative: along the body's own axes. Acceleration, the one mode, ignores mass.
        public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force * Time.deltaTime;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity += transform.rotation * torque * Time.deltaTime;
    }

    // The engine's loop, which the host drives: the scene and its fixed step.
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        public static void NewScene() => scene.Clear();

        public static void FixedStep()
        {
            var live = scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
            var behaviours = live.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours) Call(b, "FixedUpdate");
            foreach (var b in behaviours.OfType<Networking.NetworkBehaviour>()) b.SendSyncVars();
            foreach (var rb in live.OfType<Rigidbody>())
            {
                rb.transform.position += rb.velocity * Time.deltaTime;
                var turn = rb.angularVelocity * Time.deltaTime;
                rb.transform.rotation = Quaternion.AngleAxis(turn.magnitude, turn) * rb.transform.rotation;
            }
        }

        // The engine calls these by name, private ones too.
        internal static void Call(MonoBehaviour b, string name) =>
            b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
    }
}
