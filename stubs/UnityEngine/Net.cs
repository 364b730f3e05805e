// Stand-in for UnityEngine (Unity 4 engine API): WWW, WWWForm, PlayerPrefs. WWW reaches only hosts mapped by the
// WWW_HOSTS environment variable ("host=127.0.0.1:port,..."); the request completes within the constructor.
// PlayerPrefs live in a JSON file: PLAYERPREFS_FILE, else ./playerprefs.json.
using System;
using System.Collections.Generic;
using System.IO;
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
		readonly string url;
		/// <summary>
		/// Always true in this stub, because the request finishes in the constructor. Unity's WWW
		/// reports false until its download ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public string text { get; private set; } = "";
		/// <summary>
		/// A new blank 1×1 texture named after the URL, whatever was downloaded. Unity decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(1, 1, TextureFormat.RGB24, false) { name = url }; } }
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			try {
				string mapped = Map(url);
				if (mapped == null) { error = "Could not resolve host: " + url; return; }
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, mapped);
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				// Sends synchronously and blocks. Unity's WWW downloads in the background.
				var resp = client.Send(req);
				text = resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message; text = "";
			}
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
						else if (v.TryGetInt32(out int i)) data[e.Name] = i;
					}
				}
				return data;
			}
		}
		static void Write() {
			var d = Data;
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
		}
		static void Set(string key, object v) { Data[key] = v; Write(); }
		public static int GetInt(string key) { return Data.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Data.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); Write(); }
	}
}
