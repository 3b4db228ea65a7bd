/*
 * Loads the "game" scene in the background at startup while iTween fades splash1 out and then back
 * to full alpha. The loaded scene may activate only when the second fade completes, about 3.5
 * seconds in.
 */
using UnityEngine;

public class SplashControl : MonoBehaviour {

	public GameObject splash1;
	public GameObject splash2;
	private AsyncOperation aSyncOp;

	// Use this for initialization
	void Start () {

		Screen.fullScreen = true;

		aSyncOp = Application.LoadLevelAsync("game");
		aSyncOp.allowSceneActivation = false;

		iTween.FadeTo( splash1, iTween.Hash( "alpha" , 0f , "time" , 0.5f , "delay" , 0.5f ) );
		iTween.FadeTo( splash1, iTween.Hash( "alpha" , 1f , "time" , 0.5f , "delay" , 3f , "oncomplete" , "carregaGame" , "oncompletetarget" , gameObject) );
	}

	void carregaGame(){
		aSyncOp.allowSceneActivation = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
