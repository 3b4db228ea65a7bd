/*
 * Lays out the in-game HUD and slides it on and off the screen. Start turns screen fractions into
 * world positions for the two dealers, the three power-up characters, the two item buttons and the
 * timer, then parks each item off-screen. openHUD tweens everything in, with staggered delays
 * after baseDelay, and starts the inmates, Mendez and the in-game GUI. closeHUD sends everything
 * back out, returns the dealers to their menu spots and opens the main menu. Start must run first,
 * because the positions and controller references are only set there.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {

	public GameObject timer;
	public GameObject red;
	public GameObject vee;
	public GameObject nicky;
	public GameObject piper;
	public GameObject crazyeyes;

	public GameObject comboText;

	public GameObject cigaretteButton;
	public GameObject makeupButton;

	/// <summary>
	/// Each tracked object has an on-screen and an off-screen world position, both filled in by
	/// Start; the dealers also get a separate menu position.
	/// </summary>
	private Vector3 posTimer;
	private Vector3 posTimerOffScreen;

	private Vector3 posRedGame;
	private Vector3 posRedMenu;
	private Vector3 posRedOffScreen;

	private Vector3 posVeeGame;
	private Vector3 posVeeMenu;
	private Vector3 posVeeOffScreen;

	private Vector3 posNicky;
	private Vector3 posNickyOffScreen;

	private Vector3 posPiper;
	private Vector3 posPiperOffScreen;

	private Vector3 posCrazyEyes;
	private Vector3 posCrazyOffScreen;

	private Vector3 posCigButton;
	private Vector3 posCigButtonOffScreen;

	private Vector3 posMakeButton;
	private Vector3 posMakeButtonOffScreen;

	private InmatesController ic;
	private GameGuiScript gameGUI;
	private MainGuiScript mainGUI;
	private PowerUpsController powerUps;

	/// <summary>
	/// These are screen-pixel margins: dealers are parked one dealersWidth beyond the left or right
	/// edge, and the characters are parked powerupsHeight pixels below the bottom edge.
	/// </summary>
	private float dealersWidth = 250f;
	private float powerupsHeight = 500f;

	private float defaultAspect = 1.77f;

	// Use this for initialization
	void Start () {

		// Red
		posRedOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(-dealersWidth, Screen.height*0.12f, 1));
		
		// Positions are screen fractions converted at depth 1, so they scale with resolution; at
		// 1920 wide, 0.12 puts Red at 230.4 px, while the off-screen spot is at -250 px.
		posRedMenu = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.12f, Screen.height*0.12f, 1));
		// -Screen.height/2 is integer-divided before scaling, so at 1080 high the game position is
		// -405 px, below the bottom edge of the screen.
		posRedGame = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.12f, -Screen.height/2*0.75f, 1));

		red.transform.position = posRedOffScreen;

		// Vee
		posVeeOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + dealersWidth, Screen.height*0.12f, 1));

		posVeeMenu = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.88f, Screen.height*0.12f, 1));
		posVeeGame = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.88f, -Screen.height/2*0.75f, 1));

		vee.transform.position = posVeeOffScreen;

		// Piper
		posPiperOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, -powerupsHeight, 1));
		// The characters rise from 500 px below the screen to 5 px above the bottom edge, at a
		// third, half and two thirds of the width.
		posPiper = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 5, 1));
		
		piper.transform.position = posPiperOffScreen;

		// Nicky
		posNickyOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.33f, -powerupsHeight, 1));
		posNicky = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.33f, 5, 1));

		nicky.transform.position = posNickyOffScreen;

		// Cig Button

		posCigButtonOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.955f, -Screen.height*0.15f, 1));
		posCigButton = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.955f, Screen.height*0.075f, 1));

		cigaretteButton.transform.position = posCigButtonOffScreen;

		// Make Button

		posMakeButtonOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.045f, -Screen.height*0.15f, 1));
		posMakeButton = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.045f, Screen.height*0.075f, 1));

		makeupButton.transform.position = posMakeButtonOffScreen;

		// Crazy Eyes
		posCrazyOffScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.67f, -powerupsHeight, 1));
		posCrazyEyes = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.67f, 5, 1));

		crazyeyes.transform.position = posCrazyOffScreen;

		// Timer
		posTimerOffScreen = new Vector3(-7, 12.5f, 1.0f);
		// The timer uses fixed world coordinates rather than a screen conversion, so it drops
		// about two units from above whatever the resolution.
		posTimer = new Vector3(-7, 10.47f, 1.0f);
		
		timer.transform.position = posTimerOffScreen;

		// Game Objects for function access
		ic = GameObject.Find("Main Scripts").GetComponent<InmatesController>();
		gameGUI = GameObject.Find("Main Scripts").GetComponent<GameGuiScript>();
		mainGUI = GameObject.Find("Main Scripts").GetComponent<MainGuiScript>();
		powerUps = GameObject.Find("Main Scripts").GetComponent<PowerUpsController>();

		// Combo Text
		comboText.ScaleTo(new Vector3(0.2f, 0.2f, 1), 0, 0);
		// Unlike the other items, the text is converted at depth 10; it is centred 80 px below the
		// top.
		comboText.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height-80, 10));
	
	}

	// ========================					
	// Dealers
	// ========================

	public void moveDealersMenu(float baseDelay) {
		// In each of the three dealer moves, Vee follows Red 0.2 s later.
		red.MoveTo(posRedMenu, 0.6f, baseDelay, EaseType.easeOutCirc);
		vee.MoveTo(posVeeMenu, 0.6f, baseDelay + 0.2f, EaseType.easeOutCirc);
	}

	public void moveDealersOffScreen(float baseDelay) {
		red.MoveTo(posRedOffScreen, 0.6f, baseDelay, EaseType.easeOutCirc);
		vee.MoveTo(posVeeOffScreen, 0.6f, baseDelay + 0.2f, EaseType.easeOutCirc);
	}

	public void moveDealersGame(float baseDelay) {
		red.MoveTo(posRedGame, 0.6f, baseDelay, EaseType.easeOutCirc);
		vee.MoveTo(posVeeGame, 0.6f, baseDelay + 0.2f, EaseType.easeOutCirc);
	}

	// ========================					
	// Open and Close
	// ========================
	
	public void openHUD(float baseDelay = 0) {
		// After baseDelay, Nicky, Piper and Crazy Eyes enter in turn, then the makeup button, then
		// the cigarette button and the timer; gameplay starts right away rather than after the
		// tweens.
		moveDealersGame(baseDelay);

		nicky.MoveTo(posNicky, 0.4f, baseDelay + 0.2f, EaseType.easeOutCirc);
		piper.MoveTo(posPiper, 0.4f, baseDelay + 0.4f, EaseType.easeOutCirc);
		crazyeyes.MoveTo(posCrazyEyes, 0.4f, baseDelay + 0.6f, EaseType.easeOutCirc);
		cigaretteButton.MoveTo(posCigButton, 0.4f, baseDelay + 0.8f, EaseType.easeOutCirc);
		makeupButton.MoveTo(posMakeButton, 0.4f, baseDelay + 0.7f, EaseType.easeOutCirc);
		timer.MoveTo(posTimer, 0.4f, baseDelay + 0.8f, EaseType.easeOutCirc);
			
		ic.startInmates();
		powerUps.startMendez();
		gameGUI.openInGameGUI(0);
	}

	public void closeHUD(float baseDelay = 0) {
		// The dealers return to their menu spots 1.2 s after the call whatever baseDelay is, after
		// the other items have started leaving.
		moveDealersMenu(1.2f);

		nicky.MoveTo(posNickyOffScreen, 0.4f, baseDelay + 0.4f, EaseType.easeInCirc);
		piper.MoveTo(posPiperOffScreen, 0.4f, baseDelay + 0.3f, EaseType.easeInCirc);
		crazyeyes.MoveTo(posCrazyOffScreen, 0.4f, baseDelay + 0.2f, EaseType.easeInCirc);
		cigaretteButton.MoveTo(posCigButtonOffScreen, 0.4f, baseDelay + 0.1f, EaseType.easeOutCirc);
		makeupButton.MoveTo(posMakeButtonOffScreen, 0.4f, baseDelay, EaseType.easeOutCirc);
		timer.MoveTo(posTimerOffScreen, 0.4f, baseDelay, EaseType.easeInCirc);
		
		mainGUI.openMenu(1);
	}
}
