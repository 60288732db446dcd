// Stand-in for the Unity engine, written from the calls of src/Assets/Scripts (not Unity's code), plus
// what the example host needs (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3(float x, float y)
{
    public float x = x, y = y;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y);
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 up => new(0, 1);
    public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
}

public enum KeyCode { UpArrow, LeftArrow, RightArrow, S }

public static class Time { public static float deltaTime = 0.02f, timeScale = 1; }

public static class Input
{
    public static HashSet<KeyCode> down = new(), up = new();
    public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    public static bool GetKeyUp(KeyCode k) => up.Contains(k);
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application { public static bool quitting; public static void Quit() => quitting = true; }

public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.txt";
    /// <summary>
    /// Values are kept as key=value lines in the file at path. The file is read again on every call
    /// and rewritten at once by SetInt. Unity keeps them in memory and writes them on Save or quit.
    /// </summary>
    static Dictionary<string, int> Read() => File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
    public static bool HasKey(string key) => Read().ContainsKey(key);
    public static int GetInt(string key) => Read().GetValueOrDefault(key);
    public static void SetInt(string key, int value) => File.WriteAllLines(path, Read().Where(p => p.Key != key)
        .Append(new(key, value)).Select(p => p.Key + "=" + p.Value));
}

public class AudioClip { public string name; }

public static class Resources
{
    /// <summary>
    /// A clip carries only its name. It is given only when a .wav of that name lies under
    /// Assets/Resources beside the program.
    /// </summary>
    public static T Load<T>(string name) where T : AudioClip, new() =>
        File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets/Resources", name + ".wav")) ? new T { name = name } : null;
}

public class AsyncOperation
{
    internal int scene;
    /// <summary>
    /// progress is 0.9 from the start. In Unity it rises during loading and stops at 0.9 until
    /// activation is allowed. Here, setting allowSceneActivation true loads the scene at the end of
    /// the current Frame.
    /// </summary>
    public float progress = 0.9f;
    public bool allowSceneActivation { set { if (value) Engine.next = scene; } }
}

public class GameObject
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> comps = new();

    public GameObject(string name) { this.name = name; transform = new Transform { gameObject = this }; Engine.roots.Add(this); }
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; comps.Add(c); return c; }
    public T GetComponent<T>() where T : class => comps.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);

    internal GameObject Copy(Transform parent)
    {
        var g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
        g.transform.SetParent(parent);
        g.transform.localPosition = transform.localPosition;
        g.comps = comps.Select(c => c.Copy(g)).ToList();
        transform.children.ForEach(c => c.gameObject.Copy(g.transform));
        return g;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    internal Component Copy(GameObject to) { var c = (Component)MemberwiseClone(); c.gameObject = to; return c; }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Transform parent;
    internal List<Transform> children = new();

    public Vector3 position { get => localPosition + (parent?.position ?? default); set => localPosition = value - (parent?.position ?? default); }
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    public Transform GetChild(int index) => children[index];
    public void SetParent(Transform p) { Detach(); parent = p; if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this); }
    internal void Detach() { if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this); }
}

public class MonoBehaviour : Component
{
    internal bool started;
    /// <summary>
    /// Only the routine's first step runs, up to its first yield, and it is never resumed. Unity
    /// resumes it on later frames.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => routine.MoveNext();
    public static GameObject Instantiate(GameObject original, Transform parent) => original.Copy(parent);
    public static void Destroy(GameObject g) => Engine.destroyed.Add(g);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public void AddForce(Vector2 force) { velocity.x += force.x * 0.02f; velocity.y += force.y * 0.02f; }
}

public class Collider2D : Component { public Vector2 size; public bool isTrigger; }

public class Collision2D { public Collider2D collider; }

public class Animator : Component
{
    Dictionary<string, bool> bools = new();
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
    public void SetBool(string name, bool value) => bools[name] = value;
}

// The sound device: prints the clip's name.
public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
}

public static class Engine
{
    public static List<(string name, Action build)> Scenes;
    public static int next = -1;
    internal static List<GameObject> roots = new(), destroyed = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    public static void Load(int index) { roots.Clear(); contacts.Clear(); next = -1; Scenes[index].build(); }

    public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Active);
    static IEnumerable<GameObject> Active(GameObject g) =>
        g.activeSelf ? g.transform.children.ToList().SelectMany(c => Active(c.gameObject)).Prepend(g) : [];
    public static List<MonoBehaviour> Scripts() => Objects().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

    public static void Frame()
    {
        Time.deltaTime = 0.02f * Time.timeScale;
        while (Scripts().FindAll(s => !s.started) is { Count: > 0 } todo) {
            todo.ForEach(s => s.started = true);
            todo.ForEach(s => Send(s, "Start"));
        }
        if (Time.deltaTime > 0) Physics(Time.deltaTime);
        foreach (var s in Scripts().FindAll(s => s.started)) Send(s, "Update");
        destroyed.ForEach(g => g.transform.Detach());
        destroyed.Clear(); Input.down.Clear(); Input.up.Clear();
        if (next >= 0) Load(next);
    }

    static void Send(MonoBehaviour s, string message, params object[] args) =>
        s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s, args);

    static bool Touch(Vector3 p, Collider2D a, Collider2D b) => Math.Abs(p.x - b.transform.position.x) <= (a.size.x + b.size.x) / 2 + 0.01f
        && Math.Abs(p.y - b.transform.position.y) <= (a.size.y + b.size.y) / 2 + 0.01f;

    // A body falling onto a solid collider from above stops on its top.
    static void Physics(float dt)
    {
        var colliders = Objects().SelectMany(g => g.comps.OfType<Collider2D>()).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var body in Objects().SelectMany(g => g.comps.OfType<Rigidbody2D>()).ToList()) {
            var me = body.GetComponent<Collider2D>();
            var p = body.transform.position;
            float bottom = p.y - me.size.y / 2;
            body.velocity.y -= 9.81f * dt;
            p.x += body.velocity.x * dt;
            p.y += body.velocity.y * dt;
            foreach (var c in colliders) {
                float top = c.transform.position.y + c.size.y / 2;
                if (c != me && !c.isTrigger && bottom >= top - 0.01f && Touch(p, me, c)) {
                    p.y = top + me.size.y / 2;
                    body.velocity.y = 0;
                }
            }
            body.transform.position = p;
            now.UnionWith(colliders.Where(c => c != me && Touch(p, me, c)).Select(c => (me, c)));
        }
        foreach (var (a, b) in contacts.Except(now).ToList()) Contact(a, b, "Exit");
        foreach (var (a, b) in now.Except(contacts).ToList()) Contact(a, b, "Enter");
        contacts = now;
    }

    static void Contact(Collider2D a, Collider2D b, string what)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        string message = (trigger ? "OnTrigger" : "OnCollision") + what + "2D";
        foreach (var (to, other) in new[] { (a, b), (b, a) }) {
            foreach (var s in to.gameObject.comps.OfType<MonoBehaviour>().ToList()) Send(s, message, trigger ? other : new Collision2D { collider = other });
        }
    }
}
