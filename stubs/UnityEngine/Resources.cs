// Stand-ins for Unity's Resources.Load (host-registered prefabs, or files under Resources/ beside the program) and TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>What the host registered under path, else a TextAsset read from
        /// AppContext.BaseDirectory/Resources/path with any extension, else null.</summary>
        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out Object registered))
            {
                return registered;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file), stem = Path.GetFileName(file);
            if (!File.Exists(file))
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                string[] candidates = Directory.GetFiles(dir, stem + ".*");
                Array.Sort(candidates, StringComparer.Ordinal);
                file = Array.Find(candidates, f => Path.GetFileNameWithoutExtension(f) == stem);
                if (file == null)
                {
                    return null;
                }
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = stem };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public byte[] bytes => data;

        /// <summary>The bytes as UTF-8, without a byte order mark.</summary>
        public string text
        {
            get
            {
                bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
            }
        }

        public override string ToString() => text;
    }
}
