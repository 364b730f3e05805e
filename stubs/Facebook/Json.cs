// Stand-in for Facebook.MiniJSON Json (bundled with the Facebook SDK): hands on to System.Text.Json.
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj) { return JsonSerializer.Serialize<object>(obj); }
	}
}
