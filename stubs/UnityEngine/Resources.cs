// Part of the plain stand-in for the Unity engine: Resources (files under Host.ResourcesPath:
// .prefab object trees, .asset ScriptableObjects, other files as TextAsset; art is blank), the
// asset types (TextAsset, Sprite, Texture, ...), and AssetBundle (holds no art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        internal static void ClearCache() { s_Cache.Clear(); s_Prefabs.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.ToLowerInvariant() + "|" + systemTypeInstance.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object result = LoadFile(path, systemTypeInstance);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded synchronously before the request is returned, unlike Unity,
            // which loads in the background.
            return new ResourceRequest { m_Asset = Load(path, type) }.DoneNextFrame<ResourceRequest>();
        }

        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation().DoneNextFrame<AsyncOperation>(); }

        static Object LoadFile(string path, Type type)
        {
            string name = path.Replace('\\', '/').Split('/').Last();
            string file = FindFile(path, type);
            string ext = file == null ? null : Path.GetExtension(file).ToLowerInvariant();
            bool wantsTree = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (ext == ".prefab" && wantsTree)
            {
                if (!s_Prefabs.TryGetValue(file, out GameObject prefab))
                {
                    prefab = Serialization.BuildTree(Serialization.Parse(File.ReadAllText(file)), name = Path.GetFileNameWithoutExtension(file));
                    prefab.m_Name = name;
                    s_Prefabs[file] = prefab;
                }
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            if (ext == ".asset" && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                var json = Serialization.Parse(File.ReadAllText(file));
                string cls = json.TryGetProperty("class", out var c) ? c.GetString() : null;
                Type t = cls == null ? null : Host.FindType(cls, typeof(ScriptableObject), false);
                if (t == null || !type.IsAssignableFrom(t))
                {
                    Debug.LogWarning("Resources.Load: " + file + " names no ScriptableObject class of type " + type.Name);
                    return null;
                }
                var asset = (ScriptableObject)Activator.CreateInstance(t, true);
                asset.m_Name = name;
                Serialization.FillAsset(asset, json);
                return asset;
            }
            if (file != null && ext != ".prefab" && ext != ".asset" && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { m_Name = Path.GetFileNameWithoutExtension(file) };
            // Art types come back as a blank object carrying the requested name, whether or not a
            // file exists. Unity loads the real art, or returns null when none is found.
            return IsArt(type) ? Blank(type, name) : null;
        }

        // The file in the path's folder whose name, without extension, is the last segment (any case).
        static string FindFile(string path, Type type)
        {
            string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string dir = Host.ResourcesPath;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string sub = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (sub == null) return null;
                dir = sub;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1];
            string[] files = Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(f => Rank(Path.GetExtension(f).ToLowerInvariant(), type)).ThenBy(f => f, StringComparer.Ordinal).ToArray();
            return files.Length > 0 ? files[0] : null;
        }

        static int Rank(string ext, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ext == ".asset" ? 0 : 1;
            if (type == typeof(TextAsset)) return ext == ".prefab" || ext == ".asset" ? 1 : 0;
            return ext == ".prefab" ? 0 : ext == ".asset" ? 1 : 2;
        }

        internal static bool IsArt(Type type)
        {
            return type == typeof(Sprite) || type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(AudioClip)
                || type == typeof(Material) || type == typeof(Font) || type == typeof(Mesh) || type == typeof(AnimationClip);
        }

        internal static Object Blank(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_Name = name;
            return o;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return WWW.DecodeText(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored and only the texture's name is kept, unlike Unity,
            // which cuts the sprite from that area.
            return new Sprite { m_Name = (object)texture == null ? "" : texture.name };
        }
    }

    public class Texture : Object
    {
        /// <summary>
        /// This stub reports 0 for both width and height, where Unity gives the texture's size in
        /// pixels.
        /// </summary>
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class AnimationClip : Object
    {
        /// <summary>
        /// This is always 0, unlike Unity, which gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public sealed class Font : Object
    {
        public CharacterInfo[] characterInfo { get; set; }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public struct CharacterInfo
    {
    }

    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { m_Name = Path.GetFileName(path) } : null;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }.DoneNextFrame<AssetBundleCreateRequest>();
        }
        // A bundle holds no art; the manifest bundle holds its manifest, named "AssetBundleManifest".
        public Object LoadAsset(string name) { return name == "AssetBundleManifest" ? new AssetBundleManifest { m_Name = name } : null; }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest().DoneNextFrame<AssetBundleRequest>(); }
        /// <summary>
        /// The argument is ignored and the bundle is only marked destroyed. In Unity, true also
        /// destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }

    public sealed class AssetBundleManifest : Object
    {
        /// <summary>
        /// This is always empty here, where Unity lists the bundle's dependencies from the
        /// manifest.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}
