// Stand-in for the Unity engine: renderers, animation, audio and colliders. They draw and sound nothing:
// they keep the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine;

public class Material
{
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public Material() { }

    public Material(Material source)
    {
        colors = new Dictionary<string, Color>(source.colors);
    }

    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
}

public struct Bounds
{
    public Vector3 size;
}

public class Renderer : Component
{
    public int sortingOrder;
    public Material material = new Material();
    /// <summary>
    /// Bounds always stay 1×1×1 here, whereas Unity computes a renderer's bounds from what it
    /// draws.
    /// </summary>
    public Bounds bounds = new Bounds { size = new Vector3(1, 1, 1) };

    internal override void Cloned() => material = new Material(material);
}

public class SpriteRenderer : Renderer
{
    public Color color = new Color(1, 1, 1);
}

public class LineRenderer : Renderer
{
    List<Vector3> positions = new List<Vector3>();

    public int positionCount
    {
        get => positions.Count;
        set
        {
            while (positions.Count < value) positions.Add(Vector3.zero);
            positions.RemoveRange(value, positions.Count - value);
        }
    }

    public void SetPosition(int index, Vector3 position) => positions[index] = position;

    internal override void Cloned()
    {
        base.Cloned();
        positions = new List<Vector3>(positions);
    }
}

public class Animator : Component
{
    Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

    internal override void Cloned() => bools = new Dictionary<string, bool>(bools);
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public float volume = 1;
    public AudioClip clip;
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Play only sets isPlaying, which then stays true for good. In Unity, isPlaying turns false
    /// again once the clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class Collider : Component { }

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class CanvasRenderer : Component
{
    // The alpha runs from one value to the other over the fade's duration, on the frame loop's clock.
    float from = 1, to = 1;
    double start, duration;

    public void SetAlpha(float alpha) => from = to = alpha;
    public float GetAlpha() => Engine.now < start + duration ? from + (to - from) * (float)((Engine.now - start) / duration) : to;

    internal void Fade(float alpha, float duration)
    {
        from = GetAlpha();
        to = alpha;
        start = Engine.now;
        this.duration = duration;
    }
}
