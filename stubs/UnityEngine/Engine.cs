// A plain stand-in for the Unity engine's frame loop, scenes and screen, driven by the host (the Player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine;

public static class Engine
{
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
    internal static List<Transform> roots = new List<Transform>();
    internal static List<string> labels = new List<string>();
    internal static int building;
    internal static string pendingScene;
    private static List<Routine> routines = new List<Routine>();

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
        public float time;
    }

    // Every object, depth first.
    internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
    private static IEnumerable<GameObject> Tree(Transform t) => t.children.ToList().SelectMany(Tree).Prepend(t.gameObject);
    private static List<MonoBehaviour> Live() => All().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
    internal static string PathOf(GameObject go) => (go.transform.parent == null ? "" : PathOf(go.transform.parent.gameObject)) + "/" + go.name;

    // Calls the script's own life cycle method of that name, if it has one.
    private static void Invoke(MonoBehaviour script, string method) =>
        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
            ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);

    private static void Call(MonoBehaviour script, string method)
    {
        if (script.enabled && script.gameObject.activeInHierarchy)
            Invoke(script, method);
    }

    internal static void AwakeAll()
    {
        foreach (MonoBehaviour script in Live())
        {
            if (script.awoken || !script.gameObject.activeInHierarchy)
                continue;
            script.awoken = true;
            Invoke(script, "Awake");
        }
    }

    // Runs a coroutine to its next yield and keeps it while it goes on.
    internal static void Resume(Routine routine)
    {
        routines.Remove(routine);
        if (!routine.body.MoveNext())
            return;
        routine.frame = Time.frameCount;
        // Any other yielded value, such as a Coroutine, waits only one frame here, while Unity
        // waits for that coroutine to finish.
        routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        routines.Add(routine);
    }

    private static void ResumeAll(bool endOfFrame)
    {
        foreach (Routine r in routines.ToList())
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                routines.Remove(r);
            else if ((r.body.Current is WaitForEndOfFrame) == endOfFrame && (endOfFrame || r.frame < Time.frameCount && Time.time >= r.time))
                Resume(r);
        }
    }

    public static void Frame()
    {
        Time.frameCount++;
        Time.time += Time.deltaTime;
        List<MonoBehaviour> scripts = Live().Where(s => s.awoken).ToList();
        foreach (MonoBehaviour script in scripts.Where(s => !s.started))
        {
            // A script that is disabled at this point is still marked started, so its Start never
            // runs. Unity instead calls Start when the script is first enabled.
            script.started = true;
            Call(script, "Start");
        }
        scripts.ForEach(s => Call(s, "Update"));
        ResumeAll(false);
        scripts.ForEach(s => Call(s, "LateUpdate"));
        labels.Clear();
        scripts.ForEach(s => Call(s, "OnGUI"));
        ResumeAll(true);
        if (pendingScene == null)
            return;
        // The scene load: every root not kept goes, the scene's builder runs, then Awake.
        string scene = pendingScene;
        pendingScene = null;
        roots.Where(t => !t.gameObject.keep).ToList().ForEach(t => Object.Destroy(t.gameObject));
        building++;
        Scenes[scene]();
        building--;
        AwakeAll();
    }

    // Destroys every object, kept ones too, as a restart of the host.
    public static void Clear() => roots.ToList().ForEach(t => Object.Destroy(t.gameObject));

    // The plain render: a line per object active in the hierarchy, then this frame's GUI labels.
    public static string Render()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in All().Where(go => go.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            Sprite sprite = go.GetComponent<Image>()?.sprite;
            Rect? rect = go.GetComponent<Camera>()?.rect;
            screen.Append(PathOf(go))
                .Append(text != null ? $" \"{text.text}\"" : "")
                .Append(sprite != null ? $" [{sprite.name}]" : "")
                .Append(rect is Rect r ? $" rect({r.x:0.###}, {r.y:0.###}, {r.width:0.###}, {r.height:0.###})" : "")
                .AppendLine();
        }
        labels.ForEach(l => screen.AppendLine(l));
        return screen.ToString();
    }
}
