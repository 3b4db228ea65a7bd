using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InmatesController : MonoBehaviour {

	public GameObject inmatesContainer;
	public List<GameObject> baseInmates = new List<GameObject>();

	public float baseWalkingTime = 5f;
	public float createRatio = 0.6f;
	public float speedVariation = 2f;

	public AudioClip deathSound;

	private List<GameObject> inmatesOnStage = new List<GameObject>();
	private Vector3 leftsideRangePoint;
	private Vector3 rightsideRangePoint;
	private float inmateScale = 0.5f;

	private ScoreScript scoreScript;

	private float originalCreateRatio;
	private float originalWalkingTime;

	private int totalBaseInmates;

	void Start () {
		totalBaseInmates = baseInmates.Count;

		// get the score script component for usage
		scoreScript = GameObject.Find("Main Scripts").GetComponent<ScoreScript>();

		// save out the left and right bounds for the inmates
		leftsideRangePoint = Camera.main.ScreenToWorldPoint(new Vector3 (
			-300, 
			0, 
			10
			));
		rightsideRangePoint = Camera.main.ScreenToWorldPoint(new Vector3 (
			Screen.width + 100, 
			0, 
			10
			));

		// preserve a the original values of the inmate creation ratio and speed
		originalCreateRatio = createRatio;
		originalWalkingTime = baseWalkingTime;
	}

	public void startInmates(){
		createRatio = originalCreateRatio;
		baseWalkingTime = originalWalkingTime;

		StartCoroutine("placeInmate");
		StartCoroutine("increaseCreationRatio");
		StartCoroutine("decreaseWalkingTime");
	}

	IEnumerator increaseCreationRatio(){

		while( createRatio > 0.5) {
			yield return new WaitForSeconds(6);
			createRatio-= 0.1f;
		}
	}

	IEnumerator decreaseWalkingTime(){

		while( baseWalkingTime > 7) {
			yield return new WaitForSeconds(6);
			baseWalkingTime -= 0.2f;
		}
	}
	
	IEnumerator placeInmate() {

		while(true) {

			yield return new WaitForSeconds(createRatio);

			// Pick a new inmate from the list
			int inmateIndex = Random.Range(0, totalBaseInmates);
			int sideRange = Random.Range(0, 100);
			int contrabandRange = Random.Range(0, 100);
			float posRange = Random.Range(3.5f, 7);
			float speed = Random.Range(baseWalkingTime - speedVariation, baseWalkingTime + speedVariation);

			// Create a new Inmate on stage, add to the container and make him walk
			GameObject newInmate = Instantiate(baseInmates[inmateIndex]) as GameObject;

			newInmate.transform.parent = inmatesContainer.transform;
			newInmate.tag = "inmate";
			newInmate.GetComponent<Animator>().speed = 2f;

			// Decide which side of the screen the inmate comes from
			if(sideRange >= 50) {
				newInmate.transform.localScale = new Vector3(inmateScale, inmateScale);
				newInmate.transform.localPosition = new Vector3(
					rightsideRangePoint.x, 
					posRange, // range of 3.5 to 7
					posRange // z index
				);

				// Create a tween and make it walk
				iTween.MoveTo(
					newInmate, 
					iTween.Hash(
						"x", 
						leftsideRangePoint.x, 
						"time", 
						speed, 
						"easetype", 
						iTween.EaseType.linear,
						"oncomplete",
						"removeInmate",
						"oncompletetarget",
						gameObject,
						"oncompleteparams",
						newInmate
						)
					);

			}
			else{
				// Negative in X scale so he points the right way
				newInmate.transform.localScale = new Vector3(-inmateScale, inmateScale);
				newInmate.transform.localPosition = new Vector3(
					leftsideRangePoint.x,
					posRange, // range of 3.5 to 7
					posRange // z index
				);

				iTween.MoveTo(
					newInmate, 
					iTween.Hash(
						"x", 
						rightsideRangePoint.x, 
						"time", 
						speed, 
						"easetype", 
						iTween.EaseType.linear,
						"oncomplete",
						"removeInmate",
						"oncompletetarget",
						gameObject,
						"oncompleteparams",
						newInmate
						)
					);
			}

			// Check if its a cig or a lipstick
			newInmate.transform.GetComponent<InmateScript>().setBalloon(contrabandRange < 50 ? "cigarette" : "makeup");

			// then set the balloons index, according to the position of the inmate (so they appear in order)
			float zPos = 10000 - (newInmate.transform.position.z * 1000);
			newInmate.transform.GetComponent<InmateScript>().setBalloonIndex((int)zPos);

			// Apply the new sorting order to all the sprites
			SortingOrderUpdate[] sortingScripts = newInmate.GetComponentsInChildren<SortingOrderUpdate>();
			foreach(SortingOrderUpdate sortingOrderScript in sortingScripts) {
				sortingOrderScript.z = (int)zPos;
			}
			
			// Apply the sorting layer to all the sprites as well
			SpriteRenderer[] spriteRenderers = newInmate.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer spriteRendererComponent in spriteRenderers) {
				spriteRendererComponent.sortingLayerName = "inmates";
			}

			inmatesOnStage.Add(newInmate);
		}
	}

	// methods for general usage
	public void pause(){
		StopCoroutine("placeInmate");
		StopCoroutine("increaseCreationRatio");
		StopCoroutine("decreaseWalkingTime");
		foreach (GameObject inmate in inmatesOnStage){
			iTween.Pause(inmate);
			inmate.GetComponent<Animator>().speed = 0;
		}
	}

	public void unpause(){
		StartCoroutine("placeInmate");
		StartCoroutine("increaseCreationRatio");
		StartCoroutine("decreaseWalkingTime");
		foreach (GameObject inmate in inmatesOnStage){
			iTween.Resume(inmate);
			inmate.GetComponent<Animator>().speed = 2f;
		}
	}

	public void reset(){
		createRatio = originalCreateRatio;
		baseWalkingTime = originalWalkingTime;
		
		foreach (GameObject inmate in inmatesOnStage){
			Destroy(inmate);
			iTween.Stop(inmate);
		}
		inmatesOnStage.Clear();
	}

	void removeInmate(Object go){
		GameObject inmate = go as GameObject;

		inmatesOnStage.Remove(inmate);

		InmateScript inmateScript = inmate.GetComponent<InmateScript>();

		if(!inmateScript.gotItem){
			scoreScript.breakCombo();
			scoreScript.removeLife();
			playDeathSound();
		}

		Destroy(go);
	}

	public void playDeathSound() {
		Debug.Log("playDeathSound");
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(deathSound);
		}
	}
}
