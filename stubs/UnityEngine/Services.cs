// Stand-in for the Unity engine's services: Application, Time, Screen, Debug, Resources and the assets it
// loads (Texture2D with the image's real size, TextAsset, AudioClip, Material), Random, and the attribute types.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

//****************************************************************************
// Application
//****************************************************************************
	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback m_LogCallback;
		internal static string m_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPlayer");

		/// <summary>The desktop player the game is built for (the code has no case for a Linux player).</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXPlayer; } }

		public static bool isEditor { get { return false; } }

		public static string persistentDataPath { get { return m_PersistentDataPath; } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.RequestLevel(levelName);
			return new AsyncOperation();
		}

		/// <summary>
		/// Only logs the address, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit() { Engine.Quit(); }

		public static void RegisterLogCallback(LogCallback handler) { m_LogCallback = handler; }
	}

//****************************************************************************
// Debug: to the console, then to the registered log callback
//****************************************************************************
	public sealed class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log, null); }

		public static void LogWarning(object message) { Write(message, LogType.Warning, null); }

		public static void LogError(object message) { Write(message, LogType.Error, null); }

		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
		}

		private static void Write(object _Message, LogType _Type, string _StackTrace)
		{
			string aText = _Message == null ? "Null" : _Message.ToString();
			string aLine = _Type == LogType.Log ? aText : _Type + ": " + aText;
			Console.WriteLine(aLine);
			Application.LogCallback aCallback = Application.m_LogCallback;
			if (aCallback != null)
			{
				aCallback(aText, _StackTrace ?? new StackTrace(2, true).ToString(), _Type);
			}
		}
	}

//****************************************************************************
// Time: a fixed step of 0.02 s per frame
//****************************************************************************
	public sealed class Time
	{
		private static readonly Stopwatch m_Clock = Stopwatch.StartNew();
		private const float STEP = 0.02f;

		public static float time { get; private set; }
		public static float deltaTime { get { return STEP; } }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime { get { return STEP; } }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)m_Clock.Elapsed.TotalSeconds; } }

		internal static void Reset()
		{
			frameCount = 0;
			time = fixedTime = 0;
		}

		internal static void Advance()
		{
			frameCount++;
			time = frameCount * STEP;
			fixedTime = time;
		}
	}

	public sealed class Screen
	{
		internal static int m_Width = 1024;
		internal static int m_Height = 768;

		public static int width { get { return m_Width; } }
		public static int height { get { return m_Height; } }
		public static float dpi { get { return 96f; } }
	}

	public sealed class Random
	{
		private static System.Random m_Random = new System.Random();

		public static float Range(float min, float max) { return min + (float)m_Random.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max <= min ? min : m_Random.Next(min, max); }
	}

//****************************************************************************
// Resources: src/Resources, copied beside the build
//****************************************************************************
	public sealed class Resources
	{
		internal static Dictionary<string, Action<GameObject>> m_Prefabs = new Dictionary<string, Action<GameObject>>();
		internal static Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();
		private static Dictionary<string, string> m_Files;

		public static Object Load(string path)
		{
			string aKey = path.Replace('\\', '/').ToLowerInvariant();
			Object aAsset;
			if (m_Cache.TryGetValue(aKey, out aAsset) && aAsset != null)
			{
				return aAsset;
			}
			Action<GameObject> aBuild;
			string aFile;
			if (m_Prefabs.TryGetValue(aKey, out aBuild))
			{
				aAsset = Engine.BuildPrefab(path, aBuild);
			}
			else if (Files().TryGetValue(aKey, out aFile))
			{
				aAsset = LoadFile(aFile);
			}
			if (aAsset != null)
			{
				aAsset.name = path.Substring(path.LastIndexOf('/') + 1);
				m_Cache[aKey] = aAsset;
			}
			return aAsset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// <summary>
		/// Unloads nothing; Unity frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		private static Dictionary<string, string> Files()
		{
			if (m_Files == null)
			{
				m_Files = new Dictionary<string, string>();
				string aRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(aRoot))
				{
					foreach (string aFile in Directory.GetFiles(aRoot, "*", SearchOption.AllDirectories))
					{
						string aRel = Path.GetRelativePath(aRoot, aFile).Replace('\\', '/');
						string aKey = aRel.Substring(0, aRel.Length - Path.GetExtension(aRel).Length).ToLowerInvariant();
						if (!m_Files.ContainsKey(aKey))
						{
							m_Files[aKey] = aFile;
						}
					}
				}
			}
			return m_Files;
		}

		private static Object LoadFile(string _File)
		{
			switch (Path.GetExtension(_File).ToLowerInvariant())
			{
				case ".png":
					return new Texture2D(File.ReadAllBytes(_File));
				// Sound files give an empty clip and a .mat file gives a fresh white material;
				// their contents are never read, unlike Unity, which loads the data.
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip();
				case ".mat":
					return new Material();
				default:
					return new TextAsset(File.ReadAllBytes(_File));
			}
		}
	}

//****************************************************************************
// Assets
//****************************************************************************
	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		/// <summary>A PNG image: its size is read from the IHDR header.</summary>
		internal Texture2D(byte[] _Png)
		{
			LoadImage(_Png);
		}

		public bool LoadImage(byte[] data)
		{
			// Only the width and height are taken and nothing is decoded, and only PNG is
			// recognised; Unity's LoadImage also takes JPG and fills the texture's pixels.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				return false;
			}
			m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		internal TextAsset(byte[] _Bytes) { m_Bytes = _Bytes; }

		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return m_Bytes; } }
	}

	public sealed class AudioClip : Object
	{
	}

	/// <summary>Plays nothing on this machine: it keeps the clip, the volume and whether it plays.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying turns true when there is a clip and then stays true, since nothing here ends
		/// playback; in Unity it turns false when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }

		/// <summary>
		/// Unity's PlayOneShot leaves the source's clip and volume as they are and scales the shot
		/// by volumeScale; here both are replaced and nothing plays.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			this.clip = clip;
			volume = volumeScale;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
