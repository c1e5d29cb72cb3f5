// Stand-in for Unity's assets: textures with real PNG decoding and encoding (StbImageSharp,
// StbImageWriteSharp), audio clips, text, materials, meshes, asset bundles and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public FilterMode filterMode;
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    /// <summary>Pixels are kept bottom row first, as Unity keeps them.</summary>
    public class Texture2D : Texture
    {
        internal Color32[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color32[width * height];
        }

        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            m_pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    m_pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[i] = c.r;
                    data[i + 1] = c.g;
                    data[i + 2] = c.b;
                    data[i + 3] = c.a;
                }
            }
            MemoryStream png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }

        /// <summary>The renderer is not rebuilt: the pixels read are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
            {
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                {
                    m_pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
                }
            }
        }

        /// <summary>
        /// Empty here, where Unity uploads the pixels to the GPU; this stub keeps only m_pixels,
        /// and every read uses them directly.
        /// </summary>
        public void Apply() { }

        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        internal byte[] m_data;
    }

    public class TextAsset : Object
    {
        internal byte[] m_data;
        public string text { get { return Encoding.UTF8.GetString(m_data); } }
        public byte[] bytes { get { return m_data; } }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it can't find. Here any name gives a shader,
            // made on the first request and the same object afterwards.
            if (!s_shaders.TryGetValue(name, out Shader shader))
            {
                s_shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = new Color(1, 1, 1);

        private Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public int[] triangles;
    }

    /// <summary>A bundle file is a zip of assets, named as the scripts load them. A bundle with the
    /// same files as one still loaded can't be loaded until that one is unloaded.</summary>
    public class AssetBundle : Object
    {
        private static readonly HashSet<string> s_loaded = new HashSet<string>();
        private readonly List<KeyValuePair<string, byte[]>> m_entries = new List<KeyValuePair<string, byte[]>>();
        private string m_files;

        internal static AssetBundle FromBytes(byte[] data)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        MemoryStream content = new MemoryStream();
                        entry.Open().CopyTo(content);
                        bundle.m_entries.Add(new KeyValuePair<string, byte[]>(entry.FullName, content.ToArray()));
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The AssetBundle can't be loaded because it is not a valid bundle.");
                return null;
            }
            bundle.m_files = string.Join("|", bundle.m_entries.ConvertAll(e => e.Key));
            if (!s_loaded.Add(bundle.m_files))
            {
                Debug.LogError("The AssetBundle can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            return bundle;
        }

        public Object mainAsset { get { return m_entries.Count == 0 ? null : LoadAsset(m_entries[0].Key); } }

        public Object LoadAsset(string name)
        {
            foreach (KeyValuePair<string, byte[]> entry in m_entries)
            {
                if (entry.Key == name || Path.GetFileNameWithoutExtension(entry.Key) == name)
                {
                    return Resources.FromBytes(entry.Key, entry.Value);
                }
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The flag is ignored, so assets already taken from the bundle stay usable either way;
            // Unity with true destroys them as well.
            s_loaded.Remove(m_files);
            m_entries.Clear();
            m_destroyed = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only files with these extensions are found, tried in this order, so a.png is loaded
        /// before a.txt. Unity loads any asset type from a Resources folder.
        /// </summary>
        private static readonly string[] s_extensions = { ".prefab", ".png", ".jpg", ".mp3", ".wav", ".json", ".txt" };
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (s_cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            foreach (string ext in s_extensions)
            {
                string file = Path.Combine(Host.ResourcesPath, path + ext);
                if (File.Exists(file))
                {
                    return s_cache[path] = FromBytes(file, File.ReadAllBytes(file));
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>Forgets the loaded assets, so that nothing keeps the unused ones alive.</summary>
        public static void UnloadUnusedAssets() { s_cache.Clear(); }

        internal static Object FromBytes(string file, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(data);
                    asset = texture;
                    break;
                case ".mp3":
                case ".wav":
                    asset = new AudioClip { m_data = data };
                    break;
                case ".prefab":
                    asset = PrefabText.Parse(Encoding.UTF8.GetString(data), name, false);
                    break;
                default:
                    asset = new TextAsset { m_data = data };
                    break;
            }
            asset.name = name;
            return asset;
        }
    }
}
