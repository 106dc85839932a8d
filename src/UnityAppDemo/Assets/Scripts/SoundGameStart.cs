/*
 * When the scene loads, starts or stops this object's AudioSource according to the stored Sound
 * flag, then frees unused assets.
 */
using UnityEngine;

public class SoundGameStart : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
				if (PlayerPrefs.GetInt("Sound") == 1)
						gameObject.GetComponent<AudioSource>().Play();
				else
						gameObject.GetComponent<AudioSource>().Stop();
				
				//reinigung
				Resources.UnloadUnusedAssets ();
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
}
