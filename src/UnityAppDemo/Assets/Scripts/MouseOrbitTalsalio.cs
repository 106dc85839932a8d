/*
 * Turns its object by the mouse axes while the button is held and, once a target is set, circles
 * that target at distance. setNewTarget starts following; resetNewTarget stops it, clears bFollow
 * and returns to the position saved in Start.
 */
using UnityEngine;

public class MouseOrbitTalsalio : MonoBehaviour
{

		public Transform target;
		public float distance = 10f;
		public bool bFollow;
		private float x;
		private float y;
		private Vector3 startPosition;

		// Use this for initialization
		void Start ()
		{
				startPosition = transform.position;
		}

		void LateUpdate ()
		{
				//Drehen mit gedrückter Maustaste
				if (Input.GetMouseButton (0)) {
						x += Input.GetAxis ("Mouse X");
						y -= Input.GetAxis ("Mouse Y");
				}
				// x and y add up over all frames, so the rotation is set absolutely from yaw 0 and
				// pitch 0, replacing whatever rotation the object started with.
				Quaternion rotation = Quaternion.Euler (y, x, 0);
				transform.rotation = rotation;

				//Ziel umkreisen und folgen
				if (target)
						transform.position = target.position - rotation * new Vector3 (0, 0, distance);
		}

		public void setNewTarget (Transform newTarget)
		{
				target = newTarget;
		}

		public void resetNewTarget ()
		{
				target = null;
				bFollow = false;
				transform.position = startPosition;
		}
}
