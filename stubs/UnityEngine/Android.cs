// Stand-in for the Android side that the scripts reach: the activity behind
// AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic("currentActivity"), which keeps
// every Call in order and prints each as one line; SystemInfo and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call that reached the activity: the method and its arguments.</summary>
        public static readonly List<(string method, object[] args)> Calls = new List<(string, object[])>();

        public void Call(string methodName, params object[] args)
        {
            Calls.Add((methodName, args));
            Console.WriteLine("activity." + methodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class SystemInfo
    {
        /// <summary>The uncompressed formats are supported; the GPU-compressed ones are not.</summary>
        public static bool SupportsTextureFormat(TextureFormat format)
        {
            string n = format.ToString();
            return !(n.StartsWith("DXT") || n.StartsWith("PVRTC") || n.StartsWith("ETC") || n.StartsWith("ATC") || n.StartsWith("EAC") || n.StartsWith("ASTC"));
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Engine.Layers.IndexOf(layerName); }
    }
}
