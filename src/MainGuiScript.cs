/*
 * Runs the main menu. Start works out a GUI scale from the screen size, then openMenu tweens the
 * logo and four buttons into view and picks the play button for the stored language. OnGUI draws
 * the buttons only while mainGuiActive is set, using rectangles that the iTween onupdate callbacks
 * (movePlayButton and the others) overwrite on each frame. A button press plays a sound and calls
 * closeMenu, which tweens everything back out; when the logo tween completes, closeNextAction
 * clears mainGuiActive and opens the HUD, settings, trophy or tutorial component.
 */
using UnityEngine;

public class MainGuiScript : MonoBehaviour {

	public GameObject logo;

	private Vector3 scale;

	// Animation Variables -----------------------------------------
	private float originalWidth = 1280f;  // define here the original resolution
	private float originalHeight = 720f; // you can also get this values
	// from Screen.width and Screen.height at Start
	public float posLogoMenu = 10.2f;
	public float posLogoOut = 15f;
	/// <summary>
	/// Rects that OnGUI actually draws, overwritten by the move*Button onupdate callbacks while a
	/// tween runs.
	/// </summary>
	private Rect playBtnPosAtual;
	private Rect configBtnPosAtual;
	private Rect rankBtnPosAtual;
	private Rect tutBtnPosAtual;
	/// <summary>
	/// Start and end rects are in the GUI matrix space set in OnGUI, where x is measured from the
	/// screen centre; x -155 with width 310 centres the play button.
	/// </summary>
	private Rect playBtnPosInicial = new Rect(-155, 250, 310f, 100f);
	private Rect playBtnPosFinal = new Rect(-155, 0, 310f, 100f);
	private Rect configBtnPosInicial = new Rect(-252, 150, 67f, 76f);
	private Rect configBtnPosFinal = new Rect(-252, 24, 67f, 76f);
	private Rect rankBtnPosInicial = new Rect(185, 150, 67f, 76f);
	private Rect rankBtnPosFinal = new Rect(185, 24, 67f, 76f);
	private Rect tutBtnPosInicial = new Rect(-103f, 400f, 206f, 56f);
	private Rect tutBtnPosFinal = new Rect(-103f, 125f, 206f, 56f);

	/// <summary>
	/// Blocks the Android back-key quit while a close is running; closeMenu clears it, and only the
	/// logo's open tween sets it again, through toggleCanQuit.
	/// </summary>
	private bool canQuit = true;

	public GameObject GameHUD;
	public GUIStyle playButtonPT;
	public GUIStyle playButtonES;
	public GUIStyle playButtonEN;
	/// <summary>
	/// Chosen in openMenu from the stored language, so it is refreshed every time the menu opens.
	/// </summary>
	private GUIStyle currentPlayButton;

	public GUIStyle configButtonStyle;
	public GUIStyle rankButtonStyle;
	public GUIStyle tutorialButtonStyle;
	public GUIStyle overlay;

	public AudioClip buttonSound;
	public AudioClip startSound;

	private SettingsScript config;
	private TrophyScript trophy;
	private TutorialScript tutorial;

	/// <summary>
	/// Gates both OnGUI drawing and the back-key quit; it is true from openMenu until
	/// closeNextAction runs.
	/// </summary>
	private bool mainGuiActive;

	// Use this for initialization
	void Start () {
        // Per-axis ratio against the reference resolution, e.g. 640x360 gives 0.5 and 0.5.
        scale = new Vector3(Screen.width / originalWidth, Screen.height / originalHeight, 1.0f);
        // On iPhone screens under 6 inches diagonal, 0.18 is added to both axes so the buttons
        // come out larger.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            float macValue = 0.18f;
            float inches = getScreenInches();
            if (inches < 6)
            {
                scale.x = scale.x + macValue;
                scale.y = scale.y + macValue;
            }
        }
        // The clamp keeps buttons from shrinking below half size, e.g. a 480-wide screen gives
        // 0.375, which is raised to 0.5.
        if (scale.x < 0.5f)
        {
            scale.x = 0.5f;
        }
        if (scale.y < 0.5f)
        {
            scale.y = 0.5f;
        }

		// These start y values are pushed further down by half the screen height plus 250, so the
		// buttons begin out of view whatever the height; the tutorial button keeps its fixed
		// start.
		playBtnPosInicial.y = Screen.height/2 + 250;
		configBtnPosInicial.y = Screen.height/2 + 250;
		rankBtnPosInicial.y = Screen.height/2 + 250;

