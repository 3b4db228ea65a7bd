/*
 * Tracks three item meters and the helper characters they unlock, plus a recurring Mendez visit.
 * addItem counts items; Update turns the counts into mask scales, and a full mask makes its helper
 * available, plays a sound and shows its balao. usePowerUp sends a helper in and raises its
 * threshold by 25%; nicky and crazyeyes then count down until sendPowerupsAway walks them off,
 * while piper crosses the screen and pushes Mendez out. iTween oncomplete callbacks restore state,
 * and pause, unpause and reset freeze or restart it all.
 */
using UnityEngine;

public class PowerUpsController : MonoBehaviour {

	public GameObject crazyeyes;
	public GameObject nicky;
	public GameObject piper;
	public GameObject mendez;
	public GameObject maskNicky;
	public GameObject maskCrazyeyes;
	public GameObject maskPiper;
	/// <summary>
	/// Item counts needed to fill a meter at first; valueNicky and the others start from these and
	/// grow by 25% per use, e.g. 20 becomes 25, then 31.25.
	/// </summary>
	public float valueNeededBase;
	public float valueNeededPiperBase;
	/// <summary>
	/// Running counts fed by addCigarette and addMakeup; piperCount grows from either item, but
	/// only while piper isn't in use.
	/// </summary>
	public float cigaretteCount;
	public float makeupCount;
	public float piperCount;
	private float valueNicky;
	private float valueCrazyeyes;
	private float valuePiper;
	/// <summary>
	/// Mask y-scale range: minMaskScale is empty, and each max value is full for that helper.
	/// </summary>
	public float minMaskScale = 0.76f;
	public float maxNickyScale = 8.2f;
	public float maxPiperScale = 7.7f;
	public float maxCrazyeyesScale = 6.7f;

	/// <summary>
	/// Set by Update when a meter fills; cleared by usePowerUp and reset.
	/// </summary>
	public bool nickyAvailable;
	public bool crazyeyesAvailable;
	public bool piperAvailable;
	//Posicoes
	private Vector3 rightsideRangePoint;
	/// <summary>
	/// World x points just past the right and left screen edges; helpers enter from the right and
	/// leave to the left, and Mendez does the reverse.
	/// </summary>
	private Vector3 leftsideRangePoint;
	private Vector3 posPowerUp;

	//Utilizacao
	public float powerUpDuration = 15;
	public bool usingNicky;
	public bool usingCrazyeyes;
	public bool usingPiper;

	/// <summary>
	/// Seconds left in the active period, reset to powerUpDuration on use; the countdown halts
	/// while gamePaused is set.
	/// </summary>
	private float nickyCountDown = 15;
	private float crazyeyesCountDown = 15;

	/// <summary>
	/// Leaving flags make sure each exit tween starts only once while the countdown stays at or
	/// below zero.
	/// </summary>
	public bool mendezLeaving;
	public bool crazyeyesLeaving;
	public bool nickyLeaving;

	//Mendez
	public float mendezBaseInterval = 60;
	/// <summary>
	/// mendezBaseInterval shrinks by 10% per visit down to 40; defaultMendezInterval keeps the
	/// starting value for reset, and mendezInterval counts down the seconds to the next visit.
	/// </summary>
	private float defaultMendezInterval;
	private float mendezInterval;
	private bool countDownToMendez;
	public bool mendezOnScreen;

	//SoundEffects
	public AudioClip fillUpSound;
	public AudioClip useSound;
	public bool gamePaused;

	//Baloes
	public GameObject balaoNicky;
	public GameObject balaoPiper;
	public GameObject balaoCrazyeyes;


