// Stand-in for UnityEngine.Resources (engine not available here): loads from the Resources folder
// beside the program. A TextAsset is a file's bytes; a ScriptableObject is read from <path>.json
// (public and [SerializeField] fields, as Unity serializes them); art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new PlaceholderConverter() },
        };

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue(path, out Object cached) && cached is T) return (T)cached;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string last = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == last) : null;
            Type type = typeof(T);
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string json = Path.Combine(dir, last + ".json");
                if (File.Exists(json)) asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(json), type, settings);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Font) || type == typeof(Texture2D))
                asset = (Object)Activator.CreateInstance(type);
            if (asset == null) return null;
            asset.name = last;
            cache[path] = asset;
            return (T)asset;
        }

        /// <summary>
        /// Does nothing, and the cache keeps every loaded asset; Unity frees assets that are no
        /// longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        // Fields only, as Unity's serializer: public ones and [SerializeField] non-public ones.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonContract CreateContract(Type type)
            {
                JsonContract c = base.CreateContract(type);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(type))
                    c.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                return c;
            }
        }

        // An engine-object field holds the name of its asset; missing art becomes a blank placeholder
        // of that name, a GameObject an empty prefab.
        class PlaceholderConverter : JsonConverter
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t); }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.String) { reader.Skip(); return null; }
                string name = (string)reader.Value;
                if (t == typeof(GameObject))
                {
                    var go = new GameObject(name);
                    EngineHost.MakePrefab(go);
                    return go;
                }
                var o = (Object)Activator.CreateInstance(t);
                o.name = name;
                return o;
            }
        }
    }
}
