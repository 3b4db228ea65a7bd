// Stand-in for the Unity engine (UnityEngine), part 3 of 5: the components and assets the scripts
// use. Nothing is drawn or heard: renderers keep their sorting, material and alpha, audio sources
// whether they play, and colliders the box that taps are tested against.
namespace UnityEngine {

	// An orthographic camera: screen pixels (origin bottom left) map linearly to world units.
	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach(GameObject o in Engine.objects){
					if(o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null){
						return o.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		private float unitsPerPixel {
			get { return orthographicSize * 2 / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p){
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (p.x - Screen.width / 2f) * unitsPerPixel, eye.y + (p.y - Screen.height / 2f) * unitsPerPixel, eye.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p){
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}

		// A world rectangle as a screen rectangle with its origin at the top left, as the GUI has it.
		internal Rect worldToScreen(float left, float bottom, float width, float height){
			Vector3 eye = transform.position;
			float x = (left - eye.x) / unitsPerPixel + Screen.width / 2f;
			float top = Screen.height / 2f - (bottom + height - eye.y) / unitsPerPixel;
			return new Rect(x, top, width / unitsPerPixel, height / unitsPerPixel);
		}
	}

	public class Renderer : Component {
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material;
		internal float alpha = 1;
	}

	public class SpriteRenderer : Renderer {
	}

	public class Material : Object {
	}

	public class Texture : Object {
	}

	public class AudioClip : Object {
	}

	// There is no sound device: a one-shot leaves no trace, and Play and Stop only say whether the
	// source's own clip (the music) is playing.
	public class AudioSource : Component {
		public float pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play(){
			isPlaying = true;
		}

		public void Stop(){
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip){
		}
	}

	public class Animator : Component {
		public float speed = 1;
		internal string state = string.Empty;

		public void Play(string stateName){
			state = stateName;
		}

		public void CrossFade(string stateName, float transitionDuration){
			state = stateName;
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
	}

	// A box around its object's position, sized by the host and scaled by the object's world scale.
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);

		internal Rect box {
			get {
				Vector3 scale = transform.lossyScale;
				float width = System.Math.Abs(size.x * scale.x), height = System.Math.Abs(size.y * scale.y);
				Vector3 centre = transform.position;
				return new Rect(centre.x - width / 2, centre.y - height / 2, width, height);
			}
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit){
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		// The box under the origin that lies nearest the camera; the direction is not followed.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction){
			RaycastHit2D hit = new RaycastHit2D();
			foreach(GameObject o in Engine.objects){
				Collider2D c = o.GetComponent<Collider2D>();
				if(c != null && o.activeInHierarchy && c.box.width > 0 && c.box.height > 0 && c.box.contains(origin)
					&& (hit.collider == null || o.transform.position.z < hit.collider.transform.position.z)){
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	public class GUIStyle {
		public string name = string.Empty;
	}

	public class GUISkin : ScriptableObject {
	}
}
