/*
 * Runs the in-game overlay: a pause button, score and lives boxes, a pause menu and a game-over
 * panel, all drawn with immediate-mode GUI while gameGuiActive is set. Every widget has an
 * off-screen start rect and an on-screen final rect. iTween ValueTo tweens between them and calls
 * the move* methods each step, which write the *PosAtual rects that OnGUI draws. Update polls
 * ScoreScript every frame and rebuilds the padded display strings and the play timer. When lives
 * reach zero it opens the game-over panel, which saves the run's high score and, once its slide-in
 * finishes, awards any newly reached badges. The menu and panel buttons route to unpause, restart
 * and exit, which reset the shared controllers and the run counters.
 */
using UnityEngine;
using System.Collections.Generic;
using PreviewLabs;
using System;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class GameGuiScript : MonoBehaviour {

	//constantes
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	/// <summary>
	/// Android builds put LINK_ANDROID in the tweet; every other platform gets LINK_IOS.
	/// </summary>
	public const string LINK_ANDROID = "http://bit.ly/1BA4MX9";
	public const string LINK_IOS = "http://bit.ly/1zhqazw";

	//scripts
	private MainGuiScript mGUIScript;
	
	//posicoes atuais
	private Rect pauseBtnPosAtual;
	/// <summary>
	/// Each *PosAtual rect is overwritten by an iTween onupdate callback while its tween runs, and
	/// OnGUI reads it on the next draw.
	/// </summary>
	private Rect pauseMenuPosAtual;
	
	private Rect scorePosAtual;
	private Rect lifePosAtual;
	private Rect gameOverPosAtual;
	
	//script
	private TouchScript touchScript;
	private InmatesController inmatesScript;
	private BgScript bgScript;
	private ScoreScript scoreScript;
	private PowerUpsController powerUpsScript;
	private HiScoresController hiScoreScript;
	private TrophyScript trophyScript;
	
	//vars
	private bool paused = false;
	
	//estilos
	public GUIStyle pauseButtonStyle;
	public GUIStyle pauseBoxStyle;
	/// <summary>
	/// The EN/ES/PT variants are inspector assets; openInGameGUI copies one set into the *Style and
	/// current* fields that OnGUI actually uses.
	/// </summary>
	public GUIStyle backButtonPT;
	public GUIStyle backButtonES;
	public GUIStyle backButtonEN;
	public GUIStyle backButtonStyle;
	public GUIStyle retryButtonPT;
	public GUIStyle retryButtonES;
	public GUIStyle retryButtonEN;
	public GUIStyle retryButtonStyle;
	public GUIStyle exitButtonPT;
	public GUIStyle exitButtonES;
	public GUIStyle exitButtonEN;
	public GUIStyle exitButtonStyle;
	public GUIStyle scoreBoxStyle;
	public GUIStyle lifeBoxStyle;
	public GUIStyle gameOverBGPT;
	public GUIStyle gameOverBGEN;
	public GUIStyle gameOverBGES;
	public GUIStyle btExitGameOverPT;
	public GUIStyle btExitGameOverEN;
	public GUIStyle btExitGameOverES;
	public GUIStyle btRetryGameOverPT;
	public GUIStyle btRetryGameOverEN;
	public GUIStyle btRetryGameOverES;
	public GUIStyle twitterButton;
	public GUIStyle labelStyle;
	public GUIStyle labelShadowStyle;
	public GUIStyle scoreGameOverStyle;
	public GUIStyle contrabandoGameOverStyle;
	public GUIStyle comboGameOverStyle;
	public GUIStyle overlay;
	private GUIStyle currentGameOverBg;
	private GUIStyle currentGameOverExit;
	private GUIStyle currentGameOverRetry;

	public GameObject GameHUD;

	//variaveis de score e tempo de jogo para gameover
	private int highestCombo = 0;

	/// <summary>
	/// Seconds of unpaused play in the current run; restart and exit set it back to zero.
	/// </summary>
	private float duration = 0;
	private bool countTime = false;
	
	//variveis de cena com base na tela de referencia
	private Vector3 scale = new Vector3(1, 1, 1);
	
	//inicio das animacoes
	private Rect pauseBtnPosInicial = new Rect(20, -250, 67, 76);
	/// <summary>
	/// The start rects sit above the screen, so the widgets slide down from the top edge on open
	/// and back up on close.
	/// </summary>
	private Rect pauseBtnPosFinal = new Rect(20, 20, 67, 76);
	
	/// <summary>
	/// Drawn under the screen-centre matrix, so x -168 is half of the 336 width and y -232 is half
	/// of the 464 height, which centres the menu when it is shown.
	/// </summary>
	private Rect pauseMenuPosInicial = new Rect(-168, -1500, 336, 464);
	private Rect pauseMenuPosFinal = new Rect(-168, -232, 336, 464);

	/// <summary>
	/// Drawn under a matrix anchored at the right screen edge. Score runs from -240 to -20, leaving
	/// a 20-unit margin. Lives run from -380 to -260, leaving a 20-unit gap before the score box.
	/// </summary>
	private Rect scorePosInicial = new Rect(-240, -150, 220, 47);
	private Rect scorePosFinal = new Rect(-240, 20, 220, 47);

	private Rect lifePosInicial = new Rect(-380, -150, 120, 47);
	private Rect lifePosFinal = new Rect(-380, 20, 120, 47);

	/// <summary>
	/// Centred the same way as the pause menu: -268 is half the 536 width and -200 is half the 400
	/// height.
	/// </summary>
	private Rect gameOverPosInicial = new Rect(-268, -1500, 536, 400);
	private Rect gameOverPosFinal = new Rect(-268, -200, 536, 400);
	
	/// <summary>
	/// These are rebuilt in Update on every active frame; the literals only cover the frames before
	/// the first Update.
	/// </summary>
	private string scoreString = "000000";
	private string lifeString = "00";
	private string countCigarettes = "0000";
	private string countMakeup = "0000";
	public string durationString = string.Empty;
	
	/// <summary>
	/// isGameOver hides the pause button and HUD boxes and stops pause/unpause from moving the
	/// menu. gameGuiActive gates both OnGUI and Update.
	/// </summary>
	private bool isGameOver = false;
	private bool gameGuiActive = false;

	// sons
	public AudioClip buttonSound;
	public AudioClip pauseSound;
	public AudioClip gameOverSound;

	//badges
	public int numBadgeAvon;
	public int numBadgeLucky;
	public int numBadgeRed;
	public int numBadgeVee;
	public int numBadgeBoth;
	public int numBadgeNicky;
	public int numBadgePiper;

	/// <summary>
	/// Badge icons won during this run, filled by checkBadges and replaced with a fresh list on
	/// restart and exit.
	/// </summary>
	private List<GUIStyle> iconBadges = new List<GUIStyle>();
	private float sizeIcon = 90.0f;

	private string tweetLang = "en";

	//carregando script
	void Start () {		
		// The scene must contain objects named "Bg" and "Main Scripts"; GameObject.Find returns
		// null otherwise, and the GetComponent calls then throw.
		touchScript = gameObject.GetComponent<TouchScript>();
		inmatesScript = gameObject.GetComponent<InmatesController>();
		bgScript = GameObject.Find("Bg").GetComponent<BgScript>();
		scoreScript = GameObject.Find("Main Scripts").GetComponent<ScoreScript>();
		powerUpsScript = GameObject.Find("Main Scripts").GetComponent<PowerUpsController>();
		hiScoreScript = GameObject.Find("Main Scripts").GetComponent<HiScoresController>();
		trophyScript = GameObject.Find("Main Scripts").GetComponent<TrophyScript>();

		// English styles are set here so the game-over styles are never null before openInGameGUI
		// picks a language.
		currentGameOverBg = gameOverBGEN;
		currentGameOverExit = btExitGameOverEN;
		currentGameOverRetry = btRetryGameOverEN;
		
		pauseBtnPosAtual = pauseBtnPosInicial;
		pauseMenuPosAtual = pauseMenuPosInicial;
		scorePosAtual = scorePosInicial;
		lifePosAtual = lifePosInicial;
	}

	void OnApplicationPause(bool pauseStatus) {
		// When the app goes to the background during play, the game pauses itself, so returning to
		// it shows the pause menu instead of live play.
		if(gameGuiActive) {
			if(pauseStatus) {
				pause(0f);
			}
		}
	}
	
	//abrindo gui
	public void openInGameGUI(float baseDelay) {
		gameGuiActive = true;
		// Only scale.x is used later, for both axes, so the layout scales uniformly and keeps its
		// aspect.
		scale = gameObject.GetComponent<MainGuiScript>().getScale();
		
		pauseBtnPosFinal.y = pauseBtnPosFinal.y * 1f;

		touchScript.enabled = true;
		countTime = true;

		GoogleAnalytics.LogScreen("In Game - Playing");

		// The delays stagger the entrances after baseDelay: pause button at 0.2 s, score at 0.4 s,
		// lives at 0.6 s. The "onupdate" strings must match the move* method names.
		iTween.ValueTo(gameObject, iTween.Hash("from", pauseBtnPosInicial, "to", pauseBtnPosFinal, "time", 0.6f, "delay", baseDelay + 0.2f, "onupdate", "movePauseButton", "easetype", iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", scorePosInicial, "to", scorePosFinal, "time", 0.6f, "delay", baseDelay + 0.4f, "onupdate", "moveScore", "easetype", iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", lifePosInicial, "to", lifePosFinal, "time", 0.6f, "delay", baseDelay + 0.6f, "onupdate", "moveLives", "easetype", iTween.EaseType.easeOutQuart));

		// The language is read each time the GUI opens. Any missing or unknown value falls back to
		// English.
		if(PlayerPrefs.GetString("lang") == "en") {
			backButtonStyle = backButtonEN;
			retryButtonStyle = retryButtonEN;
			exitButtonStyle = exitButtonEN;

			currentGameOverBg = gameOverBGEN;
			currentGameOverExit = btExitGameOverEN;
			currentGameOverRetry = btRetryGameOverEN;

			tweetLang = "en";
		} else if(PlayerPrefs.GetString("lang") == "es") {
			backButtonStyle = backButtonES;
			retryButtonStyle = retryButtonES;
			exitButtonStyle = exitButtonES;

			currentGameOverBg = gameOverBGES;
			currentGameOverExit = btExitGameOverES;
			currentGameOverRetry = btRetryGameOverES;

			tweetLang = "es";
		} else if(PlayerPrefs.GetString("lang") == "pt") {
			backButtonStyle = backButtonPT;
			retryButtonStyle = retryButtonPT;
			exitButtonStyle = exitButtonPT;

			currentGameOverBg = gameOverBGPT;
			currentGameOverExit = btExitGameOverPT;
			currentGameOverRetry = btRetryGameOverPT;

			tweetLang = "pt";
		} else {
			backButtonStyle = backButtonEN;
			retryButtonStyle = retryButtonEN;
			exitButtonStyle = exitButtonEN;

			currentGameOverBg = gameOverBGEN;
			currentGameOverExit = btExitGameOverEN;
			currentGameOverRetry = btRetryGameOverEN;

			tweetLang = "en";
		}
	}
	
	//fechando gui
	public void closeInGameGUI(float baseDelay) {
		// The exits run in reverse order (lives at 0.1 s, score at 0.2 s, pause button at 0.3 s),
		// so the pause-button tween finishes last. Its oncomplete turns the GUI off only after
		// every widget has left the screen.
		iTween.ValueTo(gameObject, iTween.Hash("from", pauseBtnPosFinal, "to", pauseBtnPosInicial, "time", 0.6f, "delay", baseDelay + 0.3f, "onupdate", "movePauseButton", "easetype", iTween.EaseType.easeInQuart, "oncomplete", "inactivateGui", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", scorePosFinal, "to", scorePosInicial, "time", 0.6f, "delay", baseDelay + 0.2f, "onupdate", "moveScore", "easetype", iTween.EaseType.easeInQuart));
		iTween.ValueTo(gameObject, iTween.Hash("from", lifePosFinal, "to", lifePosInicial, "time", 0.6f, "delay", baseDelay + 0.1f, "onupdate", "moveLives", "easetype", iTween.EaseType.easeInQuart));

		// The HUD closes at once, without waiting for baseDelay.
		GameHUD.GetComponent<HUDScript>().closeHUD(0);
	}
	
	/// <summary>
	/// Clearing this flag stops OnGUI and Update entirely until openInGameGUI runs again.
	/// </summary>
	void inactivateGui() {
		gameGuiActive = false;
	}
	
	//pausar o jogo
	public void pause(float baseDelay) {
		paused = true;
		// Input and both controllers stop together; unpause reverses the same three in its own
		// order.
		touchScript.enabled = false;
		powerUpsScript.pause();
		inmatesScript.pause();
		
		// On game over the panel is already showing, so pausing only freezes the game and opens no
		// menu.
		if(!isGameOver) {
			GoogleAnalytics.LogScreen("In Game - Paused");
			openMenu(baseDelay);
		}
	}
	
	//abrir menu pausado
	void openMenu(float baseDelay) {
		iTween.ValueTo(gameObject, iTween.Hash("from", pauseMenuPosInicial, "to", pauseMenuPosFinal, "time", 0.6f, "delay", baseDelay, "onupdate", "movePauseMenu", "easetype", iTween.EaseType.easeOutQuart));
	}
	
	//fechar menu pausado
	void closeMenu(float baseDelay) {
		iTween.ValueTo(gameObject, iTween.Hash("from", pauseMenuPosFinal, "to", pauseMenuPosInicial, "time", 0.6f, "delay", baseDelay, "onupdate", "movePauseMenu", "easetype", iTween.EaseType.easeInQuart));
	}
	
	//despausar o jogo
	public void unpause(float baseDelay) {
		paused = false;
		powerUpsScript.unpause();
		touchScript.enabled = true;
		inmatesScript.unpause();
		
		if(!isGameOver) {
			GoogleAnalytics.LogScreen("In Game - Playing");
			closeMenu(baseDelay);
		}
		
	}
	
	//restart o jogo
	public void restart() {
		inmatesScript.reset();

		// When restarting from game over, isGameOver is still true at this point, so unpause does
		// not move the menu; closeGameOver below slides the panel away instead.
		unpause(0f);
		bgScript.setBg();
		scoreScript.reset();
		powerUpsScript.reset();

		powerUpsScript.startMendez();

		countTime = true;
		duration = 0;
		highestCombo = 0;

		// A new list, so badge icons from the previous run disappear from the panel.
		iconBadges = new List<GUIStyle>();

		GoogleAnalytics.LogScreen("In Game - Playing");
		if(isGameOver) {
			GoogleAnalytics.LogEvent("fromGameOver", "Restart");
			isGameOver = false;
			closeGameOver();
		} else {
			GoogleAnalytics.LogEvent("fromPauseMenu", "Restart");
		}
	}

	//exit do jogo
	public void exit() {
		// Leaves through the close tweens instead of unpause, so the widgets slide out while
		// paused is simply cleared.
		inmatesScript.reset();

		paused = false;
		countTime = false;
		duration = 0;
		highestCombo = 0;

		iconBadges = new List<GUIStyle>();

		closeInGameGUI(0);

		touchScript.enabled = false;
		// Calls makeColor on the objects found by name as "vee" and "red"; both must exist in the
		// scene.
		touchScript.makeColor(GameObject.Find("vee"));
		touchScript.makeColor(GameObject.Find("red"));
		bgScript.setBg();
		scoreScript.reset();
		powerUpsScript.reset();

		// Only one of the two panels is open: the game-over panel if the run ended, otherwise the
		// pause menu.
		if(isGameOver) {
			isGameOver = false;
			closeGameOver();
			GoogleAnalytics.LogEvent("fromGameOver", "Exit");
		} else {
			closeMenu(0);
			GoogleAnalytics.LogEvent("fromPauseMenu", "Exit");
		}
	}

	//gui
	void OnGUI() {
		if(gameGuiActive) {
			
			//var
			Matrix4x4 bkpMatrix = GUI.matrix;
			
			//black overlay para pausa
			if(paused) {
				// Drawn before any matrix change, so the overlay covers the full unscaled screen.
				GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, overlay);
			}
			
			//botao de pausar pos escala
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 1), Quaternion.identity, new Vector3(scale.x, scale.x, 1));
			
			//botao para pausar
			if(!isGameOver) {
				// One button toggles pause; it is hidden on game over so only the panel buttons
				// can leave that state.
				if(GUI.Button(pauseBtnPosAtual, string.Empty, pauseButtonStyle)) {
					if(!paused) {
						pause(0f);
					} else {
						unpause(0f);
					}
					playSound(pauseSound);
				}
			}
			
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width, 0, 1), Quaternion.identity, new Vector3(scale.x, scale.x, 1));
			
			//score
			if(!isGameOver) {
				GUI.BeginGroup(scorePosAtual);
				GUI.Box(new Rect(0, 0, scorePosAtual.width, scorePosAtual.height), string.Empty, scoreBoxStyle);
				GUI.Label(new Rect(0, 0, scorePosAtual.width, scorePosAtual.height), scoreString, labelShadowStyle);
				GUI.Label(new Rect(0, 0, scorePosAtual.width, scorePosAtual.height), scoreString, labelStyle);
				GUI.EndGroup();
				
				//lives
				GUI.BeginGroup(lifePosAtual);
				GUI.Box(new Rect(0, 0, lifePosAtual.width, lifePosAtual.height), string.Empty, lifeBoxStyle);
				GUI.Label(new Rect(0, 0, lifePosAtual.width, lifePosAtual.height), lifeString, labelShadowStyle);
				GUI.Label(new Rect(0, 0, lifePosAtual.width, lifePosAtual.height), lifeString, labelStyle);
				GUI.EndGroup();
			}

			// The origin moves to the screen centre, which makes the negative x and y offsets of
			// the menu and panel rects centre them.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height / 2, 1), Quaternion.identity, new Vector3(scale.x, scale.x, 1));
			
			//PAUSE
			GUI.BeginGroup(pauseMenuPosAtual);

			// The menu is drawn every frame even when hidden; it is only out of view because its
			// rect sits at y -1500.
			GUI.Box(new Rect(0, 0, pauseMenuPosFinal.width, pauseMenuPosFinal.height), string.Empty, pauseBoxStyle);
			
			if(GUI.Button(new Rect(13, 35, 310, 100), string.Empty, backButtonStyle)) {
				unpause(0f);
				playSound(buttonSound);
			}
			
			if(GUI.Button(new Rect(13, 175, 310, 100), string.Empty, retryButtonStyle)) {
				restart();
				playSound(buttonSound);
			}
			
			if(GUI.Button(new Rect(13, 315, 310, 100), string.Empty, exitButtonStyle)) {
				exit();
				playSound(buttonSound);
			}

			GUI.EndGroup();
			
			//GAMEOVER
			GUI.BeginGroup(gameOverPosAtual);
			// The game-over panel is always drawn as well and is hidden the same way, by its
			// off-screen rect.
			GUI.Box(new Rect(0, 0, gameOverPosFinal.width, gameOverPosFinal.height), string.Empty, currentGameOverBg);

			// The tweet text is picked by tweetLang, and the platform link is inserted into it.
			if(GUI.Button(new Rect(438, 14, 60, 60), string.Empty, twitterButton)) {
				string linkApp = string.Empty;
				
				if(Application.platform == RuntimePlatform.Android) {
					linkApp = LINK_ANDROID;
				} else {
					linkApp = LINK_IOS;
				}
				
				System.String url_PT = "Fiz " + scoreString + " pontos no jogo do Orange is the New Black: Red vs Vee! Venha jogar também! " + linkApp + " #oitnb #RedvsVee";
				System.String url_EN = "I got " + scoreString + " points in the Orange is the New Black: Red vs Vee game! Come and join me! " + linkApp + " #oitnb #RedvsVee";
				System.String url_ES = "Hice " + scoreString + " puntos en Orange is the New Black: Red vs Vee. Ven a jugar también! " + linkApp + " #oitnb #RedvsVee";
				
				System.String url = string.Empty;
				
				// tweetLang is only ever "en", "es" or "pt", so the final else branch means
				// Portuguese.
				if(tweetLang == "en") {
					url = url_EN;
				} else if(tweetLang == "es") {
					url = url_ES;
				} else {
					url = url_PT;
				}
				
				ShareToTwitter(url);
			}

			// Label sizes reuse the score box's width and height; only the offsets place each
			// statistic on the panel art.
			GUI.Label(new Rect(327, 82, scorePosAtual.width, scorePosAtual.height), scoreString, scoreGameOverStyle);
			GUI.Label(new Rect(330, 132, scorePosAtual.width, scorePosAtual.height), countMakeup, contrabandoGameOverStyle);
			GUI.Label(new Rect(442, 132, scorePosAtual.width, scorePosAtual.height), countCigarettes, contrabandoGameOverStyle);
			GUI.Label(new Rect(306, 179, scorePosAtual.width, scorePosAtual.height), highestCombo.ToString() + "x", comboGameOverStyle);
			GUI.Label(new Rect(306, 229, scorePosAtual.width, scorePosAtual.height), durationString, contrabandoGameOverStyle);

			if(GUI.Button(new Rect(23, 284, 230, 80), string.Empty, currentGameOverExit)) {
				exit();
				playSound(buttonSound);
			}
			
			if(GUI.Button(new Rect(283, 284, 230, 80), string.Empty, currentGameOverRetry)) {
				restart();
				playSound(buttonSound);
			}

			GUI.EndGroup();

			if(iconBadges.Count > 0) {
				// Lays out a row of icons above the panel. With 3 icons: x = -(90*3)/2 + 10*2/2 =
				// -135 + 10 = -125, and the group is 3*100 = 300 wide. Note that 10*(n-1)/2 is
				// integer division.
				float initWidthPos = -(sizeIcon*iconBadges.Count)/2 + (10*(iconBadges.Count - 1)/2);
				// Puts the row above the panel's top edge with a 10-unit gap. With height 400:
				// -200 - 10 - 90 = -300.
				float initHeightPos = -gameOverPosAtual.height/2 - 10 - sizeIcon;
				GUI.BeginGroup(new Rect(initWidthPos, initHeightPos, iconBadges.Count*(sizeIcon + 10), sizeIcon));

				for(int i = 0; i < iconBadges.Count; i++) {
					// A toggle forced to true shows each style in its "on" look and cannot be
					// switched off.
					GUI.Toggle(new Rect(i*(sizeIcon + 10), 0, sizeIcon, sizeIcon), true, string.Empty, iconBadges[i]);
				}
				
				GUI.EndGroup();
			}
			
			//var
			GUI.matrix = bkpMatrix;
		}
	}

	/// <summary>
	/// Both the text and the language are URL-escaped, so spaces, '#' and accented letters survive
	/// in the query string.
	/// </summary>
	private void ShareToTwitter (string textToDisplay) {
		Application.OpenURL(TWITTER_ADDRESS +
		                    "?text=" + WWW.EscapeURL(textToDisplay) +
		                    "&lang=" + WWW.EscapeURL(tweetLang));
	}

	//update do preview na cena
	public void Update () {
		if(gameGuiActive) {
			//score
			int tempScore = scoreScript.getScore();
			
			// Zero-pads the score to six digits, for example 42 becomes "000042". Anything above
			// 999999 is shown as "999999".
			if(tempScore < 10) {
				scoreString = "00000" + tempScore.ToString();
			} else if(tempScore < 100) {
				scoreString = "0000" + tempScore.ToString();
			} else if(tempScore < 1000) {
				scoreString = "000" + tempScore.ToString();
			} else if(tempScore < 10000) {
				scoreString = "00" + tempScore.ToString();
			} else if(tempScore < 100000) {
				scoreString = "0" + tempScore.ToString();
			} else if(tempScore < 1000000) {
				scoreString = tempScore.ToString();
			} else if(tempScore > 999999) {
				scoreString = "999999";
			}
			
			//lives
			int tempLives = scoreScript.getLives();
			
			// Two digits, for example 3 becomes "03".
			if(tempLives < 10) {
				lifeString = "0" + tempLives.ToString();
			} else {
				lifeString = tempLives.ToString();
			}
			
			//cigarettes
			int tempCigarettes = scoreScript.cigarettes;
			
			// Four digits, for example 7 becomes "0007" and 123 becomes "0123".
			if(tempCigarettes < 10) {
				countCigarettes = "000" + tempCigarettes.ToString();
			} else if(tempCigarettes < 100) {
				countCigarettes = "00" + tempCigarettes.ToString();
			} else if(tempCigarettes < 1000) {
				countCigarettes = "0" + tempCigarettes.ToString();
			} else if(tempCigarettes < 10000) {
				countCigarettes = tempCigarettes.ToString();
			} else if(tempCigarettes < 9999) {
				countCigarettes = "9999";
			}
			
			//makeup
			int tempMakeup = scoreScript.makeup;
			
			if(tempMakeup < 10) {
				countMakeup = "000" + tempMakeup.ToString();
			} else if(tempMakeup < 100) {
				countMakeup = "00" + tempMakeup.ToString();
			} else if(tempMakeup < 1000) {
				countMakeup = "0" + tempMakeup.ToString();
			} else if(tempMakeup < 10000) {
				countMakeup = tempMakeup.ToString();
			} else if(tempMakeup < 9999) {
				countMakeup = "9999";
			}
			
			// tempo de jogo
			if(!paused && !isGameOver && countTime) {
				// The timer only runs while the GUI is active and the game is unpaused, not over,
				// and countTime is set.
				duration += Time.deltaTime;

				TimeSpan interval = TimeSpan.FromSeconds(duration);
				// Formats as hours:minutes:seconds, for example 3725.4 s becomes "01:02:05". The
				// seconds are truncated, not rounded.
				durationString = String.Format ("{0:D2}:{1:D2}:{2:D2}", interval.Hours, interval.Minutes, interval.Seconds);
			}

			//gameover
			if(tempLives <= 0 && isGameOver == false) {
				// The flag is set before openGameOver, so the pause it triggers sees isGameOver
				// and opens no menu, and this branch runs only once per run.
				isGameOver = true;
				openGameOver();
			}

			// On Android the Menu key pauses. When paused, Escape resumes, but only outside game
			// over.
			if(Application.platform == RuntimePlatform.Android) {
				if(!paused) {
					if(Input.GetKey(KeyCode.Menu)) {
						pause(0);
					}
				} else {
					if(Input.GetKey(KeyCode.Escape)) {
						if(!isGameOver) {
							unpause(0);
						}
					}
				}
			}
		}
	}
	
	public void updateCombo(int c) {
		// Keeps the run's maximum combo; restart and exit set it back to zero.
		if(c > highestCombo) {
			highestCombo = c;
		}
	}
	
	public void openGameOver() {
		if(PlayerPrefs.GetBool("sfx")) {
			audio.PlayOneShot(gameOverSound);
		}

		countTime = false;
		
		// checkBadges runs as the oncomplete of this slide-in, so any new badge icons appear only
		// after the panel has landed.
		iTween.ValueTo(gameObject, iTween.Hash("from", gameOverPosInicial, "to", gameOverPosFinal, "time", 0.6f, "delay", 0f, "onupdate", "moveGameOver", "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "checkBadges", "oncompletetarget", gameObject));
		
		// The score, lives, contraband counts and duration were all refreshed earlier in this Update.
		hiScoreScript.addScore(new ScoreObject(scoreString, countCigarettes, countMakeup, highestCombo.ToString(), durationString));
		
		// Freezes input and the controllers. Because isGameOver is already true, no pause menu
		// opens over the panel.
		pause(0f);
		GoogleAnalytics.LogScreen("In Game - Game Over");

		//commit dados
		BadgesManager.commitChanges();
	}

	//check badges
	void checkBadges() {
		// Each badge is awarded only once: its trophy_* flag is checked and then set. The
		// thresholds are the inspector-set numBadge* values compared with the stored totals.
		if(!PlayerPrefs.GetBool("trophy_avon") && PlayerPrefs.GetInt("maquiagem_entregue") >= numBadgeAvon) {
			PlayerPrefs.SetBool("trophy_avon", true);
			iconBadges.Add(trophyScript.iconAvon);
		}
		if(!PlayerPrefs.GetBool("trophy_lucky") && PlayerPrefs.GetInt("cigarro_entregue") >= numBadgeLucky) {
			PlayerPrefs.SetBool("trophy_lucky", true);
			iconBadges.Add(trophyScript.iconLucky);
		}
		if(!PlayerPrefs.GetBool("trophy_red") && PlayerPrefs.GetInt("red_score") >= numBadgeRed) {
			PlayerPrefs.SetBool("trophy_red", true);
			iconBadges.Add(trophyScript.iconRed);
		}
		if(!PlayerPrefs.GetBool("trophy_vee") && PlayerPrefs.GetInt("vee_score") >= numBadgeVee) {
			PlayerPrefs.SetBool("trophy_vee", true);
			iconBadges.Add(trophyScript.iconVee);
		}
		if(!PlayerPrefs.GetBool("trophy_both") && PlayerPrefs.GetInt("both_score") >= numBadgeBoth) {
			PlayerPrefs.SetBool("trophy_both", true);
			iconBadges.Add(trophyScript.iconBoth);
		}
		if(!PlayerPrefs.GetBool("trophy_nicky") && PlayerPrefs.GetInt("nicky_used") >= numBadgeNicky) {
			PlayerPrefs.SetBool("trophy_nicky", true);
			iconBadges.Add(trophyScript.iconNicky);
		}
		if(!PlayerPrefs.GetBool("trophy_piper") && PlayerPrefs.GetInt("piper_used") >= numBadgePiper) {
			PlayerPrefs.SetBool("trophy_piper", true);
			iconBadges.Add(trophyScript.iconPiper);
		}
		// Persists the new trophy flags right away, so a badge is not awarded a second time after
		// a restart.
		PlayerPrefs.Flush();
	}
	
	public void closeGameOver() {
		// The slide-out has no oncomplete callback; the panel simply stays parked off-screen.
		iTween.ValueTo(gameObject, iTween.Hash("from", gameOverPosFinal, "to", gameOverPosInicial, "time", 0.6f, "delay", 0f, "onupdate", "moveGameOver", "easetype", iTween.EaseType.easeInQuart));
	}
	
	//-------------------------
	//MOVER AS POSICOES ATUAIS
	//-------------------------
	void movePauseButton(Rect r) {
		// iTween calls these methods by name each tween step with the interpolated Rect; renaming
		// one breaks the tween that refers to it.
		pauseBtnPosAtual = r;
	}
	void moveScore(Rect r) {
		scorePosAtual = r;
	}
	void moveLives(Rect r) {
		lifePosAtual = r;
	}
	
	void movePauseMenu(Rect r) {
		pauseMenuPosAtual = r;
	}
	
	void moveGameOver(Rect r) {
		gameOverPosAtual = r;
	}
	
	//sound
	void playSound(AudioClip sound) {
		// Sound effects play only when the stored "sfx" preference is true.
		if(PlayerPrefs.GetBool("sfx")) {
			audio.PlayOneShot(sound);
		}
	}
	
}
