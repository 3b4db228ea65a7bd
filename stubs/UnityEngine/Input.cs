// Stand-in for the Unity engine (UnityEngine), part 4 of 5: input fed by the host for one frame, and
// the immediate-mode GUI. Input positions have their origin at the bottom left, GUI rects at the top
// left. The GUI draws nothing: it keeps what each frame drew, for the host's print of the screen,
// and lets a click land on a button or toggle through GUI.matrix, the open groups and scroll views.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Escape, Menu, Space, Z, X }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input {
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static bool mouseDown, mouseUp;
		internal static Vector3 mouse;

		public static bool GetKeyDown(KeyCode key){
			return keys.Contains(key);
		}

		// A key is held for the one frame it is pressed in.
		public static bool GetKey(KeyCode key){
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button){
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button){
			return button == 0 && mouseUp;
		}

		public static Vector3 mousePosition {
			get { return mouse; }
		}

		public static int touchCount {
			get { return touchList.Count; }
		}

		public static Touch GetTouch(int index){
			return touchList[index];
		}

		public static Touch[] touches {
			get { return touchList.ToArray(); }
		}

		internal static void clear(){
			keys.Clear();
			touchList.Clear();
			mouseDown = mouseUp = false;
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();

		// A click waiting for the control under it, in screen pixels; the first control hit takes it.
		internal static Vector2? click;
		internal static List<string> drawn = new List<string>();
		internal static List<string> shown = new List<string>();
		private static readonly List<Area> areas = new List<Area>();

		// An open group or scroll view: where its content starts, in GUI units, and the screen
		// rectangle it clips to.
		private struct Area {
			public Vector2 origin;
			public Rect clip;
		}

		public static bool Button(Rect position, string text, GUIStyle style){
			Rect visible = place(position);
			bool pressed = hit(visible);
			record(visible, "Button " + style.name + " \"" + text + "\"");
			return pressed;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style){
			Rect visible = place(position);
			bool result = hit(visible) ? !value : value;
			record(visible, "Toggle " + style.name + (result ? " on" : " off") + " \"" + text + "\"");
			return result;
		}

		public static void Box(Rect position, string text, GUIStyle style){
			record(place(position), "Box " + style.name + " \"" + text + "\"");
		}

		public static void Label(Rect position, string text, GUIStyle style){
			record(place(position), "Label " + style.name + " \"" + text + "\"");
		}

		public static void DrawTexture(Rect position, Texture image){
			record(place(position), "Texture " + image.name);
		}

		public static void BeginGroup(Rect position){
			open(position, new Vector2(position.x, position.y));
		}

		public static void EndGroup(){
			areas.RemoveAt(areas.Count - 1);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect){
			scrollPosition.x = System.Math.Max(0, System.Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = System.Math.Max(0, System.Math.Min(scrollPosition.y, viewRect.height - position.height));
			open(position, new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView(){
			EndGroup();
		}

		private static void open(Rect position, Vector2 contentOrigin){
			Area area = new Area();
			area.clip = place(position);
			area.origin = new Vector2(top.origin.x + contentOrigin.x, top.origin.y + contentOrigin.y);
			areas.Add(area);
		}

		private static Area top {
			get { return areas[areas.Count - 1]; }
		}

		// The part of a rect that shows on the screen.
		private static Rect place(Rect position){
			Vector3 t = matrix.translation, s = matrix.scale;
			Rect onScreen = new Rect(t.x + s.x * (top.origin.x + position.x), t.y + s.y * (top.origin.y + position.y), s.x * position.width, s.y * position.height);
			return onScreen.intersect(top.clip);
		}

		private static bool hit(Rect visible){
			if(click.HasValue && visible.contains(click.Value)){
				click = null;
				return true;
			}
			return false;
		}

		private static void record(Rect visible, string item){
			if(visible.width > 0 && visible.height > 0){
				drawn.Add(item + " at " + visible);
			}
		}

		// Each script's OnGUI starts with a plain matrix and no open group.
		internal static void begin(){
			matrix = Matrix4x4.identity;
			areas.Clear();
			Area screen = new Area();
			screen.clip = new Rect(0, 0, Screen.width, Screen.height);
			areas.Add(screen);
		}

		internal static void endFrame(){
			shown = drawn;
			drawn = new List<string>();
			click = null;
		}
	}
}
