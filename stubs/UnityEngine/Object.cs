// A plain stand-in for the Unity engine, not Unity's code: the scene and its player loop, objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> scene = new();
    internal static readonly List<Coroutine> coroutines = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Clear()
    {
        scene.Clear();
        coroutines.Clear();
        touching.Clear();
    }

    internal static List<T> Live<T>(IEnumerable<GameObject> objects) => objects.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToList();

    internal static void Awake(GameObject root)
    {
        foreach (var behaviour in Live<MonoBehaviour>(root.Tree()).Where(b => !b.awoken))
        {
            behaviour.awoken = true;
            behaviour.Send("Awake");
        }
    }

    public static void Frame()
    {
        for (List<MonoBehaviour> fresh; (fresh = Live<MonoBehaviour>(scene).FindAll(b => !b.started)).Count > 0;)
        {
            foreach (var behaviour in fresh.Where(b => b.gameObject.live))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
        }
        foreach (var behaviour in Live<MonoBehaviour>(scene).Where(b => b.started && b.gameObject.live))
            behaviour.Send("Update");
        foreach (var coroutine in coroutines.ToList().Where(c => Time.time >= c.resumeAt || !c.owner.gameObject.live))
            coroutine.Next();
        var colliders = Live<Collider>(scene);
        // Only the trigger's own object gets OnTriggerEnter and OnTriggerExit, and only if the
        // other collider has a Rigidbody on itself or a parent; Unity also messages the other
        // collider's object and accepts a Rigidbody on either side.
        var now = (from trigger in colliders where trigger.isTrigger from other in colliders where other != trigger && other.GetComponentInParent<Rigidbody>() && trigger.Overlaps(other) select (trigger, other)).ToHashSet();
        foreach (var (trigger, other) in now.Except(touching))
            Live<MonoBehaviour>(new[] { trigger.gameObject }).ForEach(b => b.Send("OnTriggerEnter", other));
        foreach (var (trigger, other) in touching.Except(now))
            Live<MonoBehaviour>(new[] { trigger.gameObject }).ForEach(b => b.Send("OnTriggerExit", other));
        touching = now;
        Time.time += Time.deltaTime;
        Input.keysDown.Clear();
    }
}

public class Object
{
    public static implicit operator bool(Object o) => o != null && !(o as GameObject ?? ((Component)o).gameObject).destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var map = new Dictionary<object, object>();
        var copy = Clone(original, null, map);
        // Only public fields are copied, while Unity's Instantiate also copies private fields
        // marked SerializeField.
        foreach (var (from, to) in map)
            foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                field.SetValue(to, Copy(field.GetValue(from), map));
        copy.name += "(Clone)";
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.scene.AddRange(copy.Tree());
        Engine.Awake(copy);
        return copy;
    }

    static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
    {
        var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
        copy.transform.parent = parent;
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (var component in original.components)
            map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
        foreach (var child in original.transform.children)
            Clone(child.gameObject, copy.transform, map);
        return copy;
    }

    static object Copy(object value, Dictionary<object, object> map) => value switch
    {
        Object o => map.GetValueOrDefault(o, o),
        Array array => Remap((IList)array.Clone(), map),
        IList list => Remap((IList)Activator.CreateInstance(list.GetType(), list), map),
        _ => value
    };

    static IList Remap(IList list, Dictionary<object, object> map)
    {
        for (int i = 0; i < list.Count; i++)
            list[i] = Copy(list[i], map);
        return list;
    }

    public static void Destroy(GameObject obj)
    {
        // Destruction happens at once here; Unity's Destroy waits until after the current Update
        // loop.
        foreach (var g in obj.Tree())
        {
            g.destroyed = true;
            Engine.scene.Remove(g);
        }
    }
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    internal readonly List<Component> components = new();
    internal bool destroyed;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
    }

    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    internal bool live => activeInHierarchy && Engine.scene.Contains(this);
    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    /// <summary>
    /// Transform is kept outside components, so GetComponent&lt;Transform&gt;() gives null here,
    /// unlike Unity.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Inactive objects are searched too; Unity's GetComponentInChildren skips them by default.
    /// </summary>
    public T GetComponentInChildren<T>() => Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Awake(this);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class MonoBehaviour : Component
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    internal bool awoken, started;

    internal void Send(string message, params object[] args) => GetType().GetMethod(message, All)?.Invoke(this, args);

    public Coroutine StartCoroutine(string methodName)
    {
        var coroutine = new Coroutine { owner = this, routine = (IEnumerator)GetType().GetMethod(methodName, All).Invoke(this, null) };
        Engine.coroutines.Add(coroutine);
        coroutine.Next();
        return coroutine;
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeAt;

    internal void Next()
    {
        if (owner.gameObject.live && routine.MoveNext())
            resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        else
            Engine.coroutines.Remove(this);
    }
}

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get;
        set
        {
            var (p, r) = (position, rotation);
            field?.children.Remove(this);
            field = value;
            value?.children.Add(this);
            (position, rotation) = (p, r);
        }
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 up => TransformDirection(Vector3.up);
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only a direct child's exact name matches; Unity's Find also takes slash-separated paths.
    /// </summary>
    public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

    /// <summary>
    /// worldUp is ignored and the result never rolls, whereas Unity uses worldUp to set the roll.
    /// </summary>
    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        var d = worldPosition - position;
        rotation = Quaternion.Euler(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
    }
}
