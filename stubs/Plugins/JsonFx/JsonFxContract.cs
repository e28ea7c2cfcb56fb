// Stands in for JsonFx's member rules: public fields and read-write properties, named by [JsonName], enums by name.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	class JsonFxContract : DefaultContractResolver
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ContractResolver = new JsonFxContract(),
			Converters = { new StringEnumConverter() },
			// Strings stay strings, as in JsonFx, unless the member is a date.
			DateParseHandling = DateParseHandling.None,
		};

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			var property = base.CreateProperty(member, memberSerialization);
			var name = member.GetCustomAttribute<JsonNameAttribute>();
			if (name != null) {
				property.PropertyName = name.Name;
			}
			// JsonFx writes a property only when it can also read it back.
			var info = member as PropertyInfo;
			if (info != null && !info.CanWrite) {
				property.ShouldSerialize = o => false;
			}
			return property;
		}
	}
}
