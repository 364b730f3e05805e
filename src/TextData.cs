using System;
using System.Collections.Generic;
using System.IO;

// Texts of the language from Resources/TextData.txt: one "KEY<tab>text" a line, "\n" for a line break.
public class TextData
{
	public static string language = "ENG";
	public static TextData instance = new TextData();

	Dictionary<string,string> texts = new Dictionary<string,string>();

	TextData() {
		foreach(string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "TextData.txt"))) {
			int idx = line.IndexOf('\t');
			if(idx > 0) texts[line.Substring(0, idx)] = line.Substring(idx + 1).Replace("\\n", "\n");
		}
	}

	// A missing key gives the key itself; a text with more places than args is given unformatted.
	public string GetText(string key_p, params object[] args_p) {
		string text;
		if(!texts.TryGetValue(key_p, out text)) return key_p;
		if(args_p == null || args_p.Length == 0) return text;
		try { return string.Format(text, args_p); }
		catch(FormatException) { return text; }
	}
}
