// Stand-in for the Unity engine (UnityEngine), part 5 of 5: the player loop and the application.
// Engine is what the host drives: it holds the levels the host registers, steps frames of fixed game
// time (pending Starts, Updates, coroutines, tweens, OnGUI, then the frame's input is cleared), takes
// the host's input and prints the screen as text, since there is no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsWebPlayer, OSXWebPlayer, WindowsEditor, WindowsPlayer, OSXEditor }

	public enum SystemLanguage { English, Portuguese, Spanish, Unknown }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static void OpenURL(string url){
			Debug.Log("OpenURL " + url);
		}

		public static void Quit(){
			Engine.quitting = true;
		}

		public static AsyncOperation LoadLevelAsync(string levelName){
			AsyncOperation operation = new AsyncOperation();
			operation.level = levelName;
			Engine.loading.Add(operation);
			return operation;
		}

		public static void CaptureScreenshot(string filename, int superSize){
			Debug.Log("CaptureScreenshot " + filename + ": there is no renderer here, so no picture is taken");
		}
	}

	// The level loads at the end of the first frame in which its activation is allowed.
	public class AsyncOperation {
		public bool allowSceneActivation = true;
		internal string level;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public static class WWW {
		public static string EscapeURL(string s){
			return System.Net.WebUtility.UrlEncode(s);
		}
	}

	public static class Engine {
		public const float frameTime = 0.02f;
		public static TextWriter output = Console.Out;
		public static bool quitting { get; internal set; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		internal static double now;
		private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		// A fresh engine: no objects, levels or input, the clock at zero, Random seeded if asked.
		public static void reset(int? seed){
			objects.Clear();
			levels.Clear();
			loading.Clear();
			Input.clear();
			GUI.click = null;
			GUI.shown.Clear();
			now = 0;
			quitting = false;
			Random.generator = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
		}

		public static void registerLevel(string name, Action build){
			levels[name] = build;
		}

		// Loading a level destroys the objects of the current one and builds the new one.
		public static void loadLevel(string name){
			foreach(GameObject o in objects.ToArray()){
				Object.Destroy(o);
			}
			levels[name]();
		}

		// Takes an object and its children out of the level: a prefab that Instantiate copies.
		public static GameObject prefab(GameObject o){
			foreach(Transform t in o.GetComponentsInChildren<Transform>()){
				objects.Remove(t.gameObject);
			}
			return o;
		}

		public static void step(){
			now += frameTime;
			foreach(MonoBehaviour b in running()){
				if(!b.started){
					b.start();
				}
			}
			send("Update");
			foreach(MonoBehaviour b in behaviours()){
				if(b.gameObject.activeInHierarchy){
					b.resumeRoutines();
				}
			}
			send("LateUpdate");
			foreach(MonoBehaviour b in running()){
				if(b.started){
					GUI.begin();
					b.send("OnGUI");
				}
			}
			GUI.endFrame();
			Input.clear();
			AsyncOperation ready = loading.Find(op => op.allowSceneActivation);
			if(ready != null){
				loading.Clear();
				loadLevel(ready.level);
			}
		}

		public static void wait(float seconds){
			for(int frames = (int)Math.Round(seconds / frameTime); frames > 0 && !quitting; frames--){
				step();
			}
		}

		// A tap on a phone, a left click elsewhere: pressed in one frame, released in the next. The
		// point is in screen pixels from the top left, as the print shows it.
		public static void click(float x, float y){
			Vector2 point = new Vector2(x, Screen.height - y);
			bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			Input.mouse = point;
			GUI.click = new Vector2(x, y);
			if(phone){
				touch(TouchPhase.Began, point, Vector2.zero);
			} else {
				Input.mouseDown = true;
			}
			step();
			if(phone){
				touch(TouchPhase.Ended, point, Vector2.zero);
			} else {
				Input.mouseUp = true;
			}
			step();
		}

		// A touch that goes down at x, y and moves dy pixels down the screen (up when negative).
		public static void drag(float x, float y, float dy){
			Vector2 start = new Vector2(x, Screen.height - y), end = new Vector2(x, Screen.height - y - dy);
			touch(TouchPhase.Began, start, Vector2.zero);
			step();
			touch(TouchPhase.Moved, end, new Vector2(0, -dy));
			step();
			touch(TouchPhase.Ended, end, Vector2.zero);
			step();
		}

		private static void touch(TouchPhase phase, Vector2 position, Vector2 delta){
			Touch t = new Touch();
			t.phase = phase;
			t.position = position;
			t.deltaPosition = delta;
			Input.touchList.Add(t);
		}

		public static void key(KeyCode key){
			Input.keys.Add(key);
			step();
		}

		// The app goes to the background for a frame and comes back.
		public static void background(){
			send("OnApplicationPause", true);
			step();
			send("OnApplicationPause", false);
			step();
		}

		public static void quit(){
			send("OnApplicationQuit");
		}

		private static void send(string message, object value = null){
			foreach(MonoBehaviour b in running()){
				if(!b.started){
					b.start();
				}
				b.send(message, value);
			}
		}

		private static List<MonoBehaviour> behaviours(){
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach(GameObject o in objects){
				foreach(Component c in o.components){
					if(c is MonoBehaviour b){
						all.Add(b);
					}
				}
			}
			return all;
		}

		private static List<MonoBehaviour> running(){
			return behaviours().FindAll(b => b && b.enabled && b.gameObject.activeInHierarchy);
		}

		// The screen as text: what the GUI drew in the last frame, the objects a tap can reach (and
		// the characters) with the screen point that lies on them, the texts and the music.
		public static string screen(){
			StringBuilder s = new StringBuilder();
			s.AppendLine("screen " + Screen.width + "x" + Screen.height + " at " + now.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s");
			foreach(string item in GUI.shown){
				s.AppendLine(item);
			}
			Camera camera = Camera.main;
			Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
			foreach(GameObject o in objects){
				Collider2D c = o.GetComponent<Collider2D>();
				if(camera == null || !o.activeInHierarchy || (c == null && o.GetComponent<Animator>() == null)){
					continue;
				}
				Vector3 p = o.transform.position;
				Rect area = c != null ? c.box : new Rect(p.x, p.y, 0, 0);
				Rect visible = camera.worldToScreen(area.x, area.y, area.width, area.height);
				if(c != null){
					visible = visible.intersect(screenRect);
				}
				if(visible.x < 0 || visible.y < 0 || visible.x > Screen.width || visible.y > Screen.height || (c != null && (visible.width <= 0 || visible.height <= 0))){
					continue;
				}
				s.Append("Object " + o.name + " (" + o.tag + ") at " + Math.Round(visible.x + visible.width / 2) + "," + Math.Round(visible.y + visible.height / 2));
				Renderer r = o.GetComponent<Renderer>();
				if(r != null && r.alpha < 1){
					s.Append(" alpha " + r.alpha.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
				}
				if(r != null && r.material != null){
					s.Append(" " + r.material.name);
				}
				Animator animator = o.GetComponent<Animator>();
				if(animator != null && animator.state.Length > 0){
					s.Append(" " + animator.state);
				}
				s.AppendLine();
			}
			foreach(GameObject o in objects){
				TextMesh text = o.GetComponent<TextMesh>();
				Renderer r = o.GetComponent<Renderer>();
				if(text != null && o.activeInHierarchy && text.text.Length > 0 && (r == null || r.alpha > 0)){
					s.AppendLine("Text " + o.name + " \"" + text.text + "\"");
				}
				AudioSource source = o.GetComponent<AudioSource>();
				if(source != null && source.isPlaying){
					s.AppendLine("Music playing on " + o.name);
				}
			}
			return s.ToString();
		}
	}
}
