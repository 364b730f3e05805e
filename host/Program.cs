// The start: plays the engine's part. It builds the scene that a scene load asks for from host/scenes/<name>.json
// (one file, stage.json, for every "stageNNNN"), then reads commands on standard input and runs frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static readonly string scenesDir = Path.Combine(AppContext.BaseDirectory, "scenes");

	public static void BuildScene(string name_p)
	{
		// Any nine-character "stage" name with a digit next shares one file: "stage0012" gives
		// scenes/stage.json, while "stageselect" gives scenes/stageselect.json.
		string file = Path.Combine(scenesDir, (name_p.StartsWith("stage") && name_p.Length == 9 && char.IsDigit(name_p[5]) ? "stage" : name_p) + ".json");
		Console.WriteLine("scene " + name_p);
		if(File.Exists(file)) Prefab.BuildFile(file);
		else Debug.LogError("no scene " + name_p);
	}

	public static int Main(string[] args)
	{
		// This is set before the first LoadLevel so that the starting scene, ImmersiveModeScene
		// unless an argument names another, is built through BuildScene as well.
		Engine.SceneBuilder = BuildScene;
		Application.LoadLevel(args.Length > 0 ? args[0] : "ImmersiveModeScene");
		Engine.Step();
		string line;
		while((line = Console.ReadLine()) != null) {
			// The line splits into the command word and the rest: "call A.B 3" gives "call" and
			// "A.B 3".
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0) continue;
			string arg = w.Length > 1 ? w[1] : "";
			Console.WriteLine("> " + line.Trim());
			try {
				switch(w[0]) {
				case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "click": Send(arg, "OnClick", null); break;
				case "press": Send(arg, "OnPress", true); break;
				case "release": Send(arg, "OnPress", false); break;
				case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Step(); break;
				case "show": Show(); break;
				case "call": Call(arg); Engine.Step(); break;
				case "quit": return 0;
				default: Console.WriteLine("unknown command " + w[0]); break;
				}
			} catch(Exception e) {
				// Reflection wraps thrown exceptions in TargetInvocationException, so the inner
				// message is shown when there is one; a failed command does not end the loop.
				Console.WriteLine("ERROR: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	public static void Send(string name_p, string message_p, object value_p)
	{
		// This takes the first match by name that is on screen, so an off-screen copy with the
		// same name is passed over.
		GameObject go = Engine.ActiveObjects().FirstOrDefault(o => o.name == name_p && Math.Abs(o.transform.position.x) < 2000f);
		if(go == null) { Console.WriteLine("no active object " + name_p); return; }
		if(value_p == null) go.SendMessage(message_p, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message_p, value_p, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	static void Show()
	{
		// a hidden panel is moved far off the screen (SubPanelBasic.HidePanel), so it is not shown
		foreach(GameObject go in Engine.ActiveObjects().Where(o => Math.Abs(o.transform.position.x) < 2000f)) {
			UILabel label = go.GetComponent<UILabel>();
			if(label != null) Console.WriteLine("label " + go.name + ": " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			if(sprite != null) Console.WriteLine("sprite " + go.name + ": " + sprite.spriteName);
			else if(go.GetComponent<UIButton>() != null) Console.WriteLine("button " + go.name);
		}
	}

	public static object Call(string arg_p)
	{
		string[] w = arg_p.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int dot = w[0].LastIndexOf('.');
		// The part after the last dot is the method, so "A.B.Open" names type "A.B" and method
		// "Open". The type must be in StandaloneManager's assembly, or GetType throws.
		Type type = typeof(StandaloneManager).Assembly.GetType(w[0].Substring(0, dot), true);
		// Whole numbers become int arguments, and anything else stays a string.
		object[] args = w.Skip(1).Select(a => int.TryParse(a, out int n) ? (object)n : a).ToArray();
		// This picks the first method of that name that can take this many arguments, with its
		// extra parameters all optional; overloads are tried in GetMethods order.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
			.First(m => m.Name == w[0].Substring(dot + 1) && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
		// Type.Missing in each remaining slot makes Invoke use that parameter's default value.
		args = args.Concat(Enumerable.Repeat(Type.Missing, method.GetParameters().Length - args.Length)).ToArray();
		// Instance methods run on the first object that FindActive yields for the type.
		object target = method.IsStatic ? null : Engine.FindActive(type).FirstOrDefault();
		object result = method.Invoke(target, args);
		if(method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
		return result;
	}
}
