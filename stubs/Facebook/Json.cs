// Stand-in for Facebook.MiniJSON Json (bundled with the Facebook SDK): hands on to System.Text.Json. Deserialize
// reads an object of strings (all it is asked to read) into a Dictionary<string, object>.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj) { return JsonSerializer.Serialize<object>(obj); }

		public static object Deserialize(string json)
		{
			return JsonSerializer.Deserialize<Dictionary<string, string>>(json).ToDictionary(kv => kv.Key, kv => (object)kv.Value);
		}
	}
}
