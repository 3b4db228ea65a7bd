/*
 * Turns the first touch on phones, or a left click on desktop and web players, into a 2D raycast.
 * The hit is routed by collider tag to inmates, dealers, combo breaking or power-ups. Tapping the
 * dealer named "vee" or "red" sets the item that later inmate taps hand over; its button shows the
 * pressed state, and the other dealer turns grayscale.
 */
using UnityEngine;

public class TouchScript : MonoBehaviour {
	
	private RuntimePlatform rPlataform;
	private bool mousedown;

	public Material defaultMaterial, grayscaleMaterial;
	private GameObject cigaretteButton, makeupButton;
	private ScoreScript scoreScript;
	private PowerUpsController powerUpsScript;

	private string currentItem = string.Empty;

	void Start()
	{
		// The platform is read once; platforms not listed in Update get no input handling.
		rPlataform = Application.platform;

		cigaretteButton = GameObject.Find("botao_cigarro");
		makeupButton = GameObject.Find("botao_makeup");

		scoreScript = GameObject.Find("Main Scripts").GetComponent<ScoreScript>();
		powerUpsScript = GameObject.Find("Main Scripts").GetComponent<PowerUpsController>();
	}

	void Update()
	{
		if(rPlataform == RuntimePlatform.Android || rPlataform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount > 0){
				// Only the first finger's Began phase counts, so holding or dragging does not
				// repeat a hit.
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					checkTouch(Input.GetTouch(0).position);
				}
			}
		}
		else if(rPlataform == RuntimePlatform.WindowsWebPlayer || rPlataform == RuntimePlatform.OSXWebPlayer
			    || rPlataform == RuntimePlatform.WindowsEditor || rPlataform == RuntimePlatform.WindowsPlayer || rPlataform == RuntimePlatform.OSXEditor)
		{
			if(Input.GetMouseButtonDown(0)){
				checkTouch(Input.mousePosition);
				mousedown = true;
			} else if(Input.GetMouseButtonUp(0)){
				mousedown = false;
			}

			if(Input.GetKeyDown(KeyCode.Z)){
				activateRed();
			} else if(Input.GetKeyDown(KeyCode.X)){
				activateVee();
			}
		}
	}

	private void checkTouch(Vector3 pos)
	{
		Ray touchOrigin = Camera.main.ScreenPointToRay(pos);
		// The ray's x and y are projected into 2D for Physics2D.Raycast.
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(touchOrigin.origin.x, touchOrigin.origin.y), new Vector2(touchOrigin.direction.x, touchOrigin.direction.y));
		if(hit){
			if(hit.collider.tag == "inmate"){
				hitInmate(hit.collider);
			} else if(hit.collider.tag == "dealer"){
				hitDealer(hit.collider);
			} else if(hit.collider.tag == "balao"){
				// A "balao" hit is forwarded to its parent's collider, so it counts as a tap on
				// that inmate.
				hitInmate(hit.collider.gameObject.transform.parent.collider2D);
			} else if (hit.collider.tag == "bg"){
				scoreScript.breakCombo();
			} else if (hit.collider.tag == "powerup") {
				powerUpsScript.usePowerUp(hit.collider.gameObject);
			}
		}
	}

	void hitInmate(Collider2D c)
	{
		// Until a dealer is picked, currentItem is empty, so an early inmate tap passes an empty
		// string.
		c.gameObject.GetComponent<InmateScript>().getItem(currentItem);
	}

	void hitDealer(Collider2D c)
	{
		if(c.name == "vee"){
			activateVee();
		} else if(c.name == "red"){
			activateRed();
		} else {
			currentItem = string.Empty;
		}
	}

	void activateVee()
	{
		currentItem = "cigarette";
		makeInactive(makeupButton);
		makeActive(cigaretteButton);
		makeColor(GameObject.Find("vee"));
		makeGray(GameObject.Find("red"));
	}

	void activateRed()
	{
		currentItem = "makeup";
		makeInactive(cigaretteButton);
		makeActive(makeupButton);
		makeColor(GameObject.Find("red"));
		makeGray(GameObject.Find("vee"));
	}

	public void makeActive(GameObject go)
	{
		// Each button needs children named "normal" and "pressed"; making it active shows
		// "pressed".
		go.transform.Find("normal").gameObject.SetActive(false);
		go.transform.Find("pressed").gameObject.SetActive(true);
	}

	public void makeInactive(GameObject go)
	{
		go.transform.Find("normal").gameObject.SetActive(true);
		go.transform.Find("pressed").gameObject.SetActive(false);
	}

	public void makeGray(GameObject go)
	{
		Component[] cs = go.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer s in cs){
			s.material = grayscaleMaterial;
		}
	}

	public void makeColor(GameObject go)
	{
		Component[] cs = go.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer s in cs){
			s.material = defaultMaterial;
		}
	}
}
