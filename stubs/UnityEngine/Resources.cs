// Stand-in for Unity's engine core (UnityEngine): Resources.Load of registered assets and text files beside the program, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset))
            {
                return asset;
            }
            // Only .txt files are read here; Unity also accepts .json, .xml, .csv and .bytes files
            // as text assets.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file))
            {
                return null;
            }
            var text = new TextAsset(File.ReadAllBytes(file));
            text.name = Path.GetFileName(path);
            assets[path] = text;
            return text;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and is already done.
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }
}
