using System;
using System.IO;
using UnityEngine;

//****************************************************************************
// The start: does the engine's part. It sets the screen, registers the scenes
// and prefabs, loads the first scene and runs frames on the commands it reads.
//****************************************************************************
public static class Program
{
	const int DRAG_STEPS = 10;

	public static int Main(string[] _Args)
	{
		// The code's fixed addresses go through the http proxy: unless one is set, it is this
		// machine's stand-in servers, so that no request leaves it, and their authority is trusted.
		foreach (string aProxy in new[] { "http_proxy", "https_proxy" })
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(aProxy)))
			{
				Environment.SetEnvironmentVariable(aProxy, "http://127.0.0.1:" + StandInServer.DEFAULT_PORT);
				Environment.SetEnvironmentVariable("SSL_CERT_FILE", StandInServer.AuthorityFile(StandInServer.DEFAULT_PORT));
			}
		}
		string aScene = "Init";
		string aServer = null;
		string aData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
		for (int i = 0; i + 1 < _Args.Length; i += 2)
		{
			switch (_Args[i])
			{
				case "--scene": aScene = _Args[i + 1]; break;
				case "--data": aData = _Args[i + 1]; break;
				case "--server": aServer = _Args[i + 1]; break;
				case "--size":
					string[] aSize = _Args[i + 1].Split('x');
					Engine.SetScreenSize(int.Parse(aSize[0]), int.Parse(aSize[1]));
					break;
				default:
					Console.Error.WriteLine("unknown option " + _Args[i]);
					return 2;
			}
		}
		Engine.SetPersistentDataPath(aData);
		Scenes.Register();
		if (aServer == null)
		{
			Engine.LoadScene(aScene);
		}
		else
		{
			// The game server is reached directly, not through the proxy.
			Environment.SetEnvironmentVariable("no_proxy", new Uri(aServer).Host);
			// The page names the server while the game's first scene boots; that scene then
			// completes the setup, and the named scene opens.
			Engine.LoadScene("Init");
			ConnectServer(aServer);
			if (aScene != "Init")
			{
				Engine.LoadScene(aScene);
				GameServerController.GetInstance().CompleteInitialization();
			}
		}

		string aLine;
		while (!Engine.HasQuit && (aLine = Console.ReadLine()) != null)
		{
			if (!Command(aLine.Trim()))
			{
				break;
			}
		}
		Application.Quit();
		return 0;
	}

//****************************************************************************
	/// <summary>What the web page hosting the game does: it names the game server, the game and the user's token.</summary>
	public static void ConnectServer(string _Url)
	{
		GameServerController aController = GameServerController.GetInstance();
		aController.SetServerURL(_Url);
		aController.SetGameName(VALROVIA.App.Mgr.DirectoryService._AppConfigService.GetAppConfig().m_AppName);
		aController.SetCSRF("start");
	}

//****************************************************************************
	/// <summary>Runs one command; false on quit.</summary>
	public static bool Command(string _Line)
	{
		string[] aWords = _Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (aWords.Length == 0)
		{
			return true;
		}
		switch (aWords[0])
		{
			case "frames":
				Engine.Frames(int.Parse(aWords[1]));
				break;
			case "click":
				Engine.SetMouse(float.Parse(aWords[1]), float.Parse(aWords[2]));
				Engine.SetButton(true);
				Engine.Frames(1);
				Engine.SetButton(false);
				Engine.Frames(1);
				break;
			case "hold":
				Engine.SetMouse(float.Parse(aWords[1]), float.Parse(aWords[2]));
				Engine.SetButton(true);
				Engine.Frames((int)Math.Ceiling(float.Parse(aWords[3]) / Time.fixedDeltaTime));
				Engine.SetButton(false);
				Engine.Frames(1);
				break;
			case "drag":
				float aX1 = float.Parse(aWords[1]), aY1 = float.Parse(aWords[2]);
				float aX2 = float.Parse(aWords[3]), aY2 = float.Parse(aWords[4]);
				Engine.SetMouse(aX1, aY1);
				Engine.SetButton(true);
				for (int i = 0; i <= DRAG_STEPS; i++)
				{
					Engine.SetMouse(aX1 + (aX2 - aX1) * i / DRAG_STEPS, aY1 + (aY2 - aY1) * i / DRAG_STEPS);
					Engine.Frames(1);
				}
				Engine.SetButton(false);
				Engine.Frames(1);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), aWords[1], true));
				Engine.Frames(1);
				break;
			case "type":
				Engine.Type(_Line.Substring(_Line.IndexOf(' ') + 1));
				Engine.Frames(1);
				break;
			case "screen":
				foreach (string aDraw in Engine.ScreenLines())
				{
					Console.WriteLine(aDraw);
				}
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + _Line);
				break;
		}
		return true;
	}
}
