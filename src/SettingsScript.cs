/*
 * Shows a settings panel with music, sound-effect and language toggles and stores each choice in
 * PreviewLabs.PlayerPrefs. Start fills in any missing keys and flushes them once: the language
 * comes from the system language, music, effects and tutorial start on, and seven trophy flags
 * start off. openConfig and closeConfig tween the panel and back button through the moveConfig and
 * moveSetaButton callbacks. OnGUI draws only while settingsGuiActive is set, and that flag clears
 * when the closing tween ends.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour {
	public GUIStyle bgPT;
	public GUIStyle bgEN;
	public GUIStyle bgES;
	public GUIStyle backButtonStyle;
	public GUIStyle toggleStyle;
	public GUIStyle flagPT;
	public GUIStyle flagEN;
	public GUIStyle flagES;
	private GUIStyle currentStyle;
	/// <summary>
	/// These coordinates are relative to the screen centre before scaling, so x -213 with width 427
	/// centres the panel, and y -1500 keeps it out of view.
	/// </summary>
	private Rect configPosInicial = new Rect(-213, -1500, 427, 506);
	private Rect configPosFinal = new Rect(-213, -253, 427, 506);
	private Rect configPosAtual;
	/// <summary>
	/// The back button uses a matrix anchored at the screen's top-left corner, not its centre.
	/// </summary>
	private Rect setaBtnPosInicial = new Rect(20, -250, 67, 76);
	private Rect setaBtnPosFinal = new Rect(20, 20, 67, 76);
	private Rect setaBtnPosAtual;
	private bool musicBool, sfxBool, ptBool, enBool, esBool;

	private MainGuiScript mainGUI;
	private GameGuiScript gameGUI;
	public AudioClip buttonSound;
	private bool settingsGuiActive;
	private bool settingsGuiClosing;

	private Vector3 scale = new Vector3(1, 1, 1);
	
	void Start()
	{
		PreviewLabs.PlayerPrefs.EnableEncryption(false);

		// Only a first run reaches this branch; a language other than English, Spanish or
		// Portuguese falls back to "en".
		if(!PreviewLabs.PlayerPrefs.HasKey("lang")){
			if(Application.systemLanguage.ToString() == "English"){
				PreviewLabs.PlayerPrefs.SetString("lang", "en");
				enBool = setMeOnly();
			} else if(Application.systemLanguage.ToString() == "Spanish"){
				PreviewLabs.PlayerPrefs.SetString("lang", "es");
				esBool = setMeOnly();
			} else if(Application.systemLanguage.ToString() == "Portuguese"){
				PreviewLabs.PlayerPrefs.SetString("lang", "pt");
				ptBool = setMeOnly();
			} else {
				PreviewLabs.PlayerPrefs.SetString("lang", "en");
				enBool = setMeOnly();
			}
		} else {
			// A stored code other than these three leaves every flag toggle off.
			if(PreviewLabs.PlayerPrefs.GetString("lang") == "en"){
				enBool = setMeOnly();
			} else if(PreviewLabs.PlayerPrefs.GetString("lang") == "pt"){
				ptBool = setMeOnly();
			} else if(PreviewLabs.PlayerPrefs.GetString("lang") == "es"){
				esBool = setMeOnly();
			}
		}

		//setar música e efeitos
		if(!PreviewLabs.PlayerPrefs.HasKey("music")){
			PreviewLabs.PlayerPrefs.SetBool("music", true);
			musicBool = true;
			// Music starts here only on a first run; when a setting is already stored, Start
			// neither plays nor stops the source.
			audio.Play();
		} else {
			musicBool = PreviewLabs.PlayerPrefs.GetBool("music");
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("sfx")){
			PreviewLabs.PlayerPrefs.SetBool("sfx", true);
			sfxBool = true;
		} else {
			sfxBool = PreviewLabs.PlayerPrefs.GetBool("sfx");
		}

		//tutorial
		if(!PreviewLabs.PlayerPrefs.HasKey("tutorial")){
			PreviewLabs.PlayerPrefs.SetBool("tutorial", true);
		}

		//references
		gameGUI = GameObject.Find("Main Scripts").GetComponent<GameGuiScript>();

		//trophies booleans
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_avon")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_avon", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_lucky")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_lucky", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_red")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_red", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_vee")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_vee", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_both")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_both", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_nicky")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_nicky", false);
		}
		if(!PreviewLabs.PlayerPrefs.HasKey("trophy_piper")){
			PreviewLabs.PlayerPrefs.SetBool("trophy_piper", false);
		}

		PreviewLabs.PlayerPrefs.Flush();

		//set starting position
		configPosAtual = configPosInicial;
		setaBtnPosAtual = setaBtnPosInicial;
		// Update replaces this English default with the background for the stored language while
		// the panel is active.
		currentStyle = bgEN;

		mainGUI = GameObject.Find("Main Scripts").GetComponent<MainGuiScript>();
	}

	public void openConfig(float baseDelay)
	{
		settingsGuiActive = true;
		settingsGuiClosing = false;
		// The scale comes from the MainGuiScript on this same object, so both components must sit
		// together.
		scale = gameObject.GetComponent<MainGuiScript>().getScale();
		// The panel starts 0.2 s after baseDelay and the back button 0.4 s after it, so the button
		// arrives last.
		iTween.ValueTo(gameObject, iTween.Hash(
		                                         "from" , configPosInicial , 
		                                         "to" , configPosFinal , 
		                                         "time", 0.6f ,
		                                         "delay" , baseDelay + 0.2f ,
		                                         "onupdate" , "moveConfig" ,
		                                         "easetype" , iTween.EaseType.easeOutQuart));
		iTween.ValueTo(gameObject, iTween.Hash(
		                                         "from" , setaBtnPosInicial , 
		                                         "to" , setaBtnPosFinal , 
		                                         "time", 0.6f ,
		                                         "delay" , baseDelay + 0.4f ,
		                                         "onupdate" , "moveSetaButton" ,
		                                         "easetype" , iTween.EaseType.easeOutQuart));
		GoogleAnalytics.LogScreen("Settings");
	}

	public void closeConfig(float baseDelay)
	{
		// Stops repeated closes from the button and the Android back key from queuing duplicate
		// tweens and reopening the main menu again.
		if(settingsGuiClosing){
			return;
		}
		settingsGuiClosing = true;
		// The panel leaves 0.2 s after the button, and its oncomplete clears settingsGuiActive, so
		// OnGUI keeps drawing until the panel is off-screen.
		iTween.ValueTo(gameObject, iTween.Hash(
		  "from" , configPosFinal , 
		  "to" , configPosInicial , 
		  "time", 0.6f ,
		  "delay" , baseDelay + 0.2f ,
		  "onupdate" , "moveConfig" ,
		  "easetype" , iTween.EaseType.easeInQuart,
		  "oncomplete" , "inactivateGui" ,
		  "oncompletetarget" , gameObject));
		iTween.ValueTo(gameObject, iTween.Hash(
		  "from" , setaBtnPosFinal , 
		  "to" , setaBtnPosInicial , 
		  "time", 0.6f ,
		  "delay" , baseDelay ,
		  "onupdate" , "moveSetaButton" ,
		  "easetype" , iTween.EaseType.easeInQuart));
		mainGUI.openMenu(0.3f);
	}

	void inactivateGui()
	{
		settingsGuiActive = false;
	}

	void Update()
	{
		if(settingsGuiActive){
			// The background is re-chosen every frame, so a flag tap shows the matching background
			// on the next frame.
			if(PreviewLabs.PlayerPrefs.GetString("lang") == "en"){
				currentStyle = bgEN;
			} else if(PreviewLabs.PlayerPrefs.GetString("lang") == "es"){
				currentStyle = bgES;
			} else if(PreviewLabs.PlayerPrefs.GetString("lang") == "pt"){
				currentStyle = bgPT;
			} else {
				currentStyle = bgEN;
			}

			if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
				closeConfig(0f);
			}
		}
	}

	void OnGUI()
	{
		if(settingsGuiActive){
			Matrix4x4 svMatrix = GUI.matrix;
			// The scale uses scale.x on both axes to keep the artwork's proportions; svMatrix is
			// restored afterwards so other GUI code is unaffected.
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 1f), Quaternion.identity, new Vector3(scale.x, scale.x, 1.0f)); 
			if(GUI.Button(setaBtnPosAtual, string.Empty, backButtonStyle))
			{
				closeConfig(0f);
				playSound(buttonSound);
			}
			
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height/2, 1f), Quaternion.identity, new Vector3(scale.x, scale.x, 1.0f)); 
			
			GUI.BeginGroup(configPosAtual);
				GUI.Box(new Rect(0, 0, configPosFinal.width, configPosFinal.height), string.Empty, currentStyle);
				musicBool = GUI.Toggle(new Rect(295, 75, 96, 55), musicBool, string.Empty, toggleStyle);
				
				// Comparing the toggle with the stored value means the write, flush and analytics
				// event happen only on the pass where the toggle changed.
				if(musicBool && !PreviewLabs.PlayerPrefs.GetBool("music")){
					PreviewLabs.PlayerPrefs.SetBool("music", true);
					if(!audio.isPlaying){
						audio.Play();
					}
					PreviewLabs.PlayerPrefs.Flush();
					GoogleAnalytics.LogEvent("on", "toggleMusic", string.Empty);
				} else if(!musicBool && PreviewLabs.PlayerPrefs.GetBool("music")){
					PreviewLabs.PlayerPrefs.SetBool("music", false);
					if(audio.isPlaying){
						audio.Stop();
					}
					PreviewLabs.PlayerPrefs.Flush();
					GoogleAnalytics.LogEvent("off", "toggleMusic", string.Empty);
				}
			
				sfxBool = GUI.Toggle(new Rect(295, 155, 96, 55), sfxBool, string.Empty, toggleStyle);
				
				if(sfxBool && !PreviewLabs.PlayerPrefs.GetBool("sfx")){
					PreviewLabs.PlayerPrefs.SetBool("sfx", true);
					PreviewLabs.PlayerPrefs.Flush();
					GoogleAnalytics.LogEvent("on", "toggleSFX", string.Empty);
				} else if(!sfxBool && PreviewLabs.PlayerPrefs.GetBool("sfx")){
					PreviewLabs.PlayerPrefs.SetBool("sfx", false);
					PreviewLabs.PlayerPrefs.Flush();
					GoogleAnalytics.LogEvent("off", "toggleSFX", string.Empty);
				}

				// A selected flag toggle keeps returning true, so this branch reruns on every
				// pass; choosing a new flag clears the other two through setMeOnly.
				if(GUI.Toggle(new Rect(295, 275, 96, 55), ptBool, string.Empty, flagPT)){
					ptBool = setMeOnly();
					PreviewLabs.PlayerPrefs.SetString("lang", "pt");
					PreviewLabs.PlayerPrefs.Flush();
				}

				if(GUI.Toggle(new Rect(295, 330, 96, 55), enBool, string.Empty, flagEN)){
					enBool = setMeOnly();
					PreviewLabs.PlayerPrefs.SetString("lang", "en");
					PreviewLabs.PlayerPrefs.Flush();
				}

				if(GUI.Toggle(new Rect(295, 385, 96, 55), esBool, string.Empty, flagES)){
					esBool = setMeOnly();
					PreviewLabs.PlayerPrefs.SetString("lang", "es");
					PreviewLabs.PlayerPrefs.Flush();
				}
				
			GUI.EndGroup();
			
			GUI.matrix = svMatrix;
		}
	}

	/// <summary>
	/// Clears all three language flags and returns true, so the caller sets its own flag in one
	/// assignment.
	/// </summary>
	private bool setMeOnly(){
		ptBool = enBool = esBool = false;
		return true;
	}

	void moveConfig(Rect r)
	{
		configPosAtual = r;
	}

	void moveSetaButton(Rect r)
	{
		setaBtnPosAtual = r;
	}

	void playSound(AudioClip sound){
		// Button clicks stay silent while the stored sfx flag is off.
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			audio.PlayOneShot(sound);
		}
	}
}
