/*
 * Clicking this object fires a bomb from startBombPos toward lookAtPos, charges 5 points, spawns
 * an emission effect and then shakes the main camera. No new shot can be taken while the shake
 * runs. lastBomb keeps the newest bomb so FollowBomb can let the orbit camera follow it.
 */
using UnityEngine;

public class ShootBomb : MonoBehaviour
{
		public GameObject transBombe;
		public GameObject startBombPos;
		public GameObject lookAtPos;
		public GameObject emission;
		
		//Daten für Wackeln um Homing-Geschoß freizugeben
		private GameObject lastBomb;
		private float startTime;
		/// <summary>
		/// While true, clicks are ignored and each frame advances the shake. intFrame counts its
		/// steps from 0 to 3.
		/// </summary>
		private bool boolWakeln;
		private int intFrame;
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
				if(boolWakeln)
					cameraWackeln ();
				else
				{
						if (Input.GetMouseButtonDown(0)) {
							
							RaycastHit hit;
							Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
							if (collider.Raycast(ray, out hit, Mathf.Infinity))
							{
								shootBombNow ();
								startTime = Time.time;
								intFrame = 0;
								boolWakeln = true;
							}
						}
				}
		}

		
		/// <summary>
		/// Over three frames in a row, it moves the camera +0.5, then -1.0, then +0.5 on x and z,
		/// with y going the opposite way each time, so the camera ends where it started. The next
		/// call ends the shake by clearing boolWakeln.
		/// </summary>
		private void cameraWackeln()
		{		
				
				//Wackel
				float fWag = 0.5f;
				
				//5 Sekunden Wackeln
				if (startTime > (Time.time - 5f)) {
						if (intFrame == 0) {
								Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x + fWag,
				                                               Camera.main.transform.position.y - fWag,
				                                               Camera.main.transform.position.z+ fWag);        
								intFrame++;
						} else if (intFrame == 1) {
								Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x - (fWag * 2),
				                                               Camera.main.transform.position.y + (fWag * 2),
				                                               Camera.main.transform.position.z - (fWag * 2));        
								intFrame++;
						} else if (intFrame == 2) {
								Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x + fWag,
				                                               Camera.main.transform.position.y - fWag,
				                                               Camera.main.transform.position.z+ fWag);        
								intFrame++;
						}else
								boolWakeln = false;
				}
		}

		private void shootBombNow()
		{	
				//Schuss
				GameObject goSchup = Instantiate(transBombe, getBombStartPosition(), startBombPos.transform.rotation) as GameObject;
				goSchup.transform.LookAt(lookAtPos.transform.position);
				// The force of 40000 acts along the forward that LookAt has just aimed at
				// lookAtPos, so these two lines must stay in this order.
				goSchup.transform.rigidbody.AddForce(goSchup.transform.forward * 40000);
				
				//Zum nachlenken letzter Schuss
				lastBomb = goSchup;
				
				//Punkteabzug
				int iActScore = PlayerPrefs.GetInt("ScorePlay")-5;
				// Each shot costs 5 points but the score never drops below zero: 3 becomes 0 and
				// 12 becomes 7.
				iActScore = (iActScore >= 0) ? iActScore : 0;
				PlayerPrefs.SetInt("ScorePlay",iActScore);
				
				//Emmission
				Instantiate(emission, getBombStartPosition(), startBombPos.transform.rotation);
		}

		/// <summary>
		/// Returns null before the first shot, and also compares equal to null once that bomb has
		/// been destroyed, which is the test FollowBomb relies on.
		/// </summary>
		public GameObject getLastBomb(){
				return lastBomb;
		}
		
		public void resetLastBomb(){
				lastBomb = null;
		}
		
		private Vector3 getBombStartPosition(){
				return startBombPos.transform.position;
		}
}
