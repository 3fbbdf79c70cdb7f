// Stand-in for the game engine's host side: time, input, screen, device, application, resources, log and saved preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;

		public static float deltaTime
		{
			get { return Engine.FrameTime * timeScale; }
		}
	}

	public enum KeyCode
	{
		None,
		Return,
		Escape,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		X
	}

	/// <summary>Keys by name (a KeyCode's name, or a name such as "joystick button 0"); the host holds and releases them.</summary>
	public static class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>();
		private static readonly HashSet<string> down = new HashSet<string>();
		private static readonly HashSet<string> up = new HashSet<string>();

		public static Vector3 acceleration;

		public static void Hold(string key)
		{
			if (held.Add(key))
			{
				down.Add(key);
			}
		}

		public static void Release(string key)
		{
			if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		/// <summary>
		/// Matches the name exactly and gives false for a name it does not know, where Unity throws
		/// an ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
	}

	public enum ScreenOrientation
	{
		Unknown,
		LandscapeLeft,
		LandscapeRight
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields the host sets, where Unity's Screen.width and height are
		/// read-only and report the actual window.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static ScreenOrientation orientation;
		public static float sleepTimeout = 1;
	}

	public enum NetworkReachability
	{
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static NetworkReachability internetReachability
		{
			// Always a local network, where Unity reports the device's connection, NotReachable
			// included.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.PendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(Engine.LevelIndex(name));
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.SendAll("OnApplicationQuit");
			Engine.Quitting = true;
		}
	}

	public static class Resources
	{
		/// <summary>The assets the host put there, by path.</summary>
		public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			Assets.TryGetValue(path, out asset);
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	/// <summary>Kept in a file of key, tab, value lines, so values survive a restart.</summary>
	public static class PlayerPrefs
	{
		private static string fileName = "player.prefs";
		private static Dictionary<string, string> values;

		/// <summary>Setting it reads the preferences again from the new file.</summary>
		public static string FileName
		{
			get { return fileName; }
			set
			{
				fileName = value;
				values = null;
			}
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(fileName))
					{
						foreach (string line in File.ReadAllLines(fileName))
						{
							string[] parts = line.Split('\t', 2);
							values[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
						}
					}
				}
				return values;
			}
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			// Writes the whole file on every change, where Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Save();
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		private static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(fileName, lines);
		}

		private static string Get(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : null;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static float GetFloat(string key)
		{
			float value;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			return Get(key) ?? string.Empty;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Generic Android phone";

		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(deviceModel + deviceName))).ToLowerInvariant(); }
		}
	}

	public enum iPhoneGeneration
	{
		Unknown
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation
		{
			get { return iPhoneGeneration.Unknown; }
		}
	}

	/// <summary>The Java bridge of the device: every object answers fields from one table the host sets.</summary>
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Field values of the device, such as the configuration's navigationHidden (1 slide open, 2 closed).</summary>
		public static readonly Dictionary<string, object> Fields = new Dictionary<string, object> { { "navigationHidden", 2 } };

		public T Call<T>(string methodName)
		{
			// Ignores the method name and makes no Java call, unlike Unity, which calls the named
			// Java method.
			return (T)(object)new AndroidJavaObject();
		}

		public T Get<T>(string fieldName)
		{
			// Reads the one shared table whatever the object, where Unity reads the field of this
			// Java object.
			return (T)Fields[fieldName];
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject();
		}
	}
}
