using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and its own PlayerPrefs file; scenes are built as the host builds them.
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Engine.Reset();
		Engine.SceneBuilder = Program.BuildScene;
		// game statics a new process starts anew: the popup and notice queues, the overlays' hide-once flag
		Static(typeof(UISystemPopup), "popupDatas", new System.Collections.Generic.List<PopupData>());
		Static(typeof(UISystemNotify), "notifies", new System.Collections.Generic.List<string>());
		Static(typeof(SystemPopupCreateManager), "_isSetted", false);
	}

	static void Static(Type type_p, string name_p, object value_p)
	{
		type_p.GetField(name_p, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value_p);
	}

	public void Dispose()
	{
		if(server != null) server.Stop();
		Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		Engine.Reset();
		File.Delete(prefsFile);
	}

	HttpListener server;
	protected string served = "";
	protected int status = 200;
	protected readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

	// a local web server standing for the named hosts: answers `served` with `status` (a path "/missing..." with 404)
	// and records "PATH BODY" of each request; it stops with the test
	protected void Serve(params string[] hosts_p)
	{
		TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
		tcp.Start();
		string at = "127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port;
		tcp.Stop();
		HttpListener s = server = new HttpListener();
		s.Prefixes.Add("http://" + at + "/");
		s.Start();
		Task.Run(() => { while(s.IsListening) try {
			HttpListenerContext c = s.GetContext();
			requests.Enqueue(c.Request.Url.AbsolutePath + " " + WebUtility.UrlDecode(new StreamReader(c.Request.InputStream).ReadToEnd()));
			c.Response.StatusCode = c.Request.Url.AbsolutePath.StartsWith("/missing") ? 404 : status;
			c.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(served));
			c.Response.Close();
		} catch(Exception) { } });
		Environment.SetEnvironmentVariable("WWW_HOSTS", string.Join(",", hosts_p.Select(h => h + "=" + at)));
	}

	// a panel on the screen: active, and not moved far off it (SubPanelBasic.HidePanel)
	protected static bool Shown(Component c_p) { return c_p != null && c_p.gameObject.activeInHierarchy && Math.Abs(c_p.transform.position.x) < 2000f; }

	protected static void LoadScene(string name_p)
	{
		Application.LoadLevel(name_p);
		Engine.Step();
	}

	protected static void Click(string name_p) { Program.Send(name_p, "OnClick", null); }

	// what the program prints while a_p runs
	protected static string Logged(Action a_p)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { a_p(); } finally { Console.SetOut(old); }
		return sw.ToString();
	}

	protected static T Active<T>() { return Engine.FindActive(typeof(T)).OfType<T>().FirstOrDefault(); }

	// what a player does from the start: the title, the start button, the stage select map
	protected static void StartToStageSelect()
	{
		LoadScene("loading");
		Engine.Run(1.5f);
		Click("btnKakaoLogin");
		Engine.Run(3f);
	}

	// from the stage select, the ready panel of that stage and its start button, up to the runner's first touch
	protected static void PlayStage(int stageNum_p)
	{
		Program.Call("StandaloneManager.OpenStageSlot " + stageNum_p); // as the host's `call` does
		Engine.Step();
		Click("btnReadyStart");
		Engine.Run(6f);
	}
}
