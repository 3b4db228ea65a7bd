/*
 * Shows a slide-in panel with two tabs: a ranked list of high scores, and a list of trophies shown
 * as locked or unlocked from stored preferences. openTrophy starts iTween value tweens whose
 * onupdate callbacks, moveTrophy and moveSetaTrophyButton, write the current panel and back-button
 * rects that OnGUI draws each frame while trophyGuiActive is set. closeTrophy plays the tweens in
 * reverse and clears trophyGuiActive only from the panel tween's completion callback, so the panel
 * keeps drawing while it leaves. Update refreshes the score list from the HiScoresController on
 * the same object and turns a touch drag over the panel into scrolling of the one scrollPosition
 * that both tabs share.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyScript : MonoBehaviour {
	
	public GUIStyle bgStyle;
	/// <summary>
	/// Set only by moveTrophy while a tween runs. OnGUI draws the panel group here with the origin
	/// at the screen centre, so x -215 with width 429 centres the panel horizontally.
	/// </summary>
	private Rect trophyPosAtual;
	
	//posicoes do vai/volta do trofeu
	private Rect trophyPosInicial = new Rect(-215,-1500,429,516);
	/// <summary>
	/// The start rect sits at y -1500, far above the centred origin, so the panel slides down from
	/// off screen. The final rect at y -258 with height 516 centres it vertically.
	/// </summary>
	private Rect trophyPosFinal = new Rect(-215,-258,429,516);
	
	public GUIStyle backButtonStyle;
	/// <summary>
	/// Animated like the panel, but drawn under a matrix with no offset, so these rects are
	/// measured from the top-left corner; y -250 keeps the button above the screen.
	/// </summary>
	private Rect setaBtnPosAtual;
	
	//posicoes do vai/volta do botao de fechar
	private Rect setaBtnPosInicial = new Rect(20,-250,67,76);
	private Rect setaBtnPosFinal = new Rect(20,20,67,76);
	
	public GUIStyle boxStyle;
	
	//caixa da area de conteudo
	private Rect boxTrophy = new Rect(30,100,372,359);
	
	//scroll region
	private Rect scrollBox = new Rect(45,117,345,320);
	/// <summary>
	/// Shared by both tabs. onTrocaSecao resets it to zero when the tab changes, so the new list
	/// opens at its top.
	/// </summary>
	private Vector2 scrollPosition = Vector2.zero;
	
	public GUIStyle scoreBoxStyle;
	
	//dimensoes dos box
	private Rect scoreBox = new Rect(0,0,337,165);
	public GUISkin scrollBarSkin;
	/// <summary>
	/// Replaced every frame from the HiScoresController while the panel is active; its Count sets
	/// the scroll content height.
	/// </summary>
	private List<ScoreObject> scoreList;
	public GUIStyle botaoPontuacoesStyleEN;
	public GUIStyle botaoPontuacoesStyleES;
	public GUIStyle botaoPontuacoesStylePT;
	public GUIStyle botaoTrofeusStyleEN;
	public GUIStyle botaoTrofeusStyleES;
	public GUIStyle botaoTrofeusStylePT;
	/// <summary>
	/// Chosen from the language-specific styles in openTrophy; OnGUI draws the tab toggles with
	/// these.
	/// </summary>
	private GUIStyle botaoPontuacoesStyle;
	private GUIStyle botaoTrofeusStyle;
	
	public GUIStyle iconAvon;
	public GUIStyle iconLucky;
	public GUIStyle iconPiper;
	public GUIStyle iconCuffs;
	public GUIStyle iconBoth;
	public GUIStyle iconNicky;
	public GUIStyle iconRed;
	public GUIStyle iconVee;
	
	public Texture bgTrofeu;
	public GUIStyle titleTrophyStyle;
	public GUIStyle textTrophyStyle;
	
	/// <summary>
	/// Filled once in Start. Each entry's slug forms the preference key trophy_ plus slug, which
	/// decides whether it is drawn unlocked.
	/// </summary>
	private List<TrophyObject> trophyList = new List<TrophyObject>();
	private Rect trophyRect = new Rect(0,0,337,248);
	
	/// <summary>
	/// Title shown for a locked trophy, set per language in openTrophy.
	/// </summary>
	private string lockedString = string.Empty;
		
	//muda de secao
	private bool botaoPontuacoes = true;
	private bool botaoTrofeus = false;
	/// <summary>
	/// Selected tab, compared by string in OnGUI. It keeps its value after the panel closes, so
	/// reopening shows and logs the last tab used.
	/// </summary>
	private string secaoAtual = "pontuacoes";
	
	private Vector2 touchPoint = new Vector2();
	/// <summary>
	/// True from a touch that begins over the panel until that touch ends; only then do Moved
	/// phases scroll the list.
	/// </summary>
	private bool touchInsideScrollView = false;
	
	
	//styles pro score
	public GUIStyle posScoreStyle;
	public GUIStyle scoreStyle;
	public GUIStyle contrabandStyle;
	public GUIStyle comboStyle;
	public GUIStyle timeStyle;
	
	/// <summary>
	/// Raised by a tab toggle in OnGUI and consumed by onTrocaSecao in the same OnGUI pass.
	/// </summary>
	private bool trocouSecao = false;
	
	//scale
	private Vector3 scale = new Vector3(1f,1f,1f);
	
	public AudioClip buttonSound;
	
	//referencia ao script da hiscore
	HiScoresController hiScoreScript;
	MainGuiScript mainGUI;
	
	//se o gui ta ativo
	private bool trophyGuiActive = false;
	/// <summary>
	/// Makes repeat close requests return at once until openTrophy clears it, so a back key and a
	/// button press close together start one exit animation.
	/// </summary>
	private bool trophyGuiClosing = false;
	
	//skin vazia das listas
	private GUISkin scrollSkin;
	
	
	// Use this for initialization
	void Start () {
		
		// HiScoresController is taken from this same object; the MainGuiScript used to reopen the
		// menu is looked up on the object named Main Scripts.
		hiScoreScript = gameObject.GetComponent<HiScoresController>();
		mainGUI = GameObject.Find("Main Scripts").GetComponent<MainGuiScript>();
		
		scoreList = new List<ScoreObject>();
		// OnGUI swaps this skin in only around the scroll views and then puts the original skin
		// back.
		scrollSkin = ScriptableObject.CreateInstance<GUISkin>();
		
		// Each trophy takes a slug, an icon style, a title and a TextObject with three localized
		// descriptions, which OnGUI reads back through getText with the stored lang value. List
		// order is display order.
		trophyList.Add (new TrophyObject("avon", iconAvon, "Avon Calling", new TextObject(new Rect(),"1000 makeup delivered. Inmates have just elected you as The Makeup Queen.",
																							"1000 cosméticos repartidos. Las reclusas acaban de elegirte como la Reina del Maquillaje.",
																							"São 1000 cosméticos entregues. As detentas acabam de te eleger a Rainha da Maquiagem.")));
		trophyList.Add (new TrophyObject("lucky", iconLucky, "Miss Lucky Strike", new TextObject(new Rect(),"1500 cigarettes delivered. Inmates have just elected you as The Tobacco Queen.",
																							"1500 cigarrillos repartidos. Las reclusas acaban de elegirte como la Reina del Tabaco.",
																							"São 1500 cigarros entregues. As detentas acabam de te eleger a Rainha do Tabaco.")));
		trophyList.Add (new TrophyObject("red", iconRed, "Red's Best Girl", new TextObject(new Rect(),"You are the best smuggler of Red’s family and you scored 25000 points for her. Congratulations (and don’t complain about the food)!",
																								"Fuiste elegida como la mejor contrabandista de la pandilla de Red y lo hizo 25000 puntos para ella. ¡Enhorabuena (y no te quejes de la comida)!",
																								"Você foi eleita a melhor contrabandista da Red e marcou 25000 pontos pra ela. Parabéns (e não reclame da comida)!")));
		trophyList.Add (new TrophyObject("vee", iconVee, "Vee's Best Girl", new TextObject(new Rect(),"You are the best smuggler of Vee’s gang and you scored 50000 points for her. Congrats (and watch your back)!",
																								"Fuiste elegida como la mejor contrabandista de la pandilla de Vee y lo hizo 50000 puntos para ella. ¡Enhorabuena (ten cuidado)!",
																								"Você foi eleita a melhor contrabandista da turma da Vee e marcou 50000 pontos pra ela. Parabéns (e abra o olho)!")));
		trophyList.Add (new TrophyObject("both", iconBoth, "Best of both", new TextObject(new Rect(),"You’ve scored 150000 points! Very few inmates have the same skills as you. Congrats!",
																				"¡Enhorabuena! Lograste hacer 150000 puntos en el partido! Poquísimas reclusas tienen la misma habilidad.",
																				"Você bateu a marca de 150000 pontos no jogo! Pouquíssimas detentas tem a mesma habilidade. Parabéns!")));
		trophyList.Add (new TrophyObject("nicky", iconNicky, "Finger Friend", new TextObject(new Rect(),"Congratulations! You know how to manipulate the inmates! Nicky was unlocked 20 times.",
																										"¡Enhorabuena! ¡Sabes muy bien cómo manipularles a las reclusas! Nicky ha sido desbloqueada 20 veces.",
																										"Parabéns! Você sabe muito bem como manipular as detentas! A Nick foi desbloqueada 20 vezes.")));
		trophyList.Add (new TrophyObject("piper", iconPiper, "Best Frenemie Forever", new TextObject(new Rect(),"Piper’s been unlocked 50 times! You know how to distract the cops and even though the other inmates don’t like you, they are really pleased.",
																									"¡Piper ha sido desbloqueada 50 veces! Sabes muy bien cómo distraer a los guardias y, a pesar de que no les gustes a todas las reclusas, están ellas muy agradecidas por ello.",
																									"A Piper foi desbloqueada 50 vezes! Você sabe bem como distrair os guardas e, por mais que nem todas as detentas vão com a sua cara, elas ficam muito agradecidas por isso.")));
	}
	
	// Update is called once per frame
	void Update () {
		if(trophyGuiActive){
			// Pulled every frame while open, so a newly saved score appears without reopening.
			scoreList = hiScoreScript.getScoreList();
			
			//botao de voltar apertado
			if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
				// The Android back key closes the panel like the on-screen button. Returning skips
				// the touch handling for this frame.
				closeTrophy(0);
				playSound(buttonSound);
				return;
			}
		}
		
		// Only the first touch is read. It counts as inside when it begins within a rect of the
		// panel's size centred on the screen, in touch coordinates.
		if (Input.touchCount > 0){		
			Touch tempTouch = Input.touches[0];	
		
			if(tempTouch.phase == TouchPhase.Began){
				if(trophyGuiActive && tempTouch.position.x > Screen.width/2-trophyPosAtual.width/2 && tempTouch.position.x < Screen.width/2+trophyPosAtual.width/2 && tempTouch.position.y > Screen.height/2-trophyPosAtual.height/2 && tempTouch.position.y < Screen.height/2+trophyPosAtual.height/2){
					Debug.Log("tap");
					touchInsideScrollView = true;
				}
			}
			else if(tempTouch.phase == TouchPhase.Ended){
				if(touchInsideScrollView){
					touchInsideScrollView=false;
				}
			}
			if(touchInsideScrollView){
				if(tempTouch.phase == TouchPhase.Moved){
					// Touch y grows upward, so dragging a finger up gives a positive delta and
					// raises scrollPosition.y, moving the content up. The factor 3 turns a
					// 10-pixel drag into 30 pixels of scroll.
					scrollPosition.y += tempTouch.deltaPosition.y*3;
				}
			}
		}
	}
	
	void OnGUI(){
		if(trophyGuiActive){
		
			// The previous matrix is saved and restored at the end so other OnGUI code is not
			// drawn with this scale and offset.
			Matrix4x4 backupMatrix = GUI.matrix;
			// Scale only, with the origin at the top-left corner, for the back button. scale.x is
			// used on both axes so the layout keeps its proportions.
			GUI.matrix = Matrix4x4.TRS(new Vector3 (0f,0f,1f), Quaternion.identity, new Vector3 (scale.x,scale.x, 1f));
		
			//botao de voltar
			if(GUI.Button(setaBtnPosAtual, string.Empty, backButtonStyle)){
				closeTrophy(0);
				playSound(buttonSound);
			}
			
			// Moves the origin to the screen centre for the panel, so its rects are offsets from
			// the centre.
			GUI.matrix = Matrix4x4.TRS(new Vector3 (Screen.width/2,Screen.height/2, 1f), Quaternion.identity, new Vector3 (scale.x,scale.x, 1f));
			
			GUI.BeginGroup(trophyPosAtual);
			
			// Inside the group, coordinates start at the panel's top-left corner, so this
			// background fills the whole panel.
			GUI.Box(new Rect(0,0,trophyPosAtual.width,trophyPosAtual.height), string.Empty, bgStyle);
			
			//box de conteudo
			GUI.Box(boxTrophy, string.Empty, boxStyle);
			
			//botao "pontuacoes"
			if(GUI.Toggle(new Rect(30,54,175,51), botaoPontuacoes, string.Empty, botaoPontuacoesStyle)){
				// GUI.Toggle returns its state flipped only when clicked. While this tab is active
				// it returns true every frame, and these checks make that harmless. A click on the
				// active tab returns false and leaves it selected, so the two toggles act as radio
				// buttons.
				if(!botaoPontuacoes){
					botaoPontuacoes = true;
				}
				if(botaoTrofeus){
					botaoTrofeus = false;
				}
				if(secaoAtual!="pontuacoes"){
					secaoAtual = "pontuacoes";
					trocouSecao = true;
				}
			}
			
			//botao "trofeus"
			if(GUI.Toggle(new Rect(207,54,130,51), botaoTrofeus, string.Empty, botaoTrofeusStyle)){
				if(botaoPontuacoes){
					botaoPontuacoes = false;
				}
				if(!botaoTrofeus){
					botaoTrofeus = true;
				}
				if(secaoAtual!="trofeus"){
					secaoAtual = "trofeus";
					trocouSecao = true;
				}
			}	
			// Runs after both toggles so a switch made in this pass logs the new screen and resets
			// the scroll at once.
			onTrocaSecao();
			
			
			// Saved before the scroll view so each branch can restore it after EndScrollView.
			GUISkin originalSkin = GUI.skin;
			GUI.skin = scrollSkin;
			
			if(secaoAtual=="pontuacoes"){
				
				// Content height is one 165-pixel box plus a 3-pixel gap per score. For example, 3
				// scores give 504, more than the 320-pixel view, so it scrolls. With no scores it
				// is 0 and no rows are drawn.
				scrollPosition = GUI.BeginScrollView(scrollBox, scrollPosition, new Rect(0,0,scrollBox.width,scoreList.Count*(scoreBox.height+3)));
								
				for(int i=0;i<scoreList.Count;i++){
					//box da pontuacao
					GUI.BeginGroup(new Rect(3,i*(scoreBox.height+3),scoreBox.width,scoreBox.height));
					
					GUI.Box(scoreBox, string.Empty, scoreBoxStyle);
				   	// Rank is the list index plus one, so the order returned by the
				   	// HiScoresController is the ranking shown.
				   	GUI.Label (new Rect(19, 65, 75, 35), "#"+(i+1), posScoreStyle);
					GUI.Label (new Rect(0, 12, 325, 35), scoreList[i].getScore(), scoreStyle);
					GUI.Label (new Rect(0, 50, 216, 25), scoreList[i].getCigs(), contrabandStyle);
					GUI.Label (new Rect(0, 50, 325, 25), scoreList[i].getMakes(), contrabandStyle);
					GUI.Label (new Rect(0, 90, 325, 25), scoreList[i].getCombo()+"x COMBO", comboStyle);
					GUI.Label (new Rect(0, 125, 325, 25), scoreList[i].getTime(), timeStyle);
					
					GUI.EndGroup();
				}
				
				GUI.EndScrollView();
				GUI.skin = originalSkin;
				
			}else{
				
				// Each trophy row is 248 pixels plus a 3-pixel gap, so the 7 trophies from Start
				// give 1757 pixels of content.
				scrollPosition = GUI.BeginScrollView(scrollBox, scrollPosition, new Rect(0,0,scrollBox.width,trophyList.Count*(trophyRect.height+3)));
				
				// For each trophy, the unlock flag is read from preferences. The icon is drawn as
				// a toggle set to that flag, so its style's on and off looks mark the state, and
				// its return value is discarded so taps change nothing. A locked trophy shows
				// lockedString as its title and no text.
				for(int i=0;i<trophyList.Count;i++){
					//box do troféu
					GUI.BeginGroup(new Rect(3,i*(trophyRect.height+3),trophyRect.width,trophyRect.height));
					
					//img do box
					GUI.DrawTexture(trophyRect, bgTrofeu);
					
					//grafico
					GUI.Toggle(new Rect(121,18,91,90), PreviewLabs.PlayerPrefs.GetBool("trophy_"+trophyList[i].getSlug()), string.Empty, trophyList[i].getIcon());
					
					//titulo
					GUI.Label (new Rect(11, 119, 313, 14), PreviewLabs.PlayerPrefs.GetBool("trophy_"+trophyList[i].getSlug()) ? trophyList[i].getTitle() : lockedString, titleTrophyStyle);
					
					//texto
					GUI.Label (new Rect(40, 154, 257, 82), PreviewLabs.PlayerPrefs.GetBool("trophy_"+trophyList[i].getSlug()) ? trophyList[i].getText(PreviewLabs.PlayerPrefs.GetString("lang")) : string.Empty, textTrophyStyle);
					
					GUI.EndGroup();
				}
				
				GUI.EndScrollView();
				GUI.skin = originalSkin;
					
			}
				
			// Closes the panel group opened with trophyPosAtual.
			GUI.EndGroup();
			
			GUI.matrix = backupMatrix;
		}
	}
	
	/// <summary>
	/// Resets the closing guard, reads the scale from the MainGuiScript on this object and starts
	/// the entry tweens, each lasting 0.6 s: the panel after baseDelay+0.2 s and the back button
	/// after baseDelay+0.4 s. For example, baseDelay 0.5 starts them at 0.7 s and 0.9 s.
	/// </summary>
	public void openTrophy(float baseDelay){
		
		trophyGuiActive = true;
		trophyGuiClosing = false;
		scale = gameObject.GetComponent<MainGuiScript>().getScale();
		
		//exibe trofeu
		iTween.ValueTo(gameObject, iTween.Hash("from", trophyPosInicial, "to", trophyPosFinal, "time", 0.6f, "delay", baseDelay+0.2f, "onupdate", "moveTrophy", "easetype", iTween.EaseType.easeOutQuart));
		
		//exibe botao de volta
		iTween.ValueTo(gameObject, iTween.Hash("from", setaBtnPosInicial, "to", setaBtnPosFinal, "time", 0.6f, "delay", baseDelay+0.4f, "onupdate", "moveSetaTrophyButton", "easetype", iTween.EaseType.easeOutQuart));

		// Any lang value other than en, es or pt falls back to the English styles and label.
		if(PreviewLabs.PlayerPrefs.GetString("lang") == "en"){
			botaoPontuacoesStyle = botaoPontuacoesStyleEN;
			botaoTrofeusStyle = botaoTrofeusStyleEN;
			lockedString = "LOCKED";
		}
		else if(PreviewLabs.PlayerPrefs.GetString("lang") == "es"){
			botaoPontuacoesStyle = botaoPontuacoesStyleES;
			botaoTrofeusStyle = botaoTrofeusStyleES;
			lockedString = "BLOQUEADO";
		}
		else if(PreviewLabs.PlayerPrefs.GetString("lang") == "pt"){
			botaoPontuacoesStyle = botaoPontuacoesStylePT;
			botaoTrofeusStyle = botaoTrofeusStylePT;
			lockedString = "BLOQUEADO";
		}
		else{
			botaoPontuacoesStyle = botaoPontuacoesStyleEN;
			botaoTrofeusStyle = botaoTrofeusStyleEN;
			lockedString = "LOCKED";
		}
		
		// Logs the screen for whichever tab is current, which can be the trophies tab left from an
		// earlier visit.
		if(secaoAtual=="pontuacoes"){
			GoogleAnalytics.LogScreen("High Scores");
		}
		else{
			GoogleAnalytics.LogScreen("Badges");				
		}
		
	}
	
	/// <summary>
	/// Runs the tweens backwards with easeInQuart. The button leaves at baseDelay and the panel 0.2
	/// s later, and only the panel tween's completion calls inactivateGui to stop drawing. The menu
	/// is asked to open right away, with its own 0.3 s delay, not from a tween callback.
	/// </summary>
	public void closeTrophy(float baseDelay){
		if(trophyGuiClosing){
			return;
		}
		trophyGuiClosing = true;
		
		//some com o trofeu
		iTween.ValueTo(gameObject, iTween.Hash("from", trophyPosFinal, "to", trophyPosInicial, "time", 0.6f, "delay", baseDelay+0.2f, "onupdate", "moveTrophy", "easetype", iTween.EaseType.easeInQuart, "oncomplete", "inactivateGui", "oncompletetarget", gameObject));
		
		//some com o botao de voltar
		iTween.ValueTo(gameObject, iTween.Hash("from", setaBtnPosFinal, "to", setaBtnPosInicial, "time", 0.6f, "delay", baseDelay, "onupdate", "moveSetaTrophyButton", "easetype", iTween.EaseType.easeInQuart));
		
		//no final da animacao, exibe a tela de menu
		mainGUI.openMenu(0.3f);
	}
	
	/// <summary>
	/// Consumes trocouSecao: it logs the new screen and sends the shared scroll position back to
	/// the top, then clears the flag so this happens once per switch.
	/// </summary>
	private void onTrocaSecao(){
		if(trocouSecao){
			if(secaoAtual=="pontuacoes"){
				GoogleAnalytics.LogScreen("High Scores");
			}
			else{
				GoogleAnalytics.LogScreen("Badges");				
			}
			scrollPosition = Vector2.zero;
			trocouSecao = false;
		}
	}
	
	//funoes do itween
	private void inactivateGui(){
		// Completion callback of the panel's exit tween; trophyGuiClosing stays set until the next
		// openTrophy.
		trophyGuiActive = false;
	}
	
	private void moveTrophy(Rect r){
		// iTween onupdate callback that receives the interpolated rect on each tween update.
		trophyPosAtual = r;
	}
	
	private void moveSetaTrophyButton(Rect r){
		setaBtnPosAtual = r;
	}
	
	private void playSound(AudioClip sound){
		// Plays only when the sfx preference is true, as a one-shot on this object's audio source,
		// so sounds from quick repeated clicks can overlap.
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(sound);
		}
	}
}
