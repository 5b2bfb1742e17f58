// Stand-in for Polenter's SharpSerializer, which NuGet does not serve here: hands on to Newtonsoft.Json.
// Like SharpSerializer it writes the public properties that have both a getter and a setter, whatever the setter's
// visibility, with the types needed to read the object back as what it was.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Polenter.Serialization
{
    public sealed class SharpSerializer
    {
        readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ContractResolver = new PropertiesResolver()
        };

        public SharpSerializer(bool binarySerialization) { }

        public void Serialize(object data, string filename)
        {
            File.WriteAllText(filename, JsonConvert.SerializeObject(data, settings));
        }

        public object Deserialize(string filename)
        {
            return JsonConvert.DeserializeObject(File.ReadAllText(filename), settings);
        }

        sealed class PropertiesResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Select(p => p.DeclaringType.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    .Where(p => p.GetGetMethod() != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }
        }
    }
}
