// A plain stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? this == o : base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    // Only prefabs are copied: the host's builder makes the copy.
    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        if (original.prefab == null)
            throw new NotSupportedException("Instantiate copies prefabs only");
        Engine.building++;
        GameObject copy = original.prefab();
        Engine.building--;
        copy.name = original.name + "(Clone)";
        copy.transform.parent = parent;
        Engine.AwakeAll();
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // Unlike Unity, which destroys at the end of the frame, this stub detaches the object and
        // marks it and its children destroyed at once.
        obj.transform.siblings.Remove(obj.transform);
        obj.MarkDestroyed();
    }

    public static void DontDestroyOnLoad(GameObject target) => target.keep = true;
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    internal Func<GameObject> prefab;
    internal bool keep;
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.roots.Add(transform);
        foreach (Type type in components)
            AddComponent(type);
    }

    // A prefab as Resources.Load gives it: outside the scene, built anew by each Instantiate.
    internal GameObject(string name, Func<GameObject> prefab)
    {
        this.name = name;
        this.prefab = prefab;
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        if (value && Engine.building == 0)
            Engine.AwakeAll();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    private Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        if (Engine.building == 0)
            Engine.AwakeAll();
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // The object itself is always searched, its children only while active.
    public T GetComponentInChildren<T>()
    {
        T found = GetComponent<T>();
        foreach (Transform child in transform.children)
            if (found == null && child.gameObject.activeInHierarchy)
                found = child.gameObject.GetComponentInChildren<T>();
        return found;
    }

    // Finds an object active in the hierarchy by name or path; a leading "/" means a root.
    public static GameObject Find(string name) =>
        Engine.All().FirstOrDefault(go => go.activeInHierarchy && (name.StartsWith("/") ? Engine.PathOf(go) == name : Engine.PathOf(go).EndsWith("/" + name)));

    internal void MarkDestroyed()
    {
        destroyed = true;
        components.ForEach(c => c.destroyed = true);
        transform.children.ForEach(c => c.gameObject.MarkDestroyed());
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Transform : Component
{
    internal List<Transform> children = new List<Transform>();
    private Transform _parent;
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation;
    /// <summary>
    /// A separate field here; in Unity it is localRotation seen as angles, and setting one changes
    /// the other.
    /// </summary>
    public Vector3 localEulerAngles;

    internal List<Transform> siblings => _parent == null ? Engine.roots : _parent.children;

    public Transform parent
    {
        get => _parent;
        set
        {
            siblings.Remove(this);
            // The local position is kept, so the world position moves; Unity's parent setter keeps
            // the world position instead.
            _parent = value;
            siblings.Add(this);
        }
    }

    public int childCount => children.Count;
    /// <summary>
    /// Only parent offsets are summed; Unity's position also applies each parent's rotation and
    /// scale.
    /// </summary>
    public Vector3 position => _parent == null ? localPosition : _parent.position + localPosition;
    public Transform GetChild(int index) => children[index];

    // A path of child names; inactive children are found too.
    public Transform Find(string path) =>
        path.Split('/').Aggregate(this, (found, part) => found?.children.FirstOrDefault(c => c.gameObject.name == part));

    public Transform FindChild(string path) => Find(path);
    /// <summary>
    /// Subtracts the position only, where Unity also undoes rotation and scale.
    /// </summary>
    public Vector3 InverseTransformPoint(Vector3 point) => point - position;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
}
