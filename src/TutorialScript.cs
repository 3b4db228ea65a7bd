/*
 * Shows a paged tutorial box that slides in from above, with one step texture per page and a
 * localized text balloon placed for that step. openTutorial resets to the first page, picks the
 * play button style by language, clears the stored tutorial flag and starts an iTween tween whose
 * moveBox callback moves the box that OnGUI draws. The next and previous buttons change
 * currentFrame, which Update turns into the step texture. closeTutorial slides the box away, and
 * when the tween ends nextAction opens either the menu or the game HUD before drawing stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScript : MonoBehaviour {
		
	//flag se o tutorial esta aberto
	private bool tutorialAberto = false;
	/// <summary>
	/// Makes closeTutorial return at once while the exit tween runs; openTutorial clears it.
	/// </summary>
	private bool tutorialFechando = false;
	
	//posicoes iniciais e finais do box
	private Vector3 scale = new Vector3 (1f,1f,1f);
	/// <summary>
	/// Box rects are offsets from the screen centre: x -410 with width 819 centres the box, and the
	/// start y of -2000 keeps it above the screen.
	/// </summary>
	private Rect boxPosFinal = new Rect(-410,-258,819,517);
	private Rect boxPosInicial = new Rect(-410,-2000,819,517);
	
	//current frame
	private int currentFrame = 0;
	
	//imagens das paginas
	public Texture bg;
	/// <summary>
	/// Set in each Update from steps at currentFrame, so steps needs a texture for every index from
	/// 0 to maxFrames-1. The last index is 10, matching the 11 balloons added in Start.
	/// </summary>
	private Texture currentStep;
	
	//num total de frames
	private int maxFrames = 11;
	
	//imagens de cada step do tuto
	public List<Texture> steps = new List<Texture>();
	
	//botoes de passar e voltar pags
	public GUIStyle botaoNext;
	public GUIStyle botaoPrev;
	
	//botao de fechar
	public GUIStyle botaoClose;
	
	//tamanho padrao dos botoes
	private Rect buttonSize = new Rect(0,0,67,76);
	
	//styles pros boloes de jogar
	public GUIStyle playButtonPT;
	public GUIStyle playButtonES;
	public GUIStyle playButtonEN;
	/// <summary>
	/// Picked by language in openTutorial and drawn only on the last page when showPlayButton is
	/// set.
	/// </summary>
	private GUIStyle currentPlayButton;
	
	public GUIStyle balloonStyle;
	
	//posicao atual do box
	private Rect boxPosAtual;
	
	//language
	private string lang = "en";
	
	//flags pra mostrar e esconder os botoes do bottom
	private bool showPlayButton = false;
	/// <summary>
	/// Set on each call to openTutorial, so each caller decides whether the close and play buttons
	/// appear.
	/// </summary>
	private bool showCloseButton = false;
	
	//horizontal position for the play button
	private Rect playButtonRect = new Rect(-100,268,200,68);
	
	/// <summary>
	/// One balloon per step, indexed by currentFrame. Each TextObject carries the balloon's rect
	/// inside the box and its text per language.
	/// </summary>
	public List <TextObject> balloons = new List <TextObject>();
	
	//script to main gui
	private MainGuiScript mainGUI;
	
	public HUDScript GameHUD;
	
	public AudioClip buttonSound;
	public AudioClip startSound;
	
	
	
	
	// Use this for initialization
	void Start () {
		
		// Balloons are added in step order. Each Rect is in box coordinates, measured from the
		// box's top-left corner.
		balloons.Add(new TextObject(new Rect(119,130,330,209), 
		"Hello, my name is Piper and welcome to Litchfield Prison! Red and Vee are two of the most powerful inmates here so if you want to stay on their good side, your job it to facilitate their contraband.",
		"¡Hola! Soy Piper, y esta es la prisión de Litchfield. Red y Vee son las reclusas más poderosas y si quieres llevarte bien con ellas tendrás que ayudarles a traficar  productos correctos a las reclusas.",
		"Olá, meu nome é Piper e essa é a prisão de Litchfield. Red e Vee são duas detentas com influência por aqui, então, se quiser ficar bem na fita, sua tarefa vai ser facilitar o esquema."));

		balloons.Add(new TextObject(new Rect(272,328,290,152), 
		"The inmates will pass thru asking for what they need. Activate Red then the inmate who made the request to deliver cosmetics.",
		"Las reclusas te dirán qué necesitan. Activa Red para repartir cosméticos y selecciona las reclusas que los necesitan.",
		"As detentas vão passar dizendo o que precisam. Clique na Red e depois na detenta em questão, quando o assunto for cosméticos."));

		balloons.Add(new TextObject(new Rect(159,72,291,112), 
		"If they ask for tobacco instead, activate Vee and then whoever made the request.",
		"Activa Vee para repartir cigarrillos y selecciona las reclusas que los necesitan.",
		"Quando o assunto for tabaco, ative a Vee e na sequência a detenta que fez o pedido."));

		balloons.Add(new TextObject(new Rect(247,136,360,128), 
		"They each have a right hand: Nicky is Red’s and Taystee is Vee’s.",
		"Cada contrabandista tiene su brazo derecho: Nicky es el de Red, y Taystee es el de Vee.",
		"Cada contrabandista tem o seu braço direito: a Nicky é pra Red o mesmo que Taystee é pra Vee."));

		balloons.Add(new TextObject(new Rect(22,67,360,128), 
		"When Nicky’s available, she’ll help you deliver the cosmetics.",
		"Cuando Nicky esté disponible, te ayudará a repartir los cosméticos.",
		"Quando você puder ativar a Nicky, ela aparece para te ajudar a distribuir os cosméticos."));

		balloons.Add(new TextObject(new Rect(157,81,300,108), 
		"Taystee will do the same, but with cigarettes.",
		"Taystee hace lo mismo que Nicky, pero repartiendo los cigarrillos.",
		"A Taystee faz a mesma coisa que a Nicky, mas com os cigarros."));

		balloons.Add(new TextObject(new Rect(67,334,325,146), 
		"That a*hole Pornstache may appear at any given moment and you won’t be able to smuggle the products with him there.",
		"El gilip****s Pornstache puede aparecer para impedir tus intercambios. Cuándo está en la pantalla, no puedes contrabandear nada a su alrededor.",
		"O babaca do Pornstache pode aparecer para atrapalhar seu esquema. Quando ele está na tela, você não consegue contrabandear nada em volta dele."));

		balloons.Add(new TextObject(new Rect(222,363,259,113), 
		"However, if I’m around, call me up and I’ll help you by distracting him.",
		"Pero, si puedes, actívame a mi para que yo pueda distraerlo y ayudarte.",
		"Mas, se eu estiver disponível, me dê um toque e posso distraí-lo pra você."));

		balloons.Add(new TextObject(new Rect(144,194,322,173), 
		"Keep this in mind: The more products you deliver correctly in a sequence, higher your score will be.",
		"Un consejo valeroso! Recuerda: cuántos más productos repartes de una vez, más alta será tu puntuación.",
		"Quer uma dica valiosa? Quanto mais produtos entregar na sequência, maior o seu combo, e sua pontuação aumentará."));

		balloons.Add(new TextObject(new Rect(167,241,322,140), 
		"And don’t forget! Every time an inmate leaves the scene without the product she needs you’ll lose points.",
		"¡Cuidado! Perderás puntos cada vez que una reclusa salga de la pantalla sin recibir el producto que necesita.",
		"Mas se liga: toda vez que uma detenta sair da tela sem receber o produto que precisa, você perderá vidas."));

		balloons.Add(new TextObject(new Rect(358,91,332,179), 
		"Now you know everything that you need to control the smuggling scheme inside Litchfield. Put your orange jumpsuit on and let’s play!",
		"Ahora ya puedes comenzar a contrabanderar como las reclusas de Litchfield. ¡Vamos, ponte el traje naranja y a jugar!.",
		"Agora, você já sabe tudo o que precisa pra controlar o esquema do contrabando interno em Litchfield. Coloque o uniforme laranja e vamos nessa!"));
		
		// Found by object name; nextAction uses it to start the game HUD after the play button.
		GameHUD = GameObject.Find("Game HUD").GetComponent<HUDScript>();
		
		//referencia do main gui
		mainGUI = GameObject.Find("Main Scripts").GetComponent<MainGuiScript>();
		
		//comeca no frame 0
		currentFrame = 0;
		
		// Until the first tween update, the box sits at its off-screen start rect.
		boxPosAtual = boxPosInicial;
	}
	
	
	/// <summary>
	/// For example, openTutorial(0.5f, true, false) shows a close button but no play button, so the
	/// last page offers only the close and previous buttons.
	/// </summary>
	public void openTutorial(float baseDelay, bool closeButton, bool playButton){
		
		//flags pra mostrar os botoes no fim
		showCloseButton = closeButton;
		showPlayButton = playButton;
		
		//flag to indicate que o tutorial esta aberto
		tutorialAberto = true;
		// Reopening clears the closing guard so a later closeTutorial can run again.
		tutorialFechando = false;
		
		//scale
		scale = gameObject.GetComponent<MainGuiScript>().getScale();
		
		// Each opening starts from the first page.
		currentFrame = 0;
		
		//language
		lang = PreviewLabs.PlayerPrefs.GetString("lang");
		
		if(PreviewLabs.PlayerPrefs.GetString("lang") == "en"){
			currentPlayButton = playButtonEN;
		}
		else if(PreviewLabs.PlayerPrefs.GetString("lang") == "es"){
			currentPlayButton = playButtonES;
		}
		else if(PreviewLabs.PlayerPrefs.GetString("lang") == "pt"){
			currentPlayButton = playButtonPT;
		}
		else{
			currentPlayButton = playButtonEN;
		}
		
		//desativa o tutorial automatico
		if(PreviewLabs.PlayerPrefs.GetBool("tutorial")){
			// Once the tutorial has been shown, the stored tutorial flag is turned off and written
			// out by the Flush below.
			PreviewLabs.PlayerPrefs.SetBool("tutorial", false);
		}
		
		PreviewLabs.PlayerPrefs.Flush();
		
		//mostra o tutorial
		iTween.ValueTo(gameObject, iTween.Hash("from", boxPosInicial, "to", boxPosFinal, "time", 0.6f, "delay", baseDelay, "onupdate", "moveBox", "easetype", iTween.EaseType.easeOutQuart));

		//track the event
		GoogleAnalytics.LogScreen("Tutorial");
	}
	
	public void closeTutorial(bool goToGame = false){
		if(tutorialFechando){
			return;
		}
		tutorialFechando = true;
		// goToGame is handed to nextAction through oncompleteparams, so the choice between menu
		// and game is made only once the box has left the screen.
		iTween.ValueTo(gameObject, iTween.Hash("from", boxPosFinal, "to", boxPosInicial, "time", 0.6f, "delay", 0f, "onupdate", "moveBox", "easetype", iTween.EaseType.easeInQuart, "oncomplete", "nextAction", "oncompletetarget", gameObject, "oncompleteparams", goToGame));
	}
	
	private void nextAction(bool openGame){
		
		//finaliza a tela de tutorial
		if(!openGame){
			
			//mostra o menu
			mainGUI.openMenu(0);
		}
		else{
			//ativa o HUD
			GameHUD.openHUD(0);
		}
		
		// Cleared after the next screen is opened, so the box is drawn through its whole exit
		// tween.
		tutorialAberto = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		//frame atual
		currentStep = steps[currentFrame];
		
		// The Android back key closes to the menu, since closeTutorial defaults goToGame to false.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && tutorialAberto){
			closeTutorial();
			playSound(buttonSound);
		}
	}
	
	void OnGUI(){
		
		if(tutorialAberto){
			
			Matrix4x4 backupMatrix = GUI.matrix;
			// Origin at the screen centre and scale.x on both axes; the matrix is restored at the
			// end.
			GUI.matrix = Matrix4x4.TRS(new Vector3 (Screen.width/2,Screen.height/2, 1f), Quaternion.identity, new Vector3 (scale.x,scale.x, 1f));
			
			GUI.BeginGroup(boxPosAtual);
			
			//desenha o bg
			GUI.DrawTexture(new Rect(0,0,boxPosFinal.width,boxPosFinal.height), bg);
			
			//desenha o step
			GUI.DrawTexture(new Rect(0,0,boxPosFinal.width,boxPosFinal.height), currentStep);
			
			// The balloon rect comes from the current step's TextObject and is relative to the box
			// group.
			GUI.Label(balloons[currentFrame].getRect(), balloons[currentFrame].getText(lang), balloonStyle);	
			
			GUI.EndGroup();
			
			//botoes de passar e voltar
			if(currentFrame < (maxFrames-1)){
				// These buttons are outside the group and use boxPosFinal, so they stay in fixed
				// places beside the box instead of moving with the tween. x = 819/2+10 = 419.5
				// puts Next just right of the box, and y = 517/2-76 = 182.5 brings its bottom
				// level with the box's bottom.
				if(GUI.Button(new Rect(boxPosFinal.width/2+10,boxPosFinal.height/2-buttonSize.height,buttonSize.width,buttonSize.height),string.Empty, botaoNext)){
					changeStep(currentFrame+1);
					playSound(buttonSound);
				}
			}
			else if(currentFrame == (maxFrames-1) && showPlayButton){
				// On the last page, index 10, the play button replaces Next. Without
				// showPlayButton the last page has no forward button.
				if(GUI.Button(playButtonRect,string.Empty, currentPlayButton)){
					// closeTutorial(true) makes nextAction open the HUD instead of the menu.
					closeTutorial(true);	
					playSound(startSound);
				}
			}
			
			if(currentFrame > 0){
				// Previous sits left of the box: x = -409.5-67-10 = -486.5.
				if(GUI.Button(new Rect(-boxPosFinal.width/2-buttonSize.width-10,boxPosFinal.height/2-buttonSize.height,buttonSize.width,buttonSize.height), string.Empty, botaoPrev)){
					changeStep(currentFrame-1);
					playSound(buttonSound);
				}
			}
			
			//botao de fechar
			if(showCloseButton){
				// Close sits at the top right, level with the box's top edge at y -258.5.
				if(GUI.Button(new Rect(boxPosFinal.width/2+10,-boxPosFinal.height/2,buttonSize.width,buttonSize.height), string.Empty, botaoClose)){
					closeTutorial();	
					playSound(buttonSound);
				}
			}
			
			GUI.matrix = backupMatrix;
		}
	}
	
	private void changeStep(int step){
		// There is no range check; the buttons only offer steps between 0 and maxFrames-1.
		currentFrame = step;
	}
	
	private void moveBox(Rect r){
		// iTween onupdate callback for the box rect.
		boxPosAtual = r;
	}
	
	private void playSound(AudioClip sound){
		// Plays the sound only when the sfx preference is on.
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(sound);
		}
	}
}
