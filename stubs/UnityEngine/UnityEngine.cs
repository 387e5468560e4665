// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call,
// doing plain work, and its own loop (Engine) in the place of Unity's player loop and 2D physics.
// No rendering, sound output, scenes, mass, side collisions or turning of colliders and children.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeFieldAttribute : System.Attribute
{
}

public class Object
{
    public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

    /// <summary>
    /// The copy is active even when the original is inactive, unlike Unity, whose copy keeps the
    /// original's active state; components are shallow MemberwiseClone copies and no children are
    /// copied, while Unity clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component part in original.components)
        {
            copy.Add((Component)part.MemberwiseClone());
        }
        return copy;
    }

    public static void Destroy(GameObject obj, float t = 0)
    {
        // With no delay the object leaves searches and the loop within the same Tick, whereas
        // Unity destroys it only after the current frame's update loop.
        obj.destroyAt = System.Math.Min(obj.destroyAt, Engine.time + t);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        // The stand-in loads no other scene.
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform = new Transform();
    internal readonly List<Component> components = new();
    internal double destroyAt = double.MaxValue;

    public GameObject()
    {
        transform.gameObject = this;
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T part = new T();
        Add(part);
        return part;
    }

    internal void Add(Component part)
    {
        part.gameObject = this;
        components.Add(part);
        if (part is MonoBehaviour script)
        {
            script.started = false;
            // Awake goes out here even on an inactive object, while Unity holds it back until the
            // object is first activated.
            Engine.Send(script, "Awake");
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
}

// A child keeps its place relative to its parent, so it rides along when the parent moves.
public class Transform : Component
{
    private Transform parentTransform;
    private Vector3 localPosition;
    public Quaternion rotation;

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
        set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 kept = position;
            parentTransform = value;
            position = kept;
        }
    }

    public void Rotate(Vector3 eulers) => rotation.eulerAngles = rotation.eulerAngles + eulers;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 left => new Vector2(-1, 0);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 down => new Vector3(0, -1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 toTarget = target - current;
        float distance = (float)System.Math.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
        return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
    }
}

// Kept as Euler angles, which is all the scripts use.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public static class Mathf
{
    public static float Abs(float f) => System.Math.Abs(f);
}

public static class Random
{
    private static readonly System.Random source = new();

    public static int Range(int min, int max) => source.Next(min, max);

    public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
}

public static class Time
{
    /// <summary>
    /// Always 0.02, in Update too, where Unity gives the length of the last frame.
    /// </summary>
    public static float deltaTime => Engine.step;
}

public enum KeyCode
{
    LeftArrow,
    RightArrow,
    UpArrow
}

public static class Input
{
    // The stand-in's own: the keys that its caller holds down.
    public static readonly HashSet<KeyCode> held = new();

    public static bool GetKey(KeyCode key) => held.Contains(key);

    /// <summary>
    /// Gives -1, 0 or 1 at once, and 0 for any other axis name, whereas Unity's keyboard axis ramps
    /// toward its value and an unknown axis name throws.
    /// </summary>
    public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0 : (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
}

public enum ForceMode2D
{
    Impulse
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;

    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        // The mode is ignored and nothing is divided by mass, which matches Unity only for an
        // impulse on a body of mass 1.
        velocity.x += force.x;
        velocity.y += force.y;
    }
}

public class Collider2D : Component
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

// The stand-in's own loop: each Tick sends Start, FixedUpdate, a physics step, then Update to
// the scripts of the active objects that are not destroyed.
public static class Engine
{
    public const float step = 0.02f;
    internal static readonly List<GameObject> objects = new();
    internal static double time;
    private static HashSet<(GameObject, GameObject)> contacts = new();

    public static void Clear()
    {
        objects.Clear();
        contacts.Clear();
        Input.held.Clear();
        time = 0;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / step); i++)
        {
            Tick();
        }
    }

    public static void Tick()
    {
        time += step;
        objects.RemoveAll(o => o.destroyAt <= time);
        foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        SendAll("FixedUpdate");
        Physics();
        SendAll("Update");
    }

    private static void SendAll(string message) => Scripts().ForEach(script => Send(script, message));

    internal static List<GameObject> Live() => objects.Where(o => o.activeSelf && o.destroyAt > time).ToList();

    private static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    internal static void Send(Component script, string message, params object[] args)
    {
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    // Gravity and velocity move the bodies; a body falling onto a box that has no body comes to
    // rest on its top; a new overlap of two boxes, one with a body, is sent to both.
    private static void Physics()
    {
        List<GameObject> live = Live();
        foreach (Rigidbody2D body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.velocity.y -= 9.81f * body.gravityScale * step;
            body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * step;
        }
        HashSet<(GameObject, GameObject)> touching = new();
        List<GameObject> boxes = live.Where(o => o.GetComponent<BoxCollider2D>() != null).ToList();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                GameObject a = boxes[i], b = boxes[j];
                if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, b))
                {
                    touching.Add((a, b));
                    Rest(a, b);
                    Rest(b, a);
                    if (!contacts.Contains((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
        }
        contacts = touching;
    }

    private static bool Overlap(GameObject a, GameObject b)
    {
        Vector2 sizeA = a.GetComponent<BoxCollider2D>().size, sizeB = b.GetComponent<BoxCollider2D>().size;
        Vector3 gap = a.transform.position - b.transform.position;
        return Mathf.Abs(gap.x) <= (sizeA.x + sizeB.x) / 2 && Mathf.Abs(gap.y) <= (sizeA.y + sizeB.y) / 2;
    }

    private static void Rest(GameObject a, GameObject ground)
    {
        Rigidbody2D body = a.GetComponent<Rigidbody2D>();
        BoxCollider2D box = a.GetComponent<BoxCollider2D>(), under = ground.GetComponent<BoxCollider2D>();
        Vector3 at = a.transform.position;
        float top = ground.transform.position.y + under.size.y / 2;
        if (body != null && ground.GetComponent<Rigidbody2D>() == null && !box.isTrigger && !under.isTrigger && body.velocity.y <= 0 && at.y > top)
        {
            a.transform.position = new Vector3(at.x, top + box.size.y / 2, at.z);
            body.velocity = default;
        }
    }

    private static void Enter(GameObject a, GameObject other)
    {
        BoxCollider2D box = other.GetComponent<BoxCollider2D>();
        bool trigger = box.isTrigger || a.GetComponent<BoxCollider2D>().isTrigger;
        foreach (MonoBehaviour script in a.components.OfType<MonoBehaviour>().ToList())
        {
            Send(script, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? box : new Collision2D { gameObject = other });
        }
    }
}
