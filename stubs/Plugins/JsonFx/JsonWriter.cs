// Stands in for JsonFx's JsonWriter: the work is done by Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxContract.Settings);
		}
	}
}
