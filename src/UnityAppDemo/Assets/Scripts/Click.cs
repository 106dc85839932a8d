/*
 * Reacts to a left click that lands on this object's own collider by doing whatever iOption
 * selects: loading a scene, flipping the stored Sound or DayNight setting and rewriting this
 * item's text, or handing a tagged board to the main camera's SmoothLookAt, which turns toward it
 * over later frames.
 */
using UnityEngine;

public class Click : MonoBehaviour {
	

	/// <summary>
	/// 1 starts the scene chosen by DayNight, 2 toggles sound, 3 loads Menue, 4 and 5 aim at a
	/// board, and 6 toggles DayNight; any other value does nothing.
	/// </summary>
	public int iOption;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Testing only this collider means a click counts only when it hits this item.
			if (collider.Raycast(ray, out hit, Mathf.Infinity))
			{
				GameObject goBoard = null;
				if(iOption == 1)
				{
					int iDayNight = PlayerPrefs.GetInt("DayNight");
					if(iDayNight == 1)
						Application.LoadLevel("GameNight");
					else
						Application.LoadLevel("Game");
				}
				else if(iOption == 2)
				{
					int iSoundOnOff = PlayerPrefs.GetInt("Sound");
					if(iSoundOnOff == 1)
					{
						gameObject.GetComponent<TextMesh>().text = "- Sound is off";
						PlayerPrefs.SetInt("Sound", 0);
						Camera.main.GetComponent<AudioSource>().Stop();
					}
					else
					{
						gameObject.GetComponent<TextMesh>().text = "- Sound is on";
						PlayerPrefs.SetInt("Sound", 1);
						Camera.main.GetComponent<AudioSource>().Play();
					}
				}
				else if(iOption == 3)
				{
					Application.LoadLevel("Menue");
				}
				else if(iOption == 4)
				{
					goBoard = getMenueObjectByTag("HowToBoard");
				}
				else if(iOption == 5)
				{
					goBoard = getMenueObjectByTag("MenueBoard");
				}
				else if(iOption == 6)
				{
					int iDayNight = PlayerPrefs.GetInt("DayNight");
					if(iDayNight == 1)
					{
						gameObject.GetComponent<TextMesh>().text = "(Day)";
						PlayerPrefs.SetInt("DayNight", 0);
					}
					else
					{
						gameObject.GetComponent<TextMesh>().text = "(Night)";
						PlayerPrefs.SetInt("DayNight", 1);
					}
				}

				if(null != goBoard)
					lookAtSmoothTo(goBoard);

				Resources.UnloadUnusedAssets();
			}
		}
	}

	private GameObject getMenueObjectByTag(string sTag)
	{
		return GameObject.FindGameObjectWithTag(sTag);
	}

	private void lookAtSmoothTo(GameObject thisGo)
	{
	 	SmoothLookAt cSmoothCamera = Camera.main.GetComponent(typeof(SmoothLookAt)) as SmoothLookAt;
		cSmoothCamera.target = thisGo.transform;
	}
}
