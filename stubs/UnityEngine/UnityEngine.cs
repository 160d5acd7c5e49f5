// Stand-in for the Unity engine: only the members that the scripts in src/ and the start in example/
// use. The host loop in example/ does the engine's part: it sets the input and time of each frame and
// calls the scripts' messages with GameObject.SendMessage.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable CS0660, CS0661
public class Object
{
    private bool _destroyed;

    public static void Destroy(Object obj)
    {
        obj._destroyed = true;
    }

    // A destroyed object compares equal to null, as in the engine.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a._destroyed;
        bool bNull = b is null || b._destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    private readonly List<Component> _components = new List<Component>();

    public string name;
    public string tag = "Untagged";
    public Transform transform { get; }

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Calls the method of that name, public or private, on every component that has one.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in _components)
        {
            var method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Objects have no children here, so only the object itself is searched.
    public T GetComponentInChildren<T>() => GetComponent<T>();
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class SpriteRenderer : Component
{
}

public class Collider2D : Component
{
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public float magnitude => System.MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => this * (1 / magnitude);

    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude => System.MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => this * (1 / magnitude);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
}

public enum KeyCode
{
    Escape
}

/// <summary>
/// Stands in for the keyboard and mouse: the host loop sets what is held for the current frame.
/// </summary>
public static class Input
{
    public static float horizontal;
    public static float vertical;
    public static bool escapeDown;
    public static bool mouseButton0;

    public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : vertical;

    public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escapeDown;

    public static bool GetMouseButton(int button) => button == 0 && mouseButton0;
}

public static class Time
{
    public static float deltaTime;
}

public static class Application
{
    /// <summary>
    /// Set by Quit, so that the host loop stops.
    /// </summary>
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}

public static class Random
{
    private static readonly System.Random _random = new System.Random();

    /// <summary>
    /// A uniformly random point inside the ball of radius 1.
    /// </summary>
    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 point;
            do
            {
                point = new Vector3(Next(), Next(), Next());
            } while (point.magnitude > 1);
            return point;
        }
    }

    private static float Next() => (float)_random.NextDouble() * 2 - 1;
}
