// Stand-in for UnityEngine (Unity 4 engine API): WWW, WWWForm, PlayerPrefs. WWW reaches only hosts mapped by the
// WWW_HOSTS environment variable ("host=127.0.0.1:port,..."); the request completes within the constructor.
// PlayerPrefs live in a JSON file: PLAYERPREFS_FILE, else ./playerprefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; } = "";
		public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			try {
				string mapped = Map(url);
				if (mapped == null) { error = "Could not resolve host: " + url; return; }
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, mapped);
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				var resp = client.Send(req);
				text = resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message; text = "";
			} finally { isDone = true; }
		}
		static string Map(string url) {
			if (!Uri.TryCreate(url, UriKind.Absolute, out var u)) return null;
			foreach (var entry in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				var kv = entry.Split('=', 2);
				if (kv.Length == 2 && string.Equals(kv[0].Trim(), u.Host, StringComparison.OrdinalIgnoreCase))
					return "http://" + kv[1].Trim() + u.PathAndQuery;
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static string loadedPath;
		static string PathNow { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.json"); } }
		static Dictionary<string, object> Data {
			get {
				string p = PathNow;
				if (p == loadedPath) return data;
				loadedPath = p;
				data = new Dictionary<string, object>();
				if (File.Exists(p)) {
					using var doc = JsonDocument.Parse(File.ReadAllText(p));
					foreach (var e in doc.RootElement.EnumerateObject()) {
						var v = e.Value;
						if (v.ValueKind == JsonValueKind.String) data[e.Name] = v.GetString();
						else if (v.ValueKind == JsonValueKind.Number) {
							if (v.TryGetInt32(out int i) && !v.GetRawText().Contains('.')) data[e.Name] = i; else data[e.Name] = (float)v.GetDouble();
						}
					}
				}
				return data;
			}
		}
		static void Write() {
			var d = Data;
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true })) {
				w.WriteStartObject();
				foreach (var kv in d) {
					if (kv.Value is int i) w.WriteNumber(kv.Key, i);
					else if (kv.Value is float f) { w.WritePropertyName(kv.Key); w.WriteRawValue(FloatText(f)); }
					else w.WriteString(kv.Key, (string)kv.Value);
				}
				w.WriteEndObject();
			}
			File.WriteAllBytes(loadedPath, ms.ToArray());
		}
		static string FloatText(float f) {
			string s = f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			return s.Contains('.') || s.Contains('E') ? s : s + ".0";
		}
		static void Set(string key, object v) { Data[key] = v; Write(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out var v) ? (v is float f ? f : v is int i ? i : defaultValue) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
		public static void DeleteAll() { Data.Clear(); Write(); }
		public static void Save() { Write(); }
	}
}
