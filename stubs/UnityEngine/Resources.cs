// Stand-in for Unity's Resources: files under Host.ResourcesPath (found case-insensitively, as Unity does).
// .json/.txt/.bytes load as TextAsset, .prefab view files as inert GameObject templates (see View.cs).
// Art is not shipped: a GameObject under art/ or effects/ without a view, and any Sprite, SpriteAtlas, AudioClip
// or Texture loads as a blank placeholder named by the last part of the path; a missing TextAsset or view is null.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.U2D;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
        static Dictionary<string, string> files;   // "path/name.ext" lower case -> full path
        static string indexedRoot;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            Object o = LoadNew(path, type);
            if (o != null) cache[key] = o;
            return o;
        }

        /// <summary>Loaded at once; the request is done when a coroutine next looks.</summary>
        public static ResourceRequest LoadAsync(string path)
            => new ResourceRequest { asset = Load(path), isDone = true, progress = 1 };

        static string Last(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        internal static string FindFile(string path, params string[] exts)
        {
            string root = Host.ResourcesPath ?? "Resources";
            if (files == null || indexedRoot != root)
            {
                files = new Dictionary<string, string>();
                indexedRoot = root;
                if (Directory.Exists(root))
                    foreach (var f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                        files[Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            foreach (var ext in exts)
                if (files.TryGetValue((path + ext).ToLowerInvariant(), out var full)) return full;
            return null;
        }

        static Object LoadNew(string path, Type type)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(Last(path));
            if (type == typeof(SpriteAtlas)) return new SpriteAtlas { name = Last(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Last(path) };
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D { name = Last(path) };

            bool anyType = type == typeof(Object);
            if (anyType || type == typeof(TextAsset))
            {
                string file = FindFile(path, ".json", ".txt", ".bytes");
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Last(path) };
                if (!anyType) return null;
            }
            if (anyType || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = null;
                string view = FindFile(path, ".prefab");
                if (view != null)
                {
                    // one template a file, whatever type it was asked as
                    if (!views.TryGetValue(view, out go) || !go) views[view] = go = View.Parse(path, File.ReadAllText(view));
                }
                else
                {
                    string lower = path.ToLowerInvariant();
                    if (lower.StartsWith("art/") || lower.StartsWith("effects/")) go = new GameObject(Last(path), true);
                }
                if (go == null) return null;
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            return null;
        }
    }
}
