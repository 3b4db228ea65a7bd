/*
 * Tracks one round's combo count, score, lives and two contraband tallies, and animates the combo
 * label with iTween. Each countCombo call raises the combo, may grant a life, adds combo times
 * baseStampValue to the score and replays the label animation. The label's last fade calls
 * breakCombo unless godMode is set. reset restores the lives captured in Start and zeroes the
 * rest.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour {

	public GameObject comboText;

	public int baseStampValue = 2;

	public int comboCount;
	
	private int score, baseLives;
	public int cigarettes, makeup;
	public int lives = 15;

	public int comboLife = 50;
	public AudioClip comboLifeSound;

	public bool godMode;

	private GameGuiScript gameGuiScript;

	// Use this for initialization
	void Start ()
	{
		comboText.ScaleTo(new Vector3(0.2f,0.2f,1), 0, 0);
		comboText.FadeTo( 0 , 0 , 0 );
		gameGuiScript = GameObject.Find("Main Scripts").GetComponent<GameGuiScript>();
		// reset restores this captured value, so changes to lives made before Start also change
		// what reset gives back.
		baseLives = lives;
	}

	public void countCombo()
	{
		comboCount++;
		// A life is granted on every comboLife-th hit: with comboLife 50, hits 50, 100 and 150
		// each add one; comboLife must be nonzero.
		if(comboCount % comboLife == 0){
			addLife();
		}
		computeScore();
		
		iTween.Stop(comboText);
		comboText.ScaleTo(new Vector3(0.2f,0.2f,1), 0, 0);
		// This zero-length fade only fires restartAnimation with the new count, so the label text
		// is rewritten before it fades and scales back in.
		iTween.FadeTo(comboText, iTween.Hash( "alpha" , 0f, 
		                            			"time" , 0f,
		                                       	"delay" , 0f,
		                                       	"easetype" , iTween.EaseType.linear,
		                                       	"oncomplete" , "restartAnimation" ,
		                               			"oncompletetarget" , this.gameObject ,
		                                       	"oncompleteparams" , comboCount ));
		comboText.FadeTo(1f, 0.1f, 0.1f);
		comboText.ScaleTo(new Vector3(1f,1f,1), 0.3f, 0.1f, iTween.EaseType.easeOutBack);

		if(!godMode){
			// The label fades out over one second after a one-second delay; a hit within that
			// window stops this tween first, so the combo breaks only after a pause.
			iTween.FadeTo(comboText, iTween.Hash( "alpha" , 0f, 
		                            			"time" , 1f,
		                                       	"delay" , 1f,
		                                       	"easetype" , iTween.EaseType.linear,
		                                       	"oncomplete" , "breakCombo" ,
		                               			"oncompletetarget" , this.gameObject ));
		}

		gameGuiScript.updateCombo(comboCount);
	}

	public void countContraband(string contraband){
		if(contraband == "cigarette"){
			cigarettes++;
		} else{
			makeup++;
		}
	}

	void restartAnimation(int c)
	{	
		if(c > 1)
		{
			comboText.GetComponent<TextMesh>().text = c.ToString() + "x COMBO";
		}
		else{
			comboText.GetComponent<TextMesh>().text = string.Empty;
		}
	}

	public void breakCombo()
	{
		if(!godMode){
			iTween.Stop(comboText);
			comboText.FadeTo( 0 , 0 , 0 );
			comboText.ScaleTo(new Vector3(0.2f,0.2f,1), 0, 0);
			comboCount = 0;
		}
	}

	public int getScore()
	{
		return score;
	}

	public void computeScore()
	{
		// The score grows with the running combo: at baseStampValue 2, the third hit in a row adds
		// 6.
		score += comboCount * baseStampValue;
	}

	public void removeLife()
	{
		if(!godMode){
			lives--;
		}
	}

	public void addLife()
	{
		audio.PlayOneShot(comboLifeSound);
		lives++;
	}

	public int getLives()
	{
		return lives;
	}

	public void reset()
	{
		lives = baseLives;
		score = 0;
		cigarettes = 0;
		makeup = 0;
		comboCount = 0;
	}
}
