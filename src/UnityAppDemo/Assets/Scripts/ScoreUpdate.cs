/*
 * Rewrites its text every frame from ScorePlay, so any change shows at once.
 */
using UnityEngine;

public class ScoreUpdate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.GetComponent<TextMesh>().text = "Score: " + PlayerPrefs.GetInt("ScorePlay");
	}
}
