// Stand-in of the Unity engine (it can't be had here): application, input, log, textures and values.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum KeyCode { Escape }

    public static class Application
    {
        /// <summary>The stand-in device's storage: the folder that the setting DEVICE_STORAGE names.</summary>
        public static string storage => Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICE_STORAGE") ?? "device");
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(storage, "files")).FullName;
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The device would open the URL; the stand-in logs it.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Input
    {
        /// <summary>
        /// The key argument is ignored, unlike Unity, which checks the given key: every key reads
        /// as down in the Escape frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.escapeFrame == Engine.frame;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class Texture { }

    public class Texture2D : Texture
    {
        public byte[] bytes = new byte[0];

        public Texture2D(int width, int height) { }

        public bool LoadImage(byte[] data)
        {
            bytes = data;
            return true;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) => this.text = text;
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

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }
}
