// Stand-in for the Unity engine: values, time, input, randomness, the screen and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 right => new Vector3(1, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object other) => other is Vector3 v && this == v;
    public override int GetHashCode() => (x, y, z).GetHashCode();
}

// A turn is kept as its angles: nothing here draws or turns by it.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color green => new Color(0, 1, 0);
}

public static class Mathf
{
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random
{
    static System.Random random = new System.Random();

    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    /// <summary>
    /// NextDouble stays below 1, so the maximum is never actually returned, although Unity treats
    /// the float upper bound as inclusive.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public enum KeyCode { Space, LeftAlt, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, I, J, K, L }

// The keys held now: the host sets them.
public static class Input
{
    public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => held.Contains(key);
}

public static class Screen
{
    /// <summary>
    /// The screen size is fixed at 1920×1080, whereas Unity reports the real window size.
    /// </summary>
    public static int width = 1920;
    public static int height = 1080;
}

// An orthographic camera looking straight down on the x/z ground.
public class Camera : Component
{
    public float orthographicSize = 5;

    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
        Vector3 eye = transform.position;
        return new Vector3(eye.x + (2 * position.x / Screen.width - 1) * halfWidth, eye.y - position.z,
            eye.z + (2 * position.y / Screen.height - 1) * halfHeight);
    }
}
