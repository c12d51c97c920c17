// Stand-in for the Unity engine (UnityEngine): assets. A bundle is a folder of the game's files;
// sprites and sounds are blank placeholders; prefabs are made from the game's classes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public class AssetBundle : Object
    {
        private string folder;
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Opens a folder of files (it need not exist).</summary>
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { folder = path, name = Path.GetFileName(path) };

        /// <summary>
        /// TextAsset: the file of that name, with or without an extension (null if none).
        /// Sprite, AudioClip: a new blank placeholder with that name. GameObject: a prefab (made
        /// once) named name, carrying the MonoBehaviour class of that name, its fields filled.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset))
            {
                string file = FindFile(name);
                return file is null ? null : (T)(Object)new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            if (type == typeof(Sprite))
            {
                return (T)(Object)new Sprite { name = name };
            }
            if (type == typeof(AudioClip))
            {
                return (T)(Object)new AudioClip { name = name };
            }
            if (type != typeof(GameObject))
            {
                return null;
            }
            if (!prefabs.TryGetValue(name, out GameObject prefab))
            {
                prefab = new GameObject(name, false, null);
                Type behaviour = FindBehaviour(name);
                if (!(behaviour is null))
                {
                    Builder.AddFilled(prefab, behaviour);
                }
                prefabs[name] = prefab;
            }
            return (T)(Object)prefab;
        }

        private string FindFile(string name)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string exact = Path.Combine(folder, name);
            if (File.Exists(exact))
            {
                return exact;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    return file;
                }
            }
            return null;
        }

        private static Type FindBehaviour(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (!(t is null) && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
