// Stand-in for Unity's asset bundles and WWW. A bundle here is a zip file: each entry is one
// asset. "*.prefab" is a GameObject named after the entry, whose text has one line for each object
// below the root as a '/'-separated path, every leaf with a MeshRenderer; "*.txt", "*.json" and
// "*.bytes" are TextAssets; "*.png" and "*.jpg" are Texture2Ds named after the entry.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class AssetBundle : Object
    {
        List<Object> assets = new List<Object>();

        /// <summary>Reads a bundle; throws when the bytes are not a bundle.</summary>
        internal static AssetBundle Read(byte[] data)
        {
            var bundle = new AssetBundle();
            using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
            foreach (var entry in zip.Entries.Where(e => e.Name != ""))
            {
                using var ms = new MemoryStream();
                using (var s = entry.Open()) s.CopyTo(ms);
                byte[] content = ms.ToArray();
                string name = Path.GetFileNameWithoutExtension(entry.Name);
                switch (Path.GetExtension(entry.Name).ToLowerInvariant())
                {
                    case ".prefab": bundle.assets.Add(Prefab(name, Encoding.UTF8.GetString(content))); break;
                    case ".txt": case ".json": case ".bytes": bundle.assets.Add(new TextAsset { name = name, bytes = content }); break;
                    case ".png": case ".jpg": bundle.assets.Add(Texture2D.FromImage(name, content)); break;
                }
            }
            return bundle;
        }

        static GameObject Prefab(string name, string text)
        {
            var root = new GameObject(name);
            var paths = text.Split('\n').Select(l => l.Trim()).Where(l => l != "").ToList();
            var made = new Dictionary<string, GameObject>();
            foreach (var path in paths)
            {
                Transform parent = root.transform;
                string sofar = "";
                foreach (var part in path.Split('/'))
                {
                    sofar += "/" + part;
                    if (!made.TryGetValue(sofar, out var go))
                    {
                        made[sofar] = go = new GameObject(part);
                        go.transform.parent = parent;
                    }
                    parent = go.transform;
                }
            }
            foreach (var pair in made)
                if (!made.Keys.Any(k => k.StartsWith(pair.Key + "/"))) pair.Value.AddComponent<MeshRenderer>();
            Engine.MakeAsset(root);
            return root;
        }

        public Object[] LoadAllAssets() { return assets.ToArray(); }

        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); destroyed = true; }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            AssetBundle bundle = null;
            try { bundle = Read(binary); } catch (InvalidDataException) { Debug.LogWarning("Failed to decompress data for the AssetBundle 'Memory'."); }
            return new AssetBundleCreateRequest { assetBundle = bundle };
        }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// An asset bundle load here is read synchronously and is done at once, whereas in Unity
        /// the request completes over later frames.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>Reads file:// and http:// URLs and plain paths at once; what it read is kept by url and version.</summary>
    public class WWW : IDisposable
    {
        internal static readonly Dictionary<(string, int), byte[]> Cache = new Dictionary<(string, int), byte[]>();
        static readonly HttpClient http = new HttpClient();

        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }
        public bool isDone { get { return true; } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var www = new WWW();
            try
            {
                if (!Cache.TryGetValue((url, version), out var data))
                {
                    // The read blocks until the bytes arrive and isDone is always true, unlike
                    // Unity's WWW, which loads in the background.
                    if (url.StartsWith("http://") || url.StartsWith("https://")) data = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
                    else data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                    // The cache lives in memory and is emptied by Engine.Reset, while Unity's
                    // cache is kept on disk across runs.
                    Cache[(url, version)] = data;
                }
                www.assetBundle = AssetBundle.Read(data);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is HttpRequestException || e is UnauthorizedAccessException || e is UriFormatException || e is ArgumentException)
            {
                www.error = e.Message;
            }
            return www;
        }

        public void Dispose() { }
    }
}
