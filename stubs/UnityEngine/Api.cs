// Stand-in for the Unity engine: the plain types and static services that the game's scripts call.
// It is not Unity: nothing is drawn or played, and PlayerPrefs keeps only ints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static float Distance(Vector3 a, Vector3 b) =>
            System.Numerics.Vector3.Distance(new(a.x, a.y, a.z), new(b.x, b.y, b.z));
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public enum KeyCode { Escape }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Collider : Component { }

    public class ParticleSystem : Component
    {
        public bool isStopped { get; private set; }
        public void Stop() => isStopped = true;
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // Writes the whole file on every SetInt, whereas Unity saves PlayerPrefs on quit or on
            // PlayerPrefs.Save.
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.key == key;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.quit = true;
            Debug.Log("Application.Quit");
        }

        public static void LoadLevel(string name) => Host.Load(name);
    }

    public static class GUILayout
    {
        /// <summary>
        /// Draws nothing, unlike Unity: it keeps the texts in Host.toolbar and returns a click set
        /// through Host.Click, else the selected index.
        /// </summary>
        public static int Toolbar(int selected, string[] texts)
        {
            Host.toolbar = texts;
            return Host.click >= 0 ? Host.click : selected;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Host.Load(index);
        public static void LoadScene(string name) => Host.Load(name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }
}
