// A plain stand-in for the Unity engine, not Unity: only the members that src/ calls, plus the
// frame loop (Engine) that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static readonly Vector2 up = new(0, 1), down = new(0, -1), left = new(-1, 0), right = new(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => a + b * -1;
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    /// <summary>
    /// A zero vector gives NaN components here; Unity returns the zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public Vector3 eulerAngles;
    /// <summary>
    /// Only the given angles are stored, and the rotation getter sums them unwrapped, so -90 reads
    /// back as -90; Unity builds a real quaternion whose eulerAngles fall in 0 to 360, giving 270.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public struct Color
{
    public float r, g, b, a;
    public static Color red => new() { r = 1, a = 1 };
    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Gizmos
{
    public static Color color;
    public static void DrawLine(Vector3 from, Vector3 to) => Engine.lines.Add((color, from, to));
}

public enum KeyCode { Space = 32 }

// Set by the host before each frame; key and button presses last one frame.
public static class Input
{
    public static Vector3 mousePosition;
    public static Dictionary<string, float> axes = new();
    public static HashSet<object> pressed = new();
    /// <summary>
    /// An axis never set reads 0 here, while Unity throws for an axis missing from its input
    /// settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static bool GetMouseButtonDown(int button) => pressed.Contains(button);
}

public static class Random
{
    static System.Random generator = new();
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Object
{
    public string name;
    internal virtual bool Gone => false;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.Gone) && (b is null || b.Gone);
    public static bool operator !=(Object a, Object b) => !(a == b);
    /// <summary>
    /// Takes only a GameObject; Unity's Destroy accepts any Object, components included.
    /// </summary>
    public static void Destroy(GameObject obj, float t = 0) => Engine.doomed[obj] = MathF.Min(Engine.time + t, Engine.doomed.GetValueOrDefault(obj, float.MaxValue));
    /// <summary>
    /// Clones keep the original's name here, while Unity appends "(Clone)".
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent);
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var t = Engine.Clone(original, null).transform;
        (t.position, t.rotation) = (position, rotation);
        return t.gameObject;
    }
}

public class GameObject : Object
{
    public Transform transform;
    /// <summary>
    /// Any string is accepted as a tag here; Unity throws when a tag not defined in its tag manager
    /// is assigned.
    /// </summary>
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    internal bool destroyed;
    internal List<Component> components = new();
    public GameObject(string name)
    {
        (this.name, transform) = (name, new Transform { gameObject = this });
        Engine.objects.Add(this);
    }
    internal override bool Gone => destroyed;
    public bool activeInHierarchy => activeSelf && transform.parent?.gameObject.activeInHierarchy != false;
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components.Last();
    }
    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal override bool Gone => gameObject.Gone;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    internal Component Copy() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = new(1, 1, 1);
    internal float angle;
    internal List<Transform> children = new();
    Transform up;
    public Transform parent { get => up; set => SetParent(value); }
    public Vector3 position { get => ToWorld(localPosition); set => localPosition = up?.Local(value) ?? value; }
    public Quaternion rotation { get => Quaternion.Euler(0, 0, Angle()); set => angle += value.eulerAngles.z - Angle(); }
    public Vector3 lossyScale => Mul(up?.lossyScale ?? new Vector3(1, 1, 1), localScale);
    float Angle() => angle + (up?.Angle() ?? 0);
    public void SetParent(Transform p)
    {
        var (pos, rot) = (position, rotation);
        Attach(p);
        (position, rotation) = (pos, rot);
    }
    internal void Attach(Transform p)
    {
        up?.children.Remove(this);
        (up = p)?.children.Add(this);
    }
    Vector3 ToWorld(Vector3 local) => up?.Point(local) ?? local;
    Vector3 Point(Vector3 v) => ToWorld(Turn(Mul(localScale, v), angle) + localPosition);
    Vector3 Local(Vector3 v) => Mul(Turn((up?.Local(v) ?? v) - localPosition, -angle), new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z));
    static Vector3 Mul(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    static Vector3 Turn(Vector3 v, float degrees)
    {
        float c = MathF.Cos(degrees / Mathf.Rad2Deg), s = MathF.Sin(degrees / Mathf.Rad2Deg);
        return new(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
}

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool freezeRotation;
    public float gravityScale = 1;
    /// <summary>
    /// There is no mass here, so forces act as on a body of mass 1, Unity's default; Unity divides
    /// by the body's mass.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force * (mode == ForceMode2D.Impulse ? 1 : Engine.dt);
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);
    Vector2 half => new Vector2(MathF.Abs(size.x * transform.lossyScale.x), MathF.Abs(size.y * transform.lossyScale.y)) * 0.5f;
    internal Vector2 min => (Vector2)transform.position - half;
    internal Vector2 max => (Vector2)transform.position + half;
}

