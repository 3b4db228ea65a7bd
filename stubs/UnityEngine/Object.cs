// Stand-in for the Unity engine (UnityEngine), part 1 of 5: the object model. There is no engine
// here: objects, components and transforms keep their state in plain fields, and Engine (Engine.cs)
// runs the frames that call the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Keeps Unity's object model as plain state: a GameObject adds itself to Engine.objects when
	/// constructed and holds its components in a list, copies and destroys go through that list,
	/// and MonoBehaviour calls messages and coroutines by name through cached reflection.
	/// </summary>
	public class Object {
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o){
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// Only GameObjects are instantiated by the game: the copy takes its children and components.
		public static Object Instantiate(Object original){
			// A component passed here throws an invalid cast, whereas Unity clones the component's
			// GameObject and returns the copy of that component.
			GameObject source = (GameObject)original;
			GameObject copy = source.copy();
			copy.transform.position = source.transform.position;
			copy.name = source.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// The rotation is ignored, unlike Unity, which applies it to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// The object is destroyed at once, unlike Unity, which destroys it after the current
		/// update loop.
		/// </summary>
		public static void Destroy(Object o){
			if(o){
				o.destroy();
			}
		}

		internal virtual void destroy(){
			destroyed = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, which calls them during AddComponent;
		/// Start runs in the next Engine.step.
		/// </summary>
		public T AddComponent<T>() where T : Component, new(){
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SetActive(bool value){
			activeSelf = value;
		}

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>() where T : class {
			foreach(Component c in components){
				if(c is T found){
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}

		public Component[] GetComponentsInChildren(Type type){
			List<Component> found = new List<Component>();
			foreach(Component c in components){
				if(type.IsInstanceOfType(c)){
					found.Add(c);
				}
			}
			foreach(Transform child in transform.children.ToArray()){
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			}
			return found.ToArray();
		}

		public static GameObject Find(string name){
			foreach(GameObject o in Engine.objects){
				if(o.name == name && o.activeInHierarchy){
					return o;
				}
			}
			return null;
		}

		internal GameObject copy(){
			GameObject clone = new GameObject(name);
			clone.tag = tag;
			clone.activeSelf = activeSelf;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localScale = transform.localScale;
			foreach(Component c in components){
				if(c != transform){
					Component part = c.copy();
					part.gameObject = clone;
					clone.components.Add(part);
				}
			}
			foreach(Transform child in transform.children){
				GameObject childClone = child.gameObject.copy();
				childClone.transform.parent = clone.transform;
				childClone.transform.localPosition = child.localPosition;
				childClone.transform.localScale = child.localScale;
			}
			return clone;
		}

		internal override void destroy(){
			base.destroy();
			foreach(Transform child in transform.children.ToArray()){
				child.gameObject.destroy();
			}
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}

		internal virtual Component copy(){
			return (Component)MemberwiseClone();
		}

		internal override void destroy(){
			base.destroy();
			gameObject.components.Remove(this);
		}
	}

	// World position and scale come from the parents; there is no rotation.
	public class Transform : Component {
		private Vector3 local;
		private Vector3 scale = new Vector3(1, 1, 1);
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return local; }
			set { local = value; }
		}

		public Vector3 localScale {
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + Vector3.multiply(parentTransform.lossyScale, local); }
			set { local = parentTransform == null ? value : Vector3.divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? scale : Vector3.multiply(parentTransform.lossyScale, scale); }
		}

		// As in the engine, a new parent keeps the world position and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Vector3 worldScale = lossyScale;
				if(parentTransform != null){
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null){
					value.children.Add(this);
				}
				position = worldPosition;
				scale = value == null ? worldScale : Vector3.divide(worldScale, value.lossyScale);
			}
		}

		/// <summary>
		/// Only a direct child with exactly this name matches, whereas Unity also accepts a path
		/// separated by slashes.
		/// </summary>
		public Transform Find(string name){
			foreach(Transform child in children){
				if(child.name == name){
					return child;
				}
			}
			return null;
		}
	}

	// Start, Update, OnGUI and the other messages are called by name, private or not.
	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
		private List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		private class Routine {
			public string name;
			public IEnumerator body;
			public double resumeAt;
		}

		public void StartCoroutine(string methodName){
			Routine routine = new Routine();
			routine.name = methodName;
			routine.body = (IEnumerator)find(methodName).Invoke(this, null);
			routines.Add(routine);
			advance(routine);
		}

		public void StopCoroutine(string methodName){
			routines.RemoveAll(r => r.name == methodName);
		}

		internal void resumeRoutines(){
			foreach(Routine routine in routines.ToArray()){
				if(routines.Contains(routine) && Engine.now >= routine.resumeAt - 1e-6){
					advance(routine);
				}
			}
		}

		private void advance(Routine routine){
			if(!guard(() => routine.body.MoveNext())){
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = Engine.now + (wait != null ? wait.seconds : 1e-5);
		}

		// Calls the method if this script has it, with the value when it takes one.
		internal void send(string message, object value = null){
			MethodInfo method = find(message);
			if(method != null){
				object[] arguments = method.GetParameters().Length == 0 ? null : new object[]{ value };
				guard(() => { method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null); return true; });
			}
		}

		// A script's exception is logged and the frame goes on, as in the engine.
		private static bool guard(Func<bool> call){
			try {
				return call();
			} catch(Exception e){
				Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return false;
			}
		}

		internal void start(){
			started = true;
			send("Start");
		}

		private MethodInfo find(string name){
			Type type = GetType();
			if(!methods.TryGetValue(type, out Dictionary<string, MethodInfo> table)){
				table = new Dictionary<string, MethodInfo>();
				methods[type] = table;
			}
			if(!table.TryGetValue(name, out MethodInfo method)){
				method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == name);
				table[name] = method;
			}
			return method;
		}

		internal override Component copy(){
			MonoBehaviour clone = (MonoBehaviour)base.copy();
			clone.started = false;
			clone.routines = new List<Routine>();
			return clone;
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new(){
			return new T();
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}
}