	// Use this for initialization
	void Start () {
		//Setup Positions
		rightsideRangePoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 100,0, 10));
		// The left point is 150 px off screen; for posPowerUp only x is used, as the spot 60%
		// across the screen where nicky and crazyeyes stop.
		leftsideRangePoint = Camera.main.ScreenToWorldPoint(new Vector3(-150,0, 10));
		posPowerUp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.6f,0, 0));

		//Setup Inmates positions
		setupPowerUp(crazyeyes, 4.8f);
		// The second argument becomes both y and z, so each character gets its own depth and
		// sorting value.
		setupPowerUp(nicky, 5.2f);
		setupPowerUp(piper, 5);
		// Captured before any visit shortens the interval, so reset can restore it.
		defaultMendezInterval = mendezBaseInterval;

		//Start mendez
		setupPowerUp(mendez, 5.1f, true);

		//Baloes ao Inicio
		escondeBalao(balaoNicky, true);
		// These balao objects start hidden at once, with no fade time.
		escondeBalao(balaoPiper, true);
		escondeBalao(balaoCrazyeyes, true);

		valueNicky = valueNeededBase;
		valueCrazyeyes = valueNeededBase;
		valuePiper = valueNeededPiperBase;

		// Characters stay inactive until usePowerUp or callMendez activates them.
		mendez.SetActive(false);
		piper.SetActive(false);
		crazyeyes.SetActive(false);
		nicky.SetActive(false);
	}

	/// <summary>
	/// Current mask y-scales; Update writes them to the mask transforms.
	/// </summary>
	private float scaleMaskNicky;
	private float scaleMaskCrazyeyes;
	private float scaleMaskPiper;

	/// <summary>
	/// Helpers get half scale, start right of the screen and animate at speed 2; with the flag set,
	/// x scale is negated to mirror the sprite, and it starts on the left at speed 1. pos sets both
	/// y and z.
	/// </summary>
	private void setupPowerUp(GameObject go, float pos, bool mendez = false){
		if(mendez == false){
			go.transform.localScale = new Vector3(0.5f,0.5f);
			go.transform.localPosition = new Vector3(rightsideRangePoint.x, pos, pos);
			go.GetComponent<Animator>().speed = 2;
		}else{
			go.transform.localScale = new Vector3(-0.5f,0.5f);
			go.transform.localPosition = new Vector3(leftsideRangePoint.x, pos, pos);
			go.GetComponent<Animator>().speed = 1;
		}
		sortSprites(go);
	}

	private void sortSprites(GameObject go){
		// Sorting value from world z, e.g. z 5.2 gives 10000 - 5200 = 4800, so a larger z gives a
		// smaller value.
		float z = 10000 - go.transform.position.z * 1000;
		
		Component[] sortingScripts = go.GetComponentsInChildren(typeof (SortingOrderUpdate));
		foreach(SortingOrderUpdate sortingOrderScript in sortingScripts)
		{
			sortingOrderScript.z = (int)z;
		}
		
		Component[] inmateRenders = go.GetComponentsInChildren(typeof (SpriteRenderer));
		foreach(SpriteRenderer sRender in inmateRenders)
		{
			sRender.sortingLayerName = "inmates";
		}
	}

	// Update is called once per frame
	void Update () {
		// While not in use, the mask shows progress as (max-min)*(count/needed)+min; makeup 10 of
		// 20 with the nicky range 0.76 to 8.2 gives 4.48. Once it reaches max it stops being
		// recomputed, and the helper becomes available just once.
		if(!usingNicky){
			if(scaleMaskNicky < maxNickyScale){
				scaleMaskNicky = (maxNickyScale - minMaskScale) * (makeupCount / valueNicky) + minMaskScale;
			}else{
				if(!nickyAvailable){
					nickyAvailable = true;
					playSound(fillUpSound);
					mostraBalao(balaoNicky);
				}
			}
		}else{
			// In use, the mask drains from full to min over powerUpDuration seconds and stays
			// frozen while paused; at zero the helper is sent away once.
			if(nickyCountDown > 0){
				if(!gamePaused){
					nickyCountDown -= Time.deltaTime;
				}
				scaleMaskNicky = (maxNickyScale - minMaskScale) * (nickyCountDown / powerUpDuration) + minMaskScale;
			}else{
				if(!nickyLeaving){
					sendPowerupsAway(nicky);
				}
				nickyLeaving = true;
			}
		}
		// Written on every frame; x stays fixed at 5.
		maskNicky.transform.localScale = new Vector3(5, scaleMaskNicky ,1);

		if(!usingCrazyeyes){
			if(scaleMaskCrazyeyes < maxCrazyeyesScale){
				scaleMaskCrazyeyes = (maxCrazyeyesScale - minMaskScale) * (cigaretteCount / valueCrazyeyes) + minMaskScale;
			}else{
				if(!crazyeyesAvailable){
					crazyeyesAvailable = true;
					playSound(fillUpSound);
					mostraBalao(balaoCrazyeyes);
				}
			}
		}else{
			if(crazyeyesCountDown > 0){
				if(!gamePaused){
					crazyeyesCountDown -= Time.deltaTime;
				}
				scaleMaskCrazyeyes = (maxCrazyeyesScale - minMaskScale) * (crazyeyesCountDown / powerUpDuration) + minMaskScale;
			}else{
				if(!crazyeyesLeaving){
					sendPowerupsAway(crazyeyes);
				}
				crazyeyesLeaving = true;
			}
		}
		maskCrazyeyes.transform.localScale = new Vector3(5, scaleMaskCrazyeyes ,1);

		// When the countdown runs out, callMendez fires once; resetMendez later restarts the
		// countdown through startMendez.
		if(countDownToMendez){
			if(!gamePaused){
				mendezInterval -= Time.deltaTime;
			}
			if(mendezInterval <= 0){
				callMendez();
				countDownToMendez = false;
			}
		}

		//Piper
		if(scaleMaskPiper < maxPiperScale){
			// Piper has no timed countdown: usePowerUp resets its count and mask at once, and the
			// mask transform is written only while below max.
			scaleMaskPiper = (maxPiperScale - minMaskScale) * (piperCount / valuePiper) + minMaskScale;
			maskPiper.transform.localScale = new Vector3(5, scaleMaskPiper ,1);
		}else{
			if(!piperAvailable){
				piperAvailable = true;
				playSound(fillUpSound);
				mostraBalao(balaoPiper);
			}
		}

		// Piper walks left, so this fires once piper is less than 4 units to the right of Mendez;
		// mendezLeaving makes sure Mendez is sent away only once.
		if(usingPiper && mendezOnScreen){
			if(piper.transform.position.x < mendez.transform.position.x + 4 && !mendezLeaving){
				sendMendezAway();
			}
		}
	}

	/// <summary>
	/// Any string other than "cigarette" counts as makeup.
	/// </summary>
	public void addItem(string i){
		if(i == "cigarette"){
			addCigarette();
		}else{
			addMakeup();
		}
	}

	public void addCigarette(){
		cigaretteCount++;

		if(!usingPiper){
			piperCount ++;
		}
	}

	public void addMakeup(){
		makeupCount++;

		if(!usingPiper){
			piperCount ++;
		}
	}

	/// <summary>
	/// Chooses the helper by the GameObject's name; a helper that isn't available is ignored. Each
	/// use raises that helper's threshold by 25% of its current value.
	/// </summary>
	public void usePowerUp(GameObject p){
		if(p.name == "nicky"){
			if(nickyAvailable == true){
				nicky.SetActive(true);
				// Nicky walks to the stop point in 5 s, then switches to idle through inmateIdle.
				iTween.MoveTo(nicky , iTween.Hash("x", posPowerUp.x, "time", 5f, "easetype", iTween.EaseType.linear,"oncomplete", "inmateIdle", "oncompletetarget", gameObject, "oncompleteparams", nicky));
				scaleMaskNicky = maxNickyScale - 0.01f;
				nickyCountDown = powerUpDuration;
				usingNicky = true;
				nickyAvailable = false;
				playSound(useSound);
				valueNicky += valueNicky * 0.25f;
				escondeBalao(balaoNicky);
				BadgesManager.addNickyUse();
			}
		}else if(p.name == "crazyeyes"){
			//CrazyEyes
			if(crazyeyesAvailable == true){
				crazyeyes.SetActive(true);
				// Crazyeyes stops up to 2 units either side of the stop point, chosen at random.
				iTween.MoveTo(crazyeyes , iTween.Hash("x", posPowerUp.x + Random.Range(-2f,2f), "time", 5f, "easetype", iTween.EaseType.linear,"oncomplete", "inmateIdle", "oncompletetarget", gameObject, "oncompleteparams", crazyeyes));
				scaleMaskCrazyeyes = maxCrazyeyesScale - 0.01f;
				crazyeyesCountDown = powerUpDuration;
				usingCrazyeyes = true;
				crazyeyesAvailable = false;
				playSound(useSound);
				valueCrazyeyes += valueCrazyeyes * 0.25f;
				escondeBalao(balaoCrazyeyes);
			}
		}else if(p.name == "piper"){
			if(piperAvailable == true){
				piper.SetActive(true);
				piperAvailable = false;
				usingPiper = true;
				// Piper empties at once, walks all the way to the left in 12 s, and resetPowerUp
				// ends its use.
				piperCount = 0;
				scaleMaskPiper = minMaskScale;
				iTween.MoveTo(piper , iTween.Hash("x", leftsideRangePoint.x, "time", 12f, "easetype", iTween.EaseType.linear,"oncomplete", "resetPowerUp", "oncompletetarget", gameObject, "oncompleteparams", piper));
				playSound(useSound);
				valuePiper += valuePiper * 0.25f;
				escondeBalao(balaoPiper);
				BadgesManager.addPiperUse();
			}
		}
	}

	/// <summary>
	/// The walk-off takes 6 s and switches to walking at its start; the item count is zeroed now,
	/// so the meter refills only after resetPowerUp clears the using flag.
	/// </summary>
	private void sendPowerupsAway(GameObject go){
		iTween.MoveTo(go, iTween.Hash("x", leftsideRangePoint.x, "time", 6f, "easetype", iTween.EaseType.linear,"onstart", "inmateWalk", "onstarttarget", gameObject, "onstartparams", go, "oncomplete", "resetPowerUp", "oncompletetarget", gameObject, "oncompleteparams", go));
		if(go == nicky){
			makeupCount = 0;
		}else if(go == crazyeyes){
			cigaretteCount = 0;
		}
	}

	public void startMendez(){
		// Next visit comes after mendezBaseInterval ±10 s, e.g. a base of 60 gives between 50 and
		// 70 seconds.
		mendezInterval = Random.Range(mendezBaseInterval - 10, mendezBaseInterval+10);
		countDownToMendez = true;
	}

	/// <summary>
	/// Each visit cuts the base interval by 10% with a floor of 40: 60, 54, 48.6, 43.74, then
	/// 39.366, which is raised to 40.
	/// </summary>
	private void callMendez(){
		mendezOnScreen = true;

		if(mendezBaseInterval > 40){
			mendezBaseInterval -= mendezBaseInterval * 0.1f;
		}
		if(mendezBaseInterval < 40){
			mendezBaseInterval = 40;
		}

		mendez.SetActive(true);
		// Mendez walks to world x -1 over 9 s, then switches to idle.
		iTween.MoveTo(mendez , iTween.Hash("x", -1f, "time", 9f, "easetype", iTween.EaseType.linear,"oncomplete", "mendezIdle", "oncompletetarget", gameObject, "oncompleteparams", nicky));
	}

	private void mendezIdle(){
		mendez.GetComponent<Animator>().CrossFade("idle",0.2f);
	}

	/// <summary>
	/// Flipping x scale positive turns Mendez round to walk back left at animator speed 1.5;
	/// resetMendez finishes the exit.
	/// </summary>
	private void sendMendezAway(){
		mendezLeaving = true;
		mendez.transform.localScale = new Vector3(0.5f,0.5f,1);
		mendez.GetComponent<Animator>().Play("walking");
		mendez.GetComponent<Animator>().speed = 1.5f;
		iTween.MoveTo(mendez, iTween.Hash("x", leftsideRangePoint.x, "time", 5f, "easetype", iTween.EaseType.linear,"oncomplete", "resetMendez", "oncompletetarget", gameObject, "oncompleteparams", mendez));
	}

	/// <summary>
	/// Moves the helper back to the right-hand start, keeping its y and z, and deactivates it;
	/// clearing the using and leaving flags lets its meter fill again.
	/// </summary>
	private void resetPowerUp(GameObject go){
		go.transform.localPosition = new Vector3(rightsideRangePoint.x, go.transform.position.y, go.transform.position.z);
		if(go == piper){
       		piper.SetActive(false);
			usingPiper = false;
		}else if(go == nicky){
			nicky.SetActive(false);
			usingNicky = false;
			nickyLeaving = false;
		}else if (go == crazyeyes){
			crazyeyes.SetActive(false);
			usingCrazyeyes = false;
			crazyeyesLeaving = false;
		}
	}

	/// <summary>
	/// Hides Mendez on the left, mirrored again at speed 1, and schedules the next visit.
	/// </summary>
	private void resetMendez(GameObject go){
		mendez.SetActive(false);
		mendez.GetComponent<Animator>().speed = 1;
		go.transform.localPosition = new Vector3(leftsideRangePoint.x, go.transform.position.y, go.transform.position.z);
		go.transform.localScale = new Vector3(-0.5f,0.5f,1);
		startMendez();
		mendezLeaving = false;
		mendezOnScreen = false;
	}

	private void inmateIdle(GameObject go){
		go.GetComponent<Animator>().Play("idle");
	}

	private void inmateWalk(GameObject go){
		go.GetComponent<Animator>().Play("walking");
	}

	/// <summary>
	/// Fades the balao in and scales it up to 2 with an overshooting ease.
	/// </summary>
	private void mostraBalao(GameObject go){
		go.FadeTo(1,0.1f,0);
		go.ScaleTo(new Vector3(2,2,1),0.3f,0,EaseType.easeOutBack);
	}

	/// <summary>
	/// instant gives a duration of 0 s; otherwise the fade and shrink take 0.2 s.
	/// </summary>
	private void escondeBalao(GameObject go, bool instant = false){
		float delay = 0;
		if(!instant){
			delay = 0.2f;
		}
		go.FadeTo(0,delay,0);
		go.ScaleTo(new Vector3(0,0,1),delay,0,EaseType.easeInBack);
	}

	/// <summary>
	/// gamePaused freezes the countdowns; the tween and animation of each character on screen are
	/// halted, and iTween.Pause is called only when that character has a running tween.
	/// </summary>
	public void pause(){
		gamePaused = true;
		if(usingPiper){
			if(iTween.Count(piper) > 0){
				iTween.Pause(piper);
			}
			piper.GetComponent<Animator>().speed = 0;
		}
		
		if(usingCrazyeyes){
			if(iTween.Count(crazyeyes) > 0){
				iTween.Pause(crazyeyes);
			}
			crazyeyes.GetComponent<Animator>().speed = 0;
		}
		
		if(usingNicky){
			if(iTween.Count(nicky) > 0){
				iTween.Pause(nicky);
			}
			nicky.GetComponent<Animator>().speed = 0;
		}
		
		if(mendezOnScreen){
			if(iTween.Count(mendez) > 0){
				iTween.Pause(mendez);
			}
			mendez.GetComponent<Animator>().speed = 0;
		}
	}
	/// <summary>
	/// Restores animator speeds to match setupPowerUp: 2 for the helpers and 1 for Mendez.
	/// </summary>
	public void unpause(){
		gamePaused = false;
		if(usingPiper){
			if(iTween.Count(piper) > 0){
				iTween.Resume(piper);
			}
			piper.GetComponent<Animator>().speed = 2;
		}
		
		if(usingCrazyeyes){
			if(iTween.Count(crazyeyes) > 0){
				iTween.Resume(crazyeyes);
			}
			crazyeyes.GetComponent<Animator>().speed = 2;
		}
		
		if(usingNicky){
			if(iTween.Count(nicky) > 0){
				iTween.Resume(nicky);
			}
			nicky.GetComponent<Animator>().speed = 2;
		}
		
		if(mendezOnScreen){
			if(iTween.Count(mendez) > 0){
				iTween.Resume(mendez);
			}
			mendez.GetComponent<Animator>().speed = 1;
		}
	}

	/// <summary>
	/// Returns counts, meters, flags, thresholds and the Mendez interval to their starting values
	/// and stops all tweens. Mendez is not rescheduled, so visits restart only when startMendez is
	/// called again.
	/// </summary>
	public void reset(){
		makeupCount = 0;
		cigaretteCount = 0;
		maskNicky.transform.localScale = new Vector3(5,minMaskScale,1);
		maskPiper.transform.localScale = new Vector3(5,minMaskScale,1);
		maskCrazyeyes.transform.localScale = new Vector3(5,minMaskScale,1);
		piperCount = 0;
		
		nickyAvailable = false;
		crazyeyesAvailable = false;
		piperAvailable = false;

		//Baloes
		escondeBalao(balaoPiper,true);
		escondeBalao(balaoCrazyeyes,true);
		escondeBalao(balaoNicky,true);

		scaleMaskNicky = minMaskScale;
		scaleMaskCrazyeyes = minMaskScale;
		scaleMaskPiper = minMaskScale;
		usingNicky = false;
		nickyLeaving = false;
		usingCrazyeyes = false;
		crazyeyesLeaving = false;
		usingPiper = false;
		iTween.Stop(nicky);
		iTween.Stop(crazyeyes);
		iTween.Stop(piper);
		iTween.Stop(mendez);
		nicky.GetComponent<Animator>().Play("walking");
		crazyeyes.GetComponent<Animator>().Play("walking");
		mendez.GetComponent<Animator>().Play("walking");
		// Passing the current world y keeps each character's height; setupPowerUp also uses that
		// value as z.
		setupPowerUp(crazyeyes, crazyeyes.transform.position.y, false);
		setupPowerUp(nicky, nicky.transform.position.y, false);
		setupPowerUp(piper, piper.transform.position.y, false);
		setupPowerUp(mendez, mendez.transform.position.y, true);
		gamePaused = false;
		mendezOnScreen = false;
		mendezLeaving = false;
		countDownToMendez = false;
		mendezInterval = 0;
		mendezBaseInterval = defaultMendezInterval;
		valueNicky = valueNeededBase;
		valuePiper = valueNeededPiperBase;
		valueCrazyeyes = valueNeededBase;
	}

	/// <summary>
	/// Same sfx-setting check as the menu's sound helper.
	/// </summary>
	private void playSound(AudioClip sound){
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(sound);
		}
	}
}
