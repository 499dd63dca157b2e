// Stands in for the FastJson serializer: hands on to Newtonsoft.Json, writing and reading public
// instance fields only (as Unity's serializers do), so engine structs such as Vector2 keep just
// their x and y.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public static class FastJson
{
    class PublicFieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
        }
    }

    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new PublicFieldsResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj, settings);
    }

    public static T Deserialize<T>(string json)
    {
        return string.IsNullOrEmpty(json) ? default(T) : (T)Deserialize(json, typeof(T));
    }

    public static object Deserialize(string json, Type type)
    {
        return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings);
    }
}
