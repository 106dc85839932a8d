/*
 * Runs at scene start so that the ScorePlay used by the bomb and enemy scripts begins each round
 * at zero.
 */
using UnityEngine;

public class StartScene : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("ScorePlay", 0); //lokaler Score zurücksetzen
		
		//Shader bereinigen - for quick GPU API switching
		Handheld.ClearShaderCache();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
