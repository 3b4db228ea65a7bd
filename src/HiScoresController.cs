/*
 * Keeps up to ten high scores, ordered by score and then by combo, and stores them as
 * semicolon-separated strings under keys "hiscore0" to "hiscore9". Start loads each non-empty key
 * and creates any missing key as empty. addScore inserts a score, trims the list and writes it
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HiScoresController : MonoBehaviour {

	private int maxScores = 10;
	private List<string> scoreStrings = new List<string>();
	private List<ScoreObject> scores = new List<ScoreObject>();
	
	void Start () {
		for(int a = 0; a < maxScores; a++){
			string key = "hiscore" + a;
			if(!PreviewLabs.PlayerPrefs.HasKey(key)){
				PreviewLabs.PlayerPrefs.SetString(key, string.Empty);
			}
			else{
				if(PreviewLabs.PlayerPrefs.GetString(key) != string.Empty){
					scores.Add(stringToScore(PreviewLabs.PlayerPrefs.GetString(key)));
				}
			}
		}

		PreviewLabs.PlayerPrefs.Flush();
	}

	void printScores() {
		for(int a = 0; a < scores.Count; a++){
			Debug.Log((a + 1) + ": " + scores[a].getScore());
		}
	}

	ScoreObject stringToScore(string s){
		// At least five semicolon-separated fields are expected; fewer throw
		// IndexOutOfRangeException.
		string[] scores = s.Split(';');

		return new ScoreObject(scores[0], scores[1], scores[2], scores[3], scores[4]);
	} 

	public void addScore(ScoreObject sObject){
		if(scores.Count == 0) {
			scores.Add(sObject);
		}
		else{
			bool swapped = false;

			// Check for higher scores
			for(int a = 0; a < scores.Count; a++) {
				if(int.Parse(sObject.getScore()) > int.Parse(scores[a].getScore()) ){
					scores.Insert(a, sObject);
					swapped = true;
					break;
				}
				else if(int.Parse(sObject.getScore()) == int.Parse(scores[a].getScore())){

					if(int.Parse(sObject.getCombo()) > int.Parse(scores[a].getCombo()) ){
						scores.Insert(a, sObject);
						swapped = true;
						break;
					}
				}
			}

			// If list isn't filled, then add to the end of the list
			if(!swapped && (scores.Count < maxScores)){
				scores.Add(sObject);
			}
		}

		// Remove the excess of the list
		if (scores.Count > maxScores) {
			scores.RemoveAt(scores.Count - 1);
		}
			
		commitScores();
	}

	void commitScores() {
		for(int a = 0; a < scores.Count; a++){
			string key = "hiscore" + a;
			PreviewLabs.PlayerPrefs.SetString(key, scores[a].getString());
		}

		PreviewLabs.PlayerPrefs.Flush();
	}

	public List<ScoreObject> getScoreList() {
		return scores;
	}
}
