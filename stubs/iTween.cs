// Replacement for the iTween tweening library: the calls the game makes, written anew from how the
// scripts use them. Each tween is a component on the object it belongs to, run by the engine after
// the coroutines of every frame: it waits while its object is inactive and ends when it is
// destroyed. Callbacks are called by name on the target's scripts, private ones included.
global using EaseType = iTween.EaseType;

using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutQuart, easeInQuart, easeOutCirc, easeInCirc, easeOutBack, easeInBack, spring }

	private string kind;
	private Hashtable args;
	private float time, delay, elapsed;
	private EaseType easeType = EaseType.linear;
	private bool running, paused;
	private Vector3 fromVector, toVector;
	private Rect fromRect, toRect;
	private float fromAlpha, toAlpha;

	public static Hashtable Hash(params object[] args){
		Hashtable table = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2){
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Each frame the method named by onupdate gets the eased Rect between from and to.
	public static void ValueTo(GameObject target, Hashtable args){
		launch(target, "value", args);
	}

	// To a world position: x, y or z alone, or a whole position; the other axes stay.
	public static void MoveTo(GameObject target, Hashtable args){
		launch(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args){
		launch(target, "scale", args);
	}

	// To an alpha on the renderers of the target and its children.
	public static void FadeTo(GameObject target, Hashtable args){
		launch(target, "fade", args);
	}

	public static void Stop(GameObject target){
		foreach(iTween tween in tweens(target)){
			Destroy(tween);
		}
	}

	public static void Pause(GameObject target){
		foreach(iTween tween in tweens(target)){
			tween.paused = true;
		}
	}

	public static void Resume(GameObject target){
		foreach(iTween tween in tweens(target)){
			tween.paused = false;
		}
	}

	public static int Count(GameObject target){
		return tweens(target).Length;
	}

	private static iTween[] tweens(GameObject target){
		return Array.FindAll(target.GetComponentsInChildren<iTween>(), tween => tween.gameObject == target);
	}

	private static void launch(GameObject target, string kind, Hashtable args){
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = number(args, "time", 1);
		tween.delay = number(args, "delay", 0);
		if(args.Contains("easetype")){
			tween.easeType = (EaseType)args["easetype"];
		}
	}

	private static float number(Hashtable args, string key, float fallback){
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void LateUpdate(){
		if(paused){
			return;
		}
		elapsed += Time.deltaTime;
		if(elapsed < delay - 1e-4f){
			return;
		}
		if(!running){
			running = true;
			begin();
			callback("onstart", null);
		}
		float t = time > 0 ? Math.Min(1, (elapsed - delay) / time) : 1;
		apply(ease(t));
		if(t >= 1){
			Destroy(this);
			callback("oncomplete", null);
		}
	}

	// The starting values are taken when the tween starts, after its delay.
	private void begin(){
		if(kind == "move"){
			fromVector = transform.position;
			toVector = args.Contains("position") ? (Vector3)args["position"] : fromVector;
			toVector.x = number(args, "x", toVector.x);
			toVector.y = number(args, "y", toVector.y);
			toVector.z = number(args, "z", toVector.z);
		} else if(kind == "scale"){
			fromVector = transform.localScale;
			toVector = (Vector3)args["scale"];
		} else if(kind == "fade"){
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			fromAlpha = renderers.Length > 0 ? renderers[0].alpha : 1;
			toAlpha = number(args, "alpha", 0);
		} else {
			fromRect = (Rect)args["from"];
			toRect = (Rect)args["to"];
		}
	}

	private void apply(float e){
		if(kind == "move"){
			transform.position = Vector3.lerp(fromVector, toVector, e);
		} else if(kind == "scale"){
			transform.localScale = Vector3.lerp(fromVector, toVector, e);
		} else if(kind == "fade"){
			foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()){
				r.alpha = fromAlpha + (toAlpha - fromAlpha) * e;
			}
		} else {
			callback("onupdate", Rect.lerp(fromRect, toRect, e));
		}
	}

	// Calls the method named under key on the scripts of its target (this object unless a
	// keytarget is given), with keyparams, or with the value given here.
	private void callback(string key, object value){
		if(!args.Contains(key)){
			return;
		}
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		foreach(MonoBehaviour script in target.GetComponentsInChildren<MonoBehaviour>()){
			if(script.gameObject == target){
				script.send((string)args[key], value ?? args[key + "params"]);
			}
		}
	}

	private float ease(float t){
		const float overshoot = 1.70158f;
		float u = t - 1;
		switch(easeType){
			case EaseType.easeOutQuart: return 1 - u * u * u * u;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - u * u);
			case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
			case EaseType.easeOutBack: return 1 + u * u * ((overshoot + 1) * u + overshoot);
			case EaseType.easeInBack: return t * t * ((overshoot + 1) * t - overshoot);
			case EaseType.spring: return 1 - (float)(Math.Cos(t * 4.5 * Math.PI) * Math.Exp(-6 * t));
			default: return t;
		}
	}
}

// The shorthand forms the scripts call on a GameObject.
public static class iTweenExtensions {

	public static void MoveTo(this GameObject target, Vector3 position, float time, float delay, EaseType easeType){
		iTween.MoveTo(target, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", easeType));
	}

	public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay){
		ScaleTo(target, scale, time, delay, EaseType.linear);
	}

	public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay, EaseType easeType){
		iTween.ScaleTo(target, iTween.Hash("scale", scale, "time", time, "delay", delay, "easetype", easeType));
	}

	public static void FadeTo(this GameObject target, float alpha, float time, float delay){
		iTween.FadeTo(target, iTween.Hash("alpha", alpha, "time", time, "delay", delay));
	}
}
