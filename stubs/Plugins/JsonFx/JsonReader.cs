// Stands in for JsonFx's JsonReader: the work is done by Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonFxContract.Settings);
		}

		/// <summary>
		/// Without a type, objects come back as Dictionary&lt;string, object&gt;, arrays as object[],
		/// whole numbers as int (long when larger), other numbers as double.
		/// </summary>
		public static object Deserialize(string value)
		{
			if (string.IsNullOrEmpty(value)) {
				return null;
			}
			return ToObject(JsonConvert.DeserializeObject<JToken>(value, JsonFxContract.Settings));
		}

		static object ToObject(JToken token)
		{
			switch (token.Type) {
			case JTokenType.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in (JObject)token) {
					dict[p.Key] = ToObject(p.Value);
				}
				return dict;
			case JTokenType.Array:
				return token.Select(ToObject).ToArray();
			case JTokenType.Integer:
				var l = token.Value<long>();
				return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value;
			}
		}
	}
}
