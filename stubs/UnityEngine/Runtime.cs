// Stand-in for the Unity engine's runtime services: Time, Input, Debug, PlayerPrefs, Application, WWW,
// WaitForSeconds and the script attributes. The web page and the console are the host: what goes to them is
// printed through Host.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		static float sTimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>The host's unscaled clock.</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }

		internal static void advance(float dt)
		{
			realtimeSinceStartup += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * sTimeScale;
			time += deltaTime;
		}
	}

	public static class Input
	{
		internal static Vector3 sMousePosition;
		internal static bool sMouseUp;
		internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
		internal static readonly Dictionary<string, bool> sButtons = new Dictionary<string, bool>();

		public static Vector3 mousePosition { get { return sMousePosition; } }
		/// <summary>
		/// Any button other than 0 always reads as not released here, while Unity also reports
		/// buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && sMouseUp; }
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		/// <summary>
		/// An unknown button name reads as not held here, where Unity throws an ArgumentException
		/// for a button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { bool held; return sButtons.TryGetValue(name, out held) && held; }
		/// <summary>
		/// An axis name never set gives 0 here, where Unity throws an ArgumentException; a set
		/// value is returned as stored, without the smoothing Unity applies to key axes.
		/// </summary>
		public static float GetAxis(string name) { float v; return sAxes.TryGetValue(name, out v) ? v : 0f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Print("warning: " + message); }
		public static void LogError(object message) { Host.Print("error: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> sInts = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return sInts.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { sInts[key] = value; }
	}

	public static class Application
	{
		/// <summary>Calls a function of the page that hosts the game.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			string list = string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture)));
			Host.Print("page: " + functionName + "(" + list + ")");
		}

		public static void ExternalEval(string script) { Host.Print("page: " + script); }

		/// <summary>Loads the scene at the end of the frame, or at once when no frame is running.</summary>
		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		public static void LoadLevelAsync(int index) { Host.RequestLevel(index); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A real HTTP GET, through the proxy the system names; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		readonly string mUrl;
		readonly Task mTask;
		long mLength = -1, mRead;
		byte[] mBytes;
		string mError;

		public WWW(string url)
		{
			mUrl = url;
			mTask = Task.Run(load);
		}

		async Task load()
		{
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage response = await client.GetAsync(mUrl, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode)
					{
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					mLength = response.Content.Headers.ContentLength ?? -1;
					MemoryStream data = new MemoryStream();
					Stream body = await response.Content.ReadAsStreamAsync();
					byte[] buffer = new byte[8192];
					int n;
					while ((n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
					{
						data.Write(buffer, 0, n);
						mRead += n;
					}
					mBytes = data.ToArray();
				}
			}
			catch (Exception e)
			{
				mError = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { return mTask.IsCompleted; } }
		public float progress { get { return isDone ? 1f : (mLength > 0 ? (float)mRead / mLength : 0f); } }
		public string error { get { return isDone ? mError : null; } }
		public byte[] bytes { get { return mBytes; } }

		public MovieTexture movie
		{
			get
			{
				// The movie is built from the URL's file name alone and never from the downloaded
				// bytes, unlike Unity, which decodes the movie from the data it fetched.
				string file = Path.GetFileNameWithoutExtension(new Uri(mUrl).AbsolutePath);
				return new MovieTexture { name = file, audioClip = new AudioClip { name = file } };
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}
}
