/*
 * Places one randomly chosen prefab from bgs as a child background at the top centre of the
 * screen, on the "bg" sorting layer; each further setBg call replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgScript : MonoBehaviour {
	public List<GameObject> bgs = new List<GameObject>();

	private int totalBgs;
	private GameObject currentBg;

	// Use this for initialization
	void Start () {
		totalBgs = bgs.Count;
		setBg ();
	}


	public  void setBg(){
		// The integer Random.Range excludes its maximum, so index runs from 0 to totalBgs minus 1.
		int index=Random.Range(0,totalBgs);
		if(currentBg){Destroy (currentBg);}
		currentBg = (GameObject)GameObject.Instantiate(bgs[index],
			                          Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height,20)),
			Quaternion.identity);
		currentBg.transform.parent = this.transform;
		currentBg.GetComponent<SpriteRenderer> ().sortingLayerName = "bg";

	}

}
