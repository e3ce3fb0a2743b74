// Stand-in for the Unity engine: the device (Debug log, Input fed by the host, Screen, SystemInfo, Android Java calls printed).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Every Debug and device line goes through EngineHost.Output.</summary>
	internal static class Device
	{
		private static readonly object gate = new object();

		internal static void Write(string line)
		{
			lock (gate) EngineHost.Output.WriteLine(line);
		}

		internal static void Print(string what) { Write("[device] " + what); }
	}

	public static class Debug
	{
		/// <summary>The game runs as a store build on a device, not a development build.</summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Device.Write("[Log] " + Text(message)); }
		/// <summary>
		/// The context is ignored here, while Unity uses it to point at the object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Device.Write("[Warning] " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Device.Write("[Error] " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Device.Write("[Exception] " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>
		/// GetKey reads the same one-frame set as GetKeyDown, while in Unity it stays true every
		/// frame a key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>The default input axes: "Cancel" is Escape, "Submit" is Return.</summary>
		public static bool GetButtonDown(string buttonName)
		{
			switch (buttonName)
			{
				case "Cancel": return GetKeyDown(KeyCode.Escape);
				case "Submit": return GetKeyDown(KeyCode.Return);
				default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			}
		}

		/// <summary>A key the host presses is down (and held) for the next frame only, then up the frame after.</summary>
		internal static void Press(KeyCode key) { queued.Add(key); }

		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(queued);
			queued.Clear();
		}

		internal static void Clear()
		{
			queued.Clear();
			down.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Menu = 319
	}

	public static class Screen
	{
		/// <summary>The device screen (landscape 1920x1080 unless the host changes it).</summary>
		public static int width { get; set; } = 1920;
		/// <summary>
		/// Unity's Screen.width and height are read-only, while here they have setters.
		/// </summary>
		public static int height { get; set; } = 1080;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 6.0.1 / API-23"; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string deviceName { get { return "<unknown>"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }

		/// <summary>Stable per PlayerPrefs file (one "device" each).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Here the id is the MD5 of the PlayerPrefs file path as lowercase hex, while
				// Unity takes it from the device.
				var hash = MD5.HashData(Encoding.UTF8.GetBytes(PlayerPrefs.FilePath));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	/// <summary>A Java class on the device: calls are printed; strings read back as "Class.FIELD", objects as new stand-ins.</summary>
	public class AndroidJavaObject
	{
		protected readonly string javaName;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			if (!(this is AndroidJavaClass)) Device.Print("new " + className + "(" + Args(args) + ")");
		}

		public void Call(string methodName, params object[] args) { Device.Print(javaName + "." + methodName + "(" + Args(args) + ")"); }

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(javaName + "." + methodName + "()");
		}

		public T Get<T>(string fieldName) { return Result<T>(javaName + "." + fieldName); }

		public T GetStatic<T>(string fieldName) { return Result<T>(javaName + "." + fieldName); }

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		private static T Result<T>(string description)
		{
			if (typeof(T) == typeof(string)) return (T)(object)description;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaClass(description);
			// Any other type reads back as its default, such as 0, false or null, while Unity
			// returns the Java value.
			return default(T);
		}

		private static string Args(object[] args)
		{
			var parts = new List<string>();
			foreach (var a in args) parts.Add(a is AndroidJavaObject ? ((AndroidJavaObject)a).javaName : a == null ? "null" : a.ToString());
			return string.Join(", ", parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
