// Stand-in for the Unity engine's services: time, input, screen, saved preferences, resources, sound, application,
// log, web requests, camera and collider, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, Return, Escape, A, Z
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		/// <summary>For the host: the key goes down (or up) during the next frame only.</summary>
		public static void SetKey(KeyCode key, bool isDown) { (isDown ? down : up).Add(key); }
		/// <summary>For the host: the touches on screen until it sets others.</summary>
		public static void SetTouches(params Touch[] touchesOnScreen) { current = touchesOnScreen; }

		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { EndFrame(); current = new Touch[0]; }
	}

	public static class Screen
	{
		static float Setting(string name, float fallback)
		{
			float v;
			return float.TryParse(Environment.GetEnvironmentVariable(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : fallback;
		}

		/// <summary>Settings SCREEN_WIDTH, SCREEN_HEIGHT and SCREEN_DPI; a 768 x 1024 tablet at 132 dpi by default.</summary>
		public static int width = (int)Setting("SCREEN_WIDTH", 768);
		public static int height = (int)Setting("SCREEN_HEIGHT", 1024);
		public static float dpi = Setting("SCREEN_DPI", 132);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path;

		/// <summary>The file that keeps the preferences: the setting PLAYERPREFS_PATH, else PlayerPrefs.json here.</summary>
		public static string FilePath
		{
			get { return path ?? (Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"); }
			set { path = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					{
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
					}
				}
				return values;
			}
		}

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : 0; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : string.Empty; }
		/// <summary>
		/// Every set, and each delete below, rewrites the file at once. Unity keeps changes in
		/// memory until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>A blank placeholder sound of fixed length, named after its path.</summary>
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		/// <summary>
		/// Without a type, this stub only looks for a text file, whereas Unity returns whatever
		/// asset is at that path.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		// TextAsset from Resources/<path>.txt; an AudioClip for any path.
		public static Object Load(string path, Type type)
		{
			if (type == typeof(AudioClip))
			{
				AudioClip clip;
				if (!clips.TryGetValue(path, out clip))
				{
					clip = new AudioClip { name = path, length = 1f };
					clips[path] = clip;
				}
				return clip;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public class AudioSource : Behaviour
	{
		float startTime;
		bool on;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get { return on && clip != null && (loop || Time.time < startTime + clip.length); } }

		// A played clip is printed; nothing is heard while the listener's volume is 0.
		public void Play()
		{
			if (clip == null) return;
			on = true;
			startTime = Time.time;
			if (AudioListener.volume > 0f) Engine.Print("sound: " + clip.name);
		}

		public void Stop() { on = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static void LoadLevelAdditive(string name) { Engine.LoadScene(name); }

		/// <summary>
		/// Unlike Unity, which loads in the background and reports progress, this stub loads the
		/// scene before returning, so isDone is already true.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.LoadScene(name);
			return new AsyncOperation { isDone = true };
		}

		/// <summary>
		/// This stub only prints the URL and never opens a browser, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("url: " + url); }

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.Print("application: quit");
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild = false;

		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }

		public static void LogException(Exception exception) { LogError(exception.ToString()); }
	}

	public static class Handheld
	{
		/// <summary>
		/// Unity stops the platform's loading spinner here; in this stub the body is empty.
		/// </summary>
		public static void StopActivityIndicator() { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>A real HTTP POST of the form; a coroutine that yields it waits until the request ends.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> request;
		string body;
		string failure;

		public WWW(string url, WWWForm form)
		{
			request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
		}

		public bool isDone { get { return request.IsCompleted; } }

		public string error { get { Finish(); return failure; } }
		public string text { get { Finish(); return body ?? string.Empty; } }

		void Finish()
		{
			if (body != null || failure != null || !request.IsCompleted) return;
			try
			{
				HttpResponseMessage response = request.Result;
				body = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (AggregateException e) { failure = e.InnerException.Message; }
		}
	}

	public class Camera : Behaviour
	{
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 1f;

		/// <summary>
		/// Unity picks the enabled camera tagged MainCamera. This stub takes the first enabled
		/// Camera on an active object in Engine.SceneObjects and ignores tags.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Orthographic: orthographicSize world units from the centre to the top of the screen.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float pixels = Screen.height / (2f * orthographicSize);
			return new Vector3((p.x - c.x) * pixels + Screen.width / 2f, (p.y - c.y) * pixels + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
