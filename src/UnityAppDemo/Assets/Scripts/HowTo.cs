/*
 * About every 51 frames, moves this object to a random spot 3500 units out horizontally from the
 * main camera and 200 to 1500 units above it. Every frame, it also points howToEnemyDetector's
 * SmoothLookAt at it, so the detector keeps swinging toward new spots.
 */
using UnityEngine;

public class HowTo : MonoBehaviour
{
		public GameObject howToEnemyDetector;
		private int lauf;
		
		// Use this for initialization
		void Start () {
				lauf = 0;
		}
		
		// Update is called once per frame
		void Update () {
				if(lauf > 50)
				{
						Quaternion iQ = Quaternion.AngleAxis(Random.Range(1000, 5000), Vector3.up);
						Vector3 iV= new Vector3(3500,Random.Range(200, 1500),0);
						Vector3 iPositionCamera = iQ * iV;
						transform.position = Camera.main.transform.position + iPositionCamera;
						lauf = 0;
				}
						
				SmoothLookAt cEnemyDetector = howToEnemyDetector.GetComponent(typeof(SmoothLookAt)) as SmoothLookAt;
				cEnemyDetector.target = transform;
				
				lauf++;
		}
}
