// Stand-in for the Unity engine's small services: Debug, Application, Resources, vectors,
// colours and the yield instructions. The host sets persistentDataPath and gives Resources its
// prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static string persistentDataPath;
        /// <summary>
        /// Fixed at WindowsEditor here, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host call: keeps a prefab out of the scene, to be loaded by its path.</summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.scene.Remove(prefab);
            assets[path] = prefab;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        /// <summary>
        /// Does nothing and returns nothing here; Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 zero => new Vector3();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class AsyncOperation
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
