/*
 * Shows "(Night)" when the stored DayNight value is 1 and "(Day)" otherwise, including when the
 * key is unset.
 */
using UnityEngine;

public class DayNight : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		int iDayNight = PlayerPrefs.GetInt("DayNight");
		if(iDayNight == 1)
			gameObject.GetComponent<TextMesh>().text = "(Night)";
		else
			gameObject.GetComponent<TextMesh>().text = "(Day)";
	}
	
	// Update is called once per frame
	void Update () {
	}
}
