/*
 * On collision, plays this object's clip and spawns a two-second explosion. If setZiel supplied a
 * goal, it adds the distance to that goal to ScorePlay when the distance exceeds 25, then destroys
 * itself.
 */
using UnityEngine;

public class CollisionEnemy : MonoBehaviour {

	public GameObject goExplosion;
	private GameObject goZiel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setZiel(GameObject myGO)
	{
		goZiel = myGO;
	}

	void OnCollisionEnter(Collision collision)
	{
		AudioSource.PlayClipAtPoint(audio.clip, gameObject.transform.position);

		GameObject goObjectExplode = Instantiate(goExplosion, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		Destroy(goObjectExplode,2f);

		//Score berechnen
		if(null != goZiel)
		{
			// The cast truncates, so 31.8 units scores 31, and anything up to 25 scores nothing.
			int iDistance = (int)Vector3.Distance(gameObject.transform.position, goZiel.transform.position);

			//nur wenn größer als 25 ( als 25 ist zu einfach )
			if(iDistance > 25)
			{
				int iActScore = PlayerPrefs.GetInt("ScorePlay");
				PlayerPrefs.SetInt("ScorePlay",iActScore+iDistance);
			}
		}
		
		Destroy(gameObject);	
	}
}
