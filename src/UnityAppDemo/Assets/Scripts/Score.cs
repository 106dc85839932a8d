/*
 * Shows the stored best score from the Score key, which reads 0 when the key is unset.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<TextMesh>().text = "Your best score: " + PlayerPrefs.GetInt("Score");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
