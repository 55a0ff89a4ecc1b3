// Stand-in for the Unity engine: the frame loop, which the host drives a step of dt seconds at a time,
// and the registry of scene setups that LoadScene reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    public static string scene { get; private set; }
    internal static string sceneToLoad;
    internal static double now;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, string name, double due, Action run)> timers = new List<(MonoBehaviour, string, double, Action)>();
    internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
    static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
    static bool loading;

    public static void Step(float dt)
    {
        Time.deltaTime = dt;
        now += dt;
        List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken).ToList();
        foreach (MonoBehaviour b in live)
        {
            if (!b.started && Live(b))
            {
                b.started = true;
                Call(b, "Start");
            }
        }
        // FixedUpdate runs exactly once per step, with the step's own deltaTime. Unity runs it on
        // a fixed timestep, zero or more times per frame.
        foreach (MonoBehaviour b in live) if (Live(b)) Call(b, "FixedUpdate");
        Touch();
        foreach (MonoBehaviour b in live) if (Live(b)) Call(b, "Update");
        foreach (var t in timers.Where(t => t.due <= now).OrderBy(t => t.due).ToList())
        {
            if (timers.Remove(t) && t.owner) t.run();
        }
        foreach (var d in doomed.Where(d => d.due <= now).ToList())
        {
            doomed.Remove(d);
            Kill(d.obj);
        }
        if (sceneToLoad != null) Load();
    }

    static bool Live(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

    internal static void Call(MonoBehaviour b, string method, params object[] args) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

    // Awake, once, for the behaviours of an active object and its active children; a scene's objects wait until its setup is done.
    internal static void Wake(GameObject go)
    {
        if (loading) return;
        foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToList())
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (!routine.MoveNext()) return;
        float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
        timers.Add((owner, null, now + wait, () => Resume(owner, routine)));
    }

    static void Kill(Object obj)
    {
        obj.destroyed = true;
        if (!(obj is GameObject go)) return;
        foreach (GameObject g in go.Tree().ToList())
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }
        go.transform.SetParent(null);
    }

    static void Load()
    {
        objects.ToList().ForEach(Kill);
        timers.Clear();
        doomed.Clear();
        contacts.Clear();
        scene = sceneToLoad;
        sceneToLoad = null;
        loading = true;
        scenes[scene]();
        loading = false;
        objects.ToList().ForEach(Wake);
    }

    // Triggers: OnTriggerEnter and OnTriggerExit when two active sphere colliders start or stop overlapping.
    static void Touch()
    {
        // Any two overlapping active sphere colliders raise trigger messages. Unity also needs one
        // of them to be a trigger and one to have a Rigidbody, and it checks other collider shapes
        // as well.
        SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
        var touching = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
                float reach = colliders[i].radius + colliders[j].radius;
                float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
                if (x * x + y * y + z * z < reach * reach) touching.Add((colliders[i], colliders[j]));
            }
        }
        foreach (var (a, b) in touching.Except(contacts).ToList()) Send(a, b, "OnTriggerEnter");
        foreach (var (a, b) in contacts.Except(touching).ToList()) if (a && b) Send(a, b, "OnTriggerExit");
        contacts = touching;
    }

    static void Send(Collider a, Collider b, string message)
    {
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (Live(m)) Call(m, message, other);
            }
        }
    }
}
