/*
 * Each click on this object switches the orbit camera between following and not following the
 * latest bomb from shootBomb. Following hides that bomb and gives its CollisionBomb the orbit so
 * it can be reset on explosion. Switching back shows the bomb again and resets the orbit.
 */
using UnityEngine;

public class FollowBomb : MonoBehaviour {
	
	public ShootBomb shootBomb;
	public MouseOrbitTalsalio mouseOrbit;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (collider.Raycast(ray, out hit, Mathf.Infinity))
			{
				if(null != shootBomb.getLastBomb() && !mouseOrbit.bFollow)
				{
					mouseOrbit.setNewTarget(shootBomb.getLastBomb().transform);
					shootBomb.getLastBomb().renderer.enabled = false;
					CollisionBomb cCollisionBomb = (CollisionBomb)shootBomb.getLastBomb().GetComponent(typeof(CollisionBomb));
					cCollisionBomb.mouseOrbit = mouseOrbit;
					mouseOrbit.bFollow = true;
				}
				else
				{
					if(null != shootBomb.getLastBomb())
						shootBomb.getLastBomb().renderer.enabled = true;
					mouseOrbit.resetNewTarget();
					mouseOrbit.bFollow = false;
				}
				
				// The click sound plays whichever way the toggle went.
				audio.Play();
			}
		}
	}
}
