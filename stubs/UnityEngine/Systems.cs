// A plain stand-in for the Unity engine, not Unity's code: vectors, rotations, box colliders, raycasts, input, time and the small services the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => default;
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public float this[int index] => index == 0 ? x : index == 1 ? y : z;
    public float magnitude => MathF.Sqrt(Dot(this, this));
    /// <summary>
    /// A zero vector gives NaN components here; Unity's normalized returns the zero vector instead.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new(0, 0, 0, 1);
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        var (s, c) = MathF.SinCos(angle * MathF.PI / 360);
        return new(axis.x * s, axis.y * s, axis.z * s, c);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public class Collider : Component
{
    public Vector3 size = new(1, 1, 1);
    public bool isTrigger;

    Vector3[] Axes() => new[] { new Vector3(size.x / 2, 0, 0), new Vector3(0, size.y / 2, 0), new Vector3(0, 0, size.z / 2) }.Select(a => transform.rotation * a).ToArray();

    internal bool Overlaps(Collider other)
    {
        var edges = Axes().Concat(other.Axes()).ToArray();
        var offset = other.transform.position - transform.position;
        var axes = edges.Concat(from a in edges.Take(3) from b in edges.Skip(3) select Vector3.Cross(a, b));
        return axes.All(axis => MathF.Abs(Vector3.Dot(offset, axis)) <= edges.Sum(e => MathF.Abs(Vector3.Dot(e, axis))));
    }

    internal float? Hit(Vector3 origin, Vector3 direction)
    {
        var inverse = Quaternion.Inverse(transform.rotation);
        Vector3 o = inverse * (origin - transform.position), d = inverse * direction;
        float near = float.NegativeInfinity, far = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            float t1 = (-size[i] / 2 - o[i]) / d[i], t2 = (size[i] / 2 - o[i]) / d[i];
            near = MathF.Max(near, MathF.Min(t1, t2));
            far = MathF.Min(far, MathF.Max(t1, t2));
        }
        return near >= 0 && near <= far ? near : null;
    }
}

public class Rigidbody : Component
{
    public Vector3 force { get; private set; }
    /// <summary>
    /// Forces only add up in this stub; nothing moves the body, whereas Unity's physics applies
    /// them.
    /// </summary>
    public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
    {
        var nearest = Engine.Live<Collider>(Engine.scene).Select(c => (collider: c, distance: c.Hit(origin, direction.normalized))).Where(h => h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault().collider;
        hitInfo = new RaycastHit { transform = nearest?.transform };
        return nearest != null;
    }
}

public enum KeyCode { B }

public enum CursorLockMode { None, Locked }

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> keysDown = new();
    /// <summary>
    /// An unknown axis name reads 0 here; Unity throws for an axis not set up in its Input Manager.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Every frame lasts a fixed 0.02 seconds, where Unity's deltaTime changes from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible;
}

public static class Application
{
    public static bool isPlaying { get; private set; } = true;
    /// <summary>
    /// Quit only clears isPlaying here; Unity's Quit shuts the player down and is ignored in the
    /// editor.
    /// </summary>
    public static void Quit() => isPlaying = false;
}

public struct Color
{
    public float r, g, b, a;
    public static Color red => new() { r = 1, a = 1 };
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class AudioSource : Component
{
    public bool isPlaying { get; private set; }
    /// <summary>
    /// Playing never stops here; in Unity isPlaying turns false once the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}
