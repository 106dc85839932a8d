/*
 * On any collision, plays the camera's audio if sound is enabled, vibrates the device and loads
 * the GameOver scene.
 */
using UnityEngine;

public class Dead : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}


	void OnCollisionEnter(Collision collision)
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
			Camera.main.GetComponent<AudioSource>().Play();

		Handheld.Vibrate();
		Application.LoadLevel("GameOver");		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
