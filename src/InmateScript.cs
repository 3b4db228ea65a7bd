/*
 * Drives one walking inmate's request balloon and what happens when an item is delivered. Update
 * shows the balloon once the inmate passes xBalloon, semi-faded near Mendez, and auto-delivers
 * when the Crazy Eyes or Nicky power-up is active. getItem settles a delivery: the right item adds
 * combo, score and badges, and the wrong one breaks the combo and costs a life. setBalloon must
 * run before Update, which uses the balloon.
 */
using UnityEngine;

public class InmateScript : MonoBehaviour {

	public GameObject cigaretteBalloon;
	public GameObject makeupBalloon;
	public GameObject mendezBalloon;
	
	public GameObject particleRight;
	public GameObject particleWrong;

	public AudioClip tapSoundRight;
	public AudioClip tapSoundWrong;

	private ScoreScript scoreScript;
	private PowerUpsController powerUpsScript;

	private string item = string.Empty;
	private GameObject balloon;
	private GameObject mBalloon;
	private bool balloonActive;
	private float xBalloon;
	private float mendezRangeVal = 3.5f;

	public bool gotItem;
	public bool gotCorrectItem;

	private bool mendezRange;
	private bool balloonFaded;

	void Start () {
		// xBalloon is the world x at 10% of the screen width; balloons appear only to the right of
		// it.
		xBalloon = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.1f, 0, 1)).x;
		scoreScript = GameObject.Find("Main Scripts").GetComponent<ScoreScript>();
		powerUpsScript = GameObject.Find("Main Scripts").GetComponent<PowerUpsController>();
	}
	
	void Update () {
		if(!powerUpsScript.mendezOnScreen){
			if(!balloonActive){
				if( gameObject.transform.position.x > xBalloon){
					showBalloon(false);
				}
			}
		}
		else{
			if(!balloonActive){

				// With Mendez at x 2, an inmate at x 1 shows a full balloon, one at x 4 (below
				// 5.5) shows it semi-faded, and one at x 6 shows it full.
				if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x < powerUpsScript.mendez.transform.position.x) {
					showBalloon(false);
				}
				else if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x < powerUpsScript.mendez.transform.position.x + mendezRangeVal){
					showBalloon(true);
				}
				else if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x > powerUpsScript.mendez.transform.position.x + mendezRangeVal){
					showBalloon(false);
				}
			}
			else{
				// Once shown, the balloon dims inside Mendez's 3.5-unit zone unless he is leaving,
				// and brightens again past the zone.
				if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x < powerUpsScript.mendez.transform.position.x){
					
				}
				else if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x < powerUpsScript.mendez.transform.position.x + mendezRangeVal){
					if(!powerUpsScript.mendezLeaving && powerUpsScript.mendezOnScreen){
						fadeOutBalloon();
					}
				}
				else if( gameObject.transform.position.x > xBalloon && gameObject.transform.position.x > powerUpsScript.mendez.transform.position.x + mendezRangeVal){
					fadeInBalloon();
				}
			}
		}

		if(item == "cigarette"){
			// Crazy Eyes delivers cigarettes once the inmate reaches her and she is right of
			// xBalloon; clearing balloonFaded first lets getItem succeed even inside Mendez's
			// zone.
			if(powerUpsScript.usingCrazyeyes && !gotItem){
				if(gameObject.transform.position.x >= powerUpsScript.crazyeyes.transform.position.x){
					if(powerUpsScript.crazyeyes.transform.position.x > xBalloon){
						balloonFaded = false;
						getItem("cigarette");
					}
				}
			}
		}
		else if(item == "makeup"){
			// Nicky does the same for makeup.
			if(powerUpsScript.usingNicky && !gotItem){
				if(gameObject.transform.position.x >= powerUpsScript.nicky.transform.position.x){
					
					if(powerUpsScript.nicky.transform.position.x > xBalloon){
						balloonFaded = false;
						getItem("makeup");
					}
				}
			}
		}
	}

	public void setBalloon(string b){
		item = b;
		balloon = Instantiate(
			(b == "cigarette" ? cigaretteBalloon : makeupBalloon)
		) as GameObject;
		balloon.transform.parent = gameObject.transform;
		balloon.transform.localPosition = new Vector3(-1.6f, 5.3f, 0);
		balloon.transform.localScale = new Vector3(2, 2, 1);

		SpriteRenderer balloonSR = balloon.GetComponent<SpriteRenderer>();
		balloonSR.sortingLayerName = "inmates";
		// The balloon is scaled to zero on creation, so it stays invisible until showBalloon grows
		// it.
		balloon.ScaleTo(new Vector3(0, 0, 1), 0, 0);
	}

	public void setBalloonIndex(int pos){
		SpriteRenderer balloonSR = balloon.GetComponent<SpriteRenderer>();
		// A higher order draws on top; the controller passes 10000 minus z times 1000, so depth
		// 3.5 gives 6500 and depth 7 gives 3000.
		balloonSR.sortingOrder = pos;
	}

	public void showBalloon(bool semiHidden = false) {
		if(semiHidden){
			fadeOutBalloon();
		}

		balloon.ScaleTo(new Vector3(2, 2, 1), 0.5f, 0 , EaseType.spring);
		balloonActive = true;
	}

	void fadeOutBalloon() {
		if(balloon && !balloonFaded){
			balloonFaded = true;
			balloon.FadeTo(0.5f, 0.1f, 0);
		}
	}

	void fadeInBalloon() {
		if(balloon){
			balloonFaded = false;
			balloon.FadeTo(1.0f, 0.1f, 0);
		}
	}

	public void getItem(string i){
		// Only the first accepted delivery counts; if the balloon is not shown yet or is faded,
		// the tap is ignored and gotItem stays false.
		if(!gotItem){
			if(balloonActive){
				if(!balloonFaded){
					gotItem = true;
					if(i == item){
						gotCorrectItem = true;
						GameObject particleObject = Instantiate(
							particleRight, 
							balloon.transform.position, 
							Quaternion.identity
						) as GameObject;
						particleObject.transform.parent = gameObject.transform;
						playSound(tapSoundRight, true);
						// countCombo runs before comboCount is read for the badge scores below.
						scoreScript.countCombo();
						scoreScript.countContraband(item);
						powerUpsScript.addItem(item);

						if(item == "cigarette") {
							BadgesManager.addCigarette();
							BadgesManager.addVeeScore(scoreScript.comboCount * scoreScript.baseStampValue);
						}
						else{
							BadgesManager.addMakeup();
							BadgesManager.addRedScore(scoreScript.comboCount * scoreScript.baseStampValue);
						}
						BadgesManager.addBothScore(scoreScript.comboCount * scoreScript.baseStampValue);

					}
					else{
						GameObject particleObject = Instantiate(
							particleWrong,
							balloon.transform.position,
							Quaternion.identity
						) as GameObject;
						particleObject.transform.parent = gameObject.transform;
						playSound (tapSoundWrong, false);
						scoreScript.breakCombo();
						scoreScript.removeLife();
					}
					
					// Once the balloon is destroyed, the if(balloon) checks in the fade methods
					// skip it.
					Destroy(balloon);
				}
			}
		}
	}

	void playSound(AudioClip sound, bool changePitch = false) {
		if(PreviewLabs.PlayerPrefs.GetBool("sfx")){
			// Correct hits play at a random pitch between 0.9 and 1.1; wrong ones play at normal
			// pitch.
			if(changePitch) audio.pitch = Random.Range(0.9f, 1.1f);
			else audio.pitch = 1;

			audio.PlayOneShot(sound);
		}
	}
}
