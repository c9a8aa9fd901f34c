// Stand-in for the Unity engine, which can't run here: the members that GameManager and the
// example call, each doing the plain work behind it. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object { }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Equality here is the record's exact field-by-field comparison, unlike Unity's Vector3 and
    /// Quaternion ==, which accept values that are only approximately equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z);

    public record struct Quaternion(float x, float y, float z, float w);

    /// <summary>
    /// Transform is not a Component in this stub, so GetComponent&lt;Transform&gt; gives null,
    /// unlike Unity.
    /// </summary>
    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name) => this.name = name;

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; } = new Transform();
        public GameObject gameObject => this;

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }
    }

    public class Texture2D : Object { }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SplatPrototype
    {
        public Texture2D texture;
    }

    public class TerrainData
    {
        public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
    }

    public class Terrain : Component
    {
        public TerrainData terrainData;
    }

    public class Light : Component { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    /// <summary>The saved ints, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene asked for last, so the caller can see where the game went.</summary>
        public static string loadedScene;

        /// <summary>
        /// This only records the name. Unlike Unity, no scene is loaded and the current objects
        /// stay.
        /// </summary>
        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}
