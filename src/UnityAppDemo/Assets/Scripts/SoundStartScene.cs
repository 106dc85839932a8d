/*
 * Applies the stored Sound flag to the main camera's audio at scene start and labels this item
 * with the same texts that Click's sound toggle writes.
 */
using UnityEngine;

public class SoundStartScene : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
				if (PlayerPrefs.GetInt ("Sound") == 1) {
						Camera.main.GetComponent<AudioSource>().Play ();
						gameObject.GetComponent<TextMesh> ().text = "- Sound is on";
				} else {
						Camera.main.GetComponent<AudioSource>().Stop ();
						gameObject.GetComponent<TextMesh> ().text = "- Sound is off";
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
}
