/*
 * Promotes this round's ScorePlay to the stored best Score only when it is strictly higher, then
 * shows this round's score.
 */
using UnityEngine;

public class ScoreGameOver : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		int iScore = PlayerPrefs.GetInt("Score");
		int iScorePlay = PlayerPrefs.GetInt("ScorePlay");
		if(iScorePlay > iScore)
			PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("ScorePlay"));
		gameObject.GetComponent<TextMesh>().text = "Your reached score: " + iScorePlay;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