		// Current rects begin at the hidden positions so nothing shows in place before the delayed
		// open tweens start.
		playBtnPosAtual = playBtnPosInicial;
		configBtnPosAtual = configBtnPosInicial;
		rankBtnPosAtual = rankBtnPosInicial;

		// openMenu doesn't use the components looked up below, so calling it before they are
		// fetched works.
		openMenu(0);

		config = gameObject.GetComponent<SettingsScript>();
		trophy = gameObject.GetComponent<TrophyScript>();
		tutorial = gameObject.GetComponent<TutorialScript>();

		// Background music on the attached AudioSource plays only if the music setting is on.
		if(PreviewLabs.PlayerPrefs.GetBool("music")){
			audio.Play();
		} 
	}

	/// <summary>
	/// Staggers the entrance: logo at baseDelay+0.5 s, HUD dealers at +0.8, then the play, config,
	/// rank and tutorial buttons at +1.0, +1.2, +1.4 and +1.6 s. Only the logo tween's completion
	/// turns quitting back on.
	/// </summary>
	public void openMenu(float baseDelay){
		mainGuiActive = true;
		iTween.MoveTo(logo , iTween.Hash("y", posLogoMenu,"time", 0.6f, "delay", baseDelay + 0.5f,"easetype", iTween.EaseType.easeOutQuart,"oncomplete", "toggleCanQuit", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", playBtnPosInicial, "to", playBtnPosFinal, "time", 0.6f, "delay", baseDelay + 1f,"onupdate", "movePlayButton" , "easetype", iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", configBtnPosInicial, "to", configBtnPosFinal, "time", 0.5f, "delay", baseDelay + 1.2f ,"onupdate", "moveConfigButton" , "easetype", iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", rankBtnPosInicial, "to", rankBtnPosFinal, "time", 0.5f, "delay", baseDelay + 1.4f ,"onupdate", "moveRankButton" , "easetype", iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", tutBtnPosInicial, "to", tutBtnPosFinal, "time", 0.5f, "delay", baseDelay + 1.6f ,"onupdate", "moveTutButton" , "easetype", iTween.EaseType.easeOutQuart));

		// Any language other than en, es or pt, including an unset one, falls back to the English
		// button.
		if(PreviewLabs.PlayerPrefs.GetString("lang") == "en"){
			currentPlayButton = playButtonEN;
		}else if(PreviewLabs.PlayerPrefs.GetString("lang") == "es"){
			currentPlayButton = playButtonES;
		}else if(PreviewLabs.PlayerPrefs.GetString("lang") == "pt"){
			currentPlayButton = playButtonPT;
		}else{
			currentPlayButton = playButtonEN;
		}

		GameHUD.GetComponent<HUDScript>().moveDealersMenu(baseDelay + 0.8f);
		GoogleAnalytics.LogScreen ("Main Menu");
	}

	/// <summary>
	/// Called by iTween as the oncomplete of the logo's open tween.
	/// </summary>
	private void toggleCanQuit(){
		this.canQuit = true;
	}

	/// <summary>
	/// GUI.matrix is replaced so the rects are laid out around a point at the horizontal centre and
	/// 65% down the screen, then it is restored so other OnGUI code is unaffected.
	/// </summary>
	void OnGUI(){
		if(mainGuiActive){
			Matrix4x4 backupMatrix = GUI.matrix;
			// Only scale.x is used for both axes, which keeps the buttons' aspect ratio; scale.y
			// is not applied here.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height * 0.65f, 0), Quaternion.identity, new Vector3(scale.x, scale.x, 1.0f));
			if (GUI.Button(playBtnPosAtual, string.Empty, currentPlayButton)) {
				openGame();
				playSound(startSound);
			}
			
			if (GUI.Button(configBtnPosAtual, string.Empty, configButtonStyle)) {
				openConfig();
				playSound(buttonSound);
			}
			
			if (GUI.Button(rankBtnPosAtual, string.Empty, rankButtonStyle)) {
				playSound(buttonSound);
				openTrophy();
			}

			if (GUI.Button(tutBtnPosAtual, string.Empty, tutorialButtonStyle)) {
				playSound(buttonSound);
				openTutorial();
			}

			GUI.matrix = backupMatrix;
		}
	}


	void openGame(){
		closeMenu(0, "game");
	}

	void openConfig(){
		closeMenu(0, "config");
	}

	void openTrophy(){
		closeMenu(0, "trophy");
	}

	void openTutorial(){
		closeMenu(0, "tutorial");
	}

	/// <summary>
	/// Reverses openMenu: the tutorial button leaves first and the logo last (delays 0.0 to 0.4 s),
	/// and the logo's oncomplete passes nextAction to closeNextAction, so the next screen opens
	/// about 1 s later. mainGuiActive stays true until then, so the buttons stay drawn while they
	/// slide out.
	/// </summary>
	public void closeMenu(float baseDelay, string nextAction){
		this.canQuit = false;
		iTween.MoveTo(logo , iTween.Hash("y", posLogoOut,"time", 0.6f, "delay", baseDelay + 0.4f,"easetype", iTween.EaseType.easeInQuart,"oncomplete", "closeNextAction","oncompleteparams",nextAction, "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", playBtnPosFinal, "to", playBtnPosInicial, "time", 0.6f, "delay", baseDelay +0.3f,"onupdate", "movePlayButton" , "easetype", iTween.EaseType.easeInQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", configBtnPosFinal, "to", configBtnPosInicial, "time", 0.5f, "delay", baseDelay +0.2f ,"onupdate", "moveConfigButton" , "easetype", iTween.EaseType.easeInQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", rankBtnPosFinal, "to", rankBtnPosInicial, "time", 0.5f, "delay", baseDelay +0.1f ,"onupdate", "moveRankButton" , "easetype", iTween.EaseType.easeInQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", tutBtnPosFinal, "to", tutBtnPosInicial, "time", 0.6f, "delay", baseDelay +0.0f ,"onupdate", "moveTutButton" , "easetype", iTween.EaseType.easeInQuart));
	}

	/// <summary>
	/// Runs once the menu has left. "game" goes through the tutorial first while the tutorial flag
	/// is set, otherwise straight to the HUD after 0.5 s; unknown actions only log.
	/// </summary>
	void closeNextAction(string action){
		mainGuiActive = false;
		switch(action){
			case "game":
				if(!PreviewLabs.PlayerPrefs.GetBool("tutorial")){
					GameHUD.GetComponent<HUDScript>().openHUD(0.5f);
				}else{
					tutorial.openTutorial(0, false, true);
				}
				break;
			case "config":
				config.openConfig(0);
				break;
			case "trophy":
				trophy.openTrophy(0);
				break;
			case "tutorial":
				tutorial.openTutorial(0, true, false);
				break;
			default:
				Debug.Log ("No Action");
				break;
		}
	}

	/// <summary>
	/// iTween ValueTo onupdate target; it receives the interpolated Rect on each frame.
	/// </summary>
	void movePlayButton(Rect r){
		playBtnPosAtual = r;
	}

	void moveConfigButton(Rect r){
		configBtnPosAtual = r;
	}

	void moveRankButton(Rect r){
		rankBtnPosAtual = r;
	}

	void moveTutButton(Rect r){
		tutBtnPosAtual = r;
	}

	
	/// <summary>
	/// Returns the clamped scale computed in Start; before Start runs it is a zero vector.
	/// </summary>
	public Vector3 getScale(){
		return scale;	
	}

	/// <summary>
	/// Sound effects play only when the sfx setting is on; PlayOneShot lets them overlap the music
	/// on the same source.
	/// </summary>
	private void playSound(AudioClip sound){
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(sound);
		}
	}

	void OnApplicationQuit(){
		GoogleAnalytics.EndSession ();
	}

	void Update(){
		// The Android back key quits only from the idle main menu, never while a close is running.
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyDown(KeyCode.Escape) && mainGuiActive && canQuit){
				Application.Quit();
				return;
			}
		}

		// Space saves a screenshot at twice the screen resolution, named with the seconds elapsed
		// since the fixed DateTime below.
		if(Input.GetKeyDown(KeyCode.Space)){
			System.DateTime unixEpoch = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
			System.TimeSpan tempo = System.DateTime.UtcNow - unixEpoch;
			
			Application.CaptureScreenshot("Screenshot-"+tempo.TotalSeconds+".png", 2);
		}
	}

    /// <summary>
    /// Diagonal in inches is sqrt(w²+h²)/dpi, e.g. 1136x640 at 326 dpi gives about 4.0. Screen.dpi
    /// is 0 when unknown, which makes this infinite, so the small-screen bonus is not applied.
    /// </summary>
    private float getScreenInches()
    {
        float width = Screen.width * Screen.width;
        float height = Screen.height * Screen.height;
        float size = width + height;
        size = Mathf.Sqrt(size);
        float inch = size / Screen.dpi;
        return inch;
    }
}