public class Camera : Behaviour
{
    public static Camera main => Engine.All<Camera>().FirstOrDefault();
    /// <summary>
    /// Adds the point to the camera position without projection; Unity maps pixel coordinates
    /// through the camera's projection, using z as the distance from the camera.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    // The first enabled collider on a layer in the mask that the ray meets, sampled every 0.01, else none.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var masked = Engine.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0).ToList();
        var points = Enumerable.Range(0, (int)(distance * 100) + 1).Select(i => origin + (Vector2)((Vector3)direction).normalized * (i / 100f));
        return new() { collider = points.SelectMany(p => masked.Where(c => c.min.x <= p.x && p.x <= c.max.x && c.min.y <= p.y && p.y <= c.max.y)).FirstOrDefault() };
    }
}

// The frame loop that Unity runs.
public static class Engine
{
    public const float dt = 0.02f;
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static int frame;
    public static float time => frame * dt;
    public static List<GameObject> objects = new();
    public static List<(Color color, Vector3 from, Vector3 to)> lines = new();
    internal static Dictionary<GameObject, float> doomed = new();
    static List<(MonoBehaviour b, IEnumerator e, float wake)> routines = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static void Reset() => (frame, objects, doomed, routines, touching) = (0, new(), new(), new(), new());

    public static void Frame()
    {
        frame++;
        var fresh = All<MonoBehaviour>().Where(b => !b.started).ToList();
        Tell(fresh, "Start");
        fresh.ForEach(b => b.started = b.enabled);
        Tell(All<MonoBehaviour>(), "FixedUpdate");
        Physics();
        Tell(All<MonoBehaviour>(), "Update");
        var due = routines.Where(r => Due(r.wake)).ToList();
        routines = routines.Except(due).ToList();
        due.Where(r => !r.b.Gone).ToList().ForEach(r => Run(r.b, r.e));
        lines.Clear();
        Tell(All<MonoBehaviour>(), "OnDrawGizmos");
        doomed.Where(d => Due(d.Value)).Select(d => d.Key).ToList().ForEach(Kill);
        Input.pressed.Clear();
    }

    static bool Due(float t) => t <= time + 0.001f;
    internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
    internal static List<T> All<T>() => Live().SelectMany(g => g.GetComponents<T>()).ToList();
    internal static List<BoxCollider2D> Colliders() => All<BoxCollider2D>().Where(c => c.enabled).ToList();

    static void Tell(IEnumerable<MonoBehaviour> scripts, string message, params object[] args)
    {
        foreach (var b in scripts.Where(b => b.enabled).ToList())
            b.GetType().GetMethod(message, Any)?.Invoke(b, args);
    }

    static void Physics()
    {
        foreach (var rb in All<Rigidbody2D>())
        {
            rb.velocity += Vector2.down * (9.81f * rb.gravityScale * dt);
            var p = rb.transform.position + (Vector3)(rb.velocity * dt);
            if (p.y < 0 && rb.GetComponent<Collider2D>()?.enabled == true)
                (p.y, rb.velocity.y) = (0, MathF.Max(0, rb.velocity.y));
            rb.transform.position = p;
        }
        var cs = Colliders();
        var now = cs.SelectMany((a, i) => cs.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger) && a.min.x < b.max.x && b.min.x < a.max.x
            && a.min.y < b.max.y && b.min.y < a.max.y).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now)
        {
            var message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
            Tell(a.gameObject.GetComponents<MonoBehaviour>(), message, b);
            Tell(b.gameObject.GetComponents<MonoBehaviour>(), message, a);
        }
        touching = now;
    }

    internal static void Run(MonoBehaviour b, IEnumerator e)
    {
        if (e.MoveNext())
            routines.Add((b, e, time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    static void Kill(GameObject g)
    {
        g.destroyed = true;
        objects.Remove(g);
        doomed.Remove(g);
        g.transform.children.ToList().ForEach(c => Kill(c.gameObject));
        g.transform.Attach(null);
    }

    internal static GameObject Clone(GameObject original, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        var g = Copy(original, parent, map);
        foreach (var c in map.Values.OfType<Component>())
            foreach (var f in c.GetType().GetFields(Any))
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out var clone))
                    f.SetValue(c, clone);
        return g;
    }

    static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
    {
        var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, activeSelf = o.activeSelf };
        var t = g.transform;
        (t.localPosition, t.localScale, t.angle) = (o.transform.localPosition, o.transform.localScale, o.transform.angle);
        t.Attach(parent);
        (map[o], map[o.transform]) = (g, t);
        foreach (var c in o.components)
            g.components.Add((Component)(map[c] = c.Copy()));
        o.transform.children.ForEach(c => Copy(c.gameObject, t, map));
        return g;
    }
}
