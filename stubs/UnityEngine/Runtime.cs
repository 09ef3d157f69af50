// A plain stand-in for Unity's runtime classes: time, resources, settings, components and values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 1/30 s per frame, while Unity measures each frame's real length.
    /// </summary>
    public static float deltaTime { get; internal set; } = 1 / 30f;
    public static int frameCount { get; internal set; }
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public class WaitForEndOfFrame { }

public static class Resources
{
    // A prefab the host registered, or the file Assets/Resources/<path>.<any ext> beside the build.
    public static T Load<T>(string path) where T : Object
    {
        string name = Path.GetFileName(path);
        if (typeof(T) == typeof(GameObject))
            return Engine.Prefabs.TryGetValue(path, out Func<GameObject> prefab) ? new GameObject(name, prefab) as T : null;
        string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
        string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
        if (file == null)
            return null;
        T asset = Activator.CreateInstance<T>();
        asset.name = name;
        if (asset is TextAsset textAsset)
            textAsset.text = File.ReadAllText(file);
        return asset;
    }
}

public class Sprite : Object { }

public class AudioClip : Object { }

public class TextAsset : Object
{
    public string text;
}

public class AudioSource : Behaviour
{
    public float volume = 1;
    public AudioClip clip;
    /// <summary>
    /// Plays nothing, unlike Unity, which starts the clip.
    /// </summary>
    public void Play() { }
}

public class Camera : Behaviour
{
    public Rect rect = new Rect { width = 1, height = 1 };
}

public class Animator : Behaviour
{
    public void Play(string stateName, int layer, float normalizedTime) { }
}

public class Rigidbody2D : Component
{
    private bool sleeping;
    public bool IsSleeping() => sleeping;
    public void Sleep() => sleeping = true;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Kept only in memory and lost when the process ends, unlike Unity, which saves prefs to disk.
    /// </summary>
    private static Dictionary<string, int> prefs = new Dictionary<string, int>();
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => prefs.GetValueOrDefault(key, defaultValue);
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteAll() => prefs.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine(message);
}

public static class Screen
{
    public static int width = 1920, height = 1080;
}

public static class Application
{
    public static bool isPlaying = true;
    public static string persistentDataPath => AppContext.BaseDirectory;
    public static void Quit() => isPlaying = false;
}

public static class Random
{
    private static System.Random random = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class JsonUtility
{
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
}

public static class GUILayout
{
    public static void Label(string text) => Engine.labels.Add(text);
}

public static class ScreenCapture
{
    /// <summary>
    /// Writes a text render of the scene, while Unity writes a PNG image.
    /// </summary>
    public static void CaptureScreenshot(string filename) => File.WriteAllText(Path.Combine(Application.persistentDataPath, filename), Engine.Render());
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public void Set(float newX, float newY, float newZ) => (x, y, z) = (newX, newY, newZ);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion { }

public struct Rect
{
    public float x, y, width, height;
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r, g = g, b = b, a = a;
}

public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

public class HideInInspector : Attribute { }
