/*
 * Blows this bomb up on its first collision or after 35 seconds, whichever comes first, and
 * bStarted makes sure the explosion happens only once. If a following MouseOrbitTalsalio was
 * attached, it is reset before the bomb is destroyed.
 */
using UnityEngine;

public class CollisionBomb : MonoBehaviour
{

		public MouseOrbitTalsalio mouseOrbit;
		public GameObject goExplosion;
		private float destroyTime = 35f;
		private float startTime;
		private bool bStarted;

		// Use this for initialization
		void Start ()
		{
				startTime = Time.time;
		}

		// Update is called once per frame
		void Update ()
		{
				//Zerstörung nach 35 Sekunden
				if (startTime < (Time.time - destroyTime)) {
						performCollision ();
						startTime = Time.time;					
				}
		}

		void OnCollisionEnter (Collision collision)
		{
				performCollision ();
		}

		private void performCollision ()
		{		
				if (!bStarted) {
						if (null != mouseOrbit)
								mouseOrbit.resetNewTarget ();

						GameObject goObjectExplode = Instantiate (goExplosion, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
						// The explosion effect is removed one second after it spawns.
						Destroy (goObjectExplode, 1f);
						Destroy (gameObject);	
						bStarted = true;
				}
		}
}
