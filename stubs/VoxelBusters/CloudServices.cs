// Stands in for VoxelBusters Native Plugins' cloud key-value store (CloudServices): a small working
// replacement kept in Application.persistentDataPath/CloudKeyValueStore.json. The host's
// WriteExternally plays another device writing to the store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason
    {
        SERVER
    }

    public class CloudServices
    {
        public static event Action<bool> KeyValueStoreDidInitialiseEvent;
        public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;

        static bool isInitialised;

        static string StorePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "CloudKeyValueStore.json"); }
        }

        static Dictionary<string, string> Load()
        {
            return File.Exists(StorePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(StorePath))
                : new Dictionary<string, string>();
        }

        static void Write(IEnumerable<KeyValuePair<string, string>> _pairs)
        {
            Dictionary<string, string> _store = Load();
            foreach (KeyValuePair<string, string> _pair in _pairs)
                _store[_pair.Key] = _pair.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllText(StorePath, JsonConvert.SerializeObject(_store, Formatting.Indented));
        }

        public bool IsInitialised()
        {
            return isInitialised;
        }

        public void Initialise()
        {
            isInitialised = true;
            if (KeyValueStoreDidInitialiseEvent != null)
                KeyValueStoreDidInitialiseEvent(true);
        }

        public bool SetString(string _key, string _value)
        {
            Write(new[] { new KeyValuePair<string, string>(_key, _value) });
            return true;
        }

        public string GetString(string _key)
        {
            string _value;
            return Load().TryGetValue(_key, out _value) ? _value : null;
        }

        /// <summary>
        /// Host hook: writes the JSON object's key/value pairs as another device would (a value
        /// that is not a string is stored as its JSON text) and, once this device's store is
        /// initialised, raises the external-change event.
        /// </summary>
        public static void WriteExternally(string jsonObject)
        {
            Dictionary<string, string> _pairs = JObject.Parse(jsonObject).Properties().ToDictionary(
                _p => _p.Name, _p => _p.Value.Type == JTokenType.String ? (string)_p.Value : _p.Value.ToString(Formatting.None));
            Write(_pairs);
            if (isInitialised && KeyValueStoreDidChangeExternallyEvent != null)
                KeyValueStoreDidChangeExternallyEvent(eCloudDataStoreValueChangeReason.SERVER, _pairs.Keys.ToArray());
        }
    }
}
