// Stand-in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    // A destroyed object counts as null, as in Unity.
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = original.Clone(null);
        // The clone is always switched on here. In Unity, a clone of an inactive original stays
        // inactive.
        clone.activeSelf = true;
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        Engine.Wake(clone);
        return clone;
    }

    public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Engine.now + t));

    public static T[] FindObjectsOfType<T>() =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
    public string menuName;
}

public class GameObject : Object
{
    public readonly Transform transform;
    /// <summary>
    /// Any string is accepted as a tag, whereas Unity throws when a tag is set that is not defined
    /// in the project.
    /// </summary>
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        components.Add(transform = new Transform { gameObject = this });
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Engine.Wake(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        component.Added();
        Engine.Wake(this);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    // A clone with its children and components, sharing no engine state with this one.
    internal GameObject Clone(Transform parent)
    {
        GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
        clone.transform.position = transform.position;
        clone.transform.rotation = transform.rotation;
        clone.transform.SetParent(parent);
        foreach (Component component in components.Skip(1)) clone.components.Add(component.CloneTo(clone));
        foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(clone.transform);
        return clone;
    }
}

public class Component : Object
{
    internal bool awoken, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

    internal virtual void Added() { }
    internal virtual void Cloned() { }

    internal Component CloneTo(GameObject owner)
    {
        Component clone = (Component)MemberwiseClone();
        clone.gameObject = owner;
        clone.awoken = clone.started = false;
        clone.Cloned();
        return clone;
    }
}

public class Transform : Component
{
    /// <summary>
    /// Position is stored as given and does not follow a parent. In Unity, a child's world position
    /// moves with its parent.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(Vector3.zero);
    public Transform parent { get; private set; }
    internal readonly List<Transform> children = new List<Transform>();

    // Nothing that moves here is turned, so the move is the same in its own space and the world's.
    public void Translate(Vector3 translation) => position = position + translation;

    public void SetParent(Transform parent)
    {
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
    }
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) =>
        Engine.timers.Add((this, methodName, Engine.now + time, () => Engine.Call(this, methodName)));

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        double due = Engine.now + time;
        Action tick = null;
        tick = () =>
        {
            Engine.timers.Add((this, methodName, due += repeatRate, tick));
            Engine.Call(this, methodName);
        };
        Engine.timers.Add((this, methodName, due, tick));
    }

    public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName);

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}
