/*
 * Runs one enemy at a time on a tick that fires roughly every 11 frames. Each tick first moves
 * this spawner to a random point around the main camera. With no enemy alive, it spawns one there
 * and gives it goGoal as its scoring target. On the next tick it launches that enemy at goGoal,
 * and on later ticks it aims goDetector at it. The enemy destroys itself on collision, which makes
 * goEnemyInScene null again and starts the next round.
 */
using UnityEngine;

public class ShootEnemy : MonoBehaviour
{

		public GameObject goEnemy;        //Gegnerobjekt hier reinziehen
		public GameObject goGoal;        //Ziel hier reinziehen
		public GameObject goDetector;		//Detektor hier reinziehen
		private GameObject goEnemyInScene;        //Gegnerobjekt innerhalb der Szene
		/// <summary>
		/// Set once the current enemy has been launched, and cleared when a new one is spawned.
		/// </summary>
		private bool bShooted;
		private int iShootedEnemy; //Hochzaehlen
		private int iUpdate;
		private int iAddEnemySpeed = 10000; //Beschleunigung
		/// <summary>
		/// Each launch uses the current value before it grows by 10000, so enemies fly with 30000,
		/// 40000, 50000 and so on.
		/// </summary>
		private int iEnemySpeed  = 30000;
		
		// Use this for initialization
		void Start ()
		{
				iShootedEnemy = 0; //Hochzaehlen
				iUpdate = 0;
		}
		
		// Update is called once per frame
		void Update ()
		{
				if(iUpdate > 10) {
						Quaternion iQ = Quaternion.AngleAxis (Random.Range (1000, 5000), Vector3.up);
						Vector3 iV = new Vector3 (3500, Random.Range (200, 1500), 0);
						Vector3 iPositionCamera = iQ * iV;
						transform.position = Camera.main.transform.position + iPositionCamera;
								
						//Wenn Gegner-Objekt bereits in Szene ist
						if (null != goEnemyInScene) {
							//Abschuss Gegner-Objekt in Szene
							if (!bShooted) {
									//Enemy-Objekt anpeilen und Start
									goEnemyInScene.transform.LookAt (goGoal.transform.position);
									goEnemyInScene.transform.rigidbody.AddForceAtPosition(goEnemyInScene.transform.forward * iEnemySpeed, goGoal.transform.position);
									//Start markieren
									bShooted = true;
									
									iEnemySpeed += iAddEnemySpeed; //Beschleunigen
									
									//Vibration
									Handheld.Vibrate();
									
									Resources.UnloadUnusedAssets ();
									
							//Nach Abschuss habe Enemy-Objekt in Kontrolle
							} else {
									//Wenn Enemyobjekt noch nicht verschwunden
									if (iShootedEnemy > 5)
											//EnemyDetector abschalten
											goDetector.SetActive (false);
									else {
											//EnemyDetector anschalten
											goDetector.SetActive (true);
									
											//EnemyDetector auf EnemyObjekt anpeilen
											goDetector.transform.LookAt (goEnemyInScene.transform.position);
									}
							}
								
						//neues Enemy-Objekt erstellen
						} else {
								//Rücksetztung
								bShooted = false;
										
								//Erstellung
								goEnemyInScene = Instantiate (goEnemy, transform.position, transform.rotation) as GameObject;
										
								//Abhängikeit zw. Enemy-Objekt und Ziel machen
								CollisionEnemy cEnemy = (CollisionEnemy)goEnemyInScene.GetComponent (typeof(CollisionEnemy));
								if (null != cEnemy)
										cEnemy.setZiel (goGoal);
										
								//Hochzählen
								iShootedEnemy++;
						}
						
						iUpdate = 0;
				}
				iUpdate++;
		}
}
