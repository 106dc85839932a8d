/*
 * Turns this object toward target after all Update calls each frame. It either snaps with LookAt
 * or eases by Slerp at damping times frame time, and with no target it stays as it is.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{

		public Transform target;
		public float damping = 6f;
		public bool smooth = true;

		void Update()
		{
		}

		void LateUpdate()
		{
				if (target) { 
						if (smooth) {
							Quaternion tRot = Quaternion.LookRotation(target.position - transform.position);
      						transform.rotation = Quaternion.Slerp(transform.rotation, tRot, Time.deltaTime * damping);
						} else
							transform.LookAt(target);
				}
		}


		// Very simple rigidbody freeze
		void Start()
		{
				if (rigidbody)
						rigidbody.freezeRotation = true;
		}
}
