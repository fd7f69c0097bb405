/*
 * Finds two scene waypoints and caches the nav agent and animator. It picks the nearest waypoint
 * once, then walks there each frame at a fixed speed.
 */
using UnityEngine;

public class CharacterAI : MonoBehaviour {
	public UnityEngine.NavMeshAgent nav;
	public Animator anim;
	public GameObject characterMain;

	public Transform[] waypoints;

	public Transform closest;

	// Use this for initialization
	void Start () {
		// Overwrites the first two slots, so the inspector array must hold at least two.
		waypoints [0] = GameObject.Find ("Waypoint").transform;
		waypoints [1] = GameObject.Find ("Waypoint (6)").transform;
		nav = GetComponent<UnityEngine.NavMeshAgent> ();
		characterMain = transform.FindChild("Character_Base").gameObject;

		anim = characterMain.GetComponent<Animator> ();
		GetClosestWaypoint (waypoints);

	}

	// Update is called once per frame
	void Update () {
		if (closest != null) {
			nav.speed = 0.5f;
			nav.destination = closest.position;

			anim.SetFloat("Forward", nav.speed);
		}
	}
	/// <summary>
	/// A strict comparison keeps the earlier point on ties. An empty array leaves closest null, so
	/// Update does nothing.
	/// </summary>
	void GetClosestWaypoint(Transform[] waypoint) 
	{
		closest=null;
		float closestDistance = Mathf.Infinity;
		Vector3 position = transform.position;
		foreach (Transform point in waypoint) 
		{
			float dist=Vector3.Distance(point.position,position);
			if (dist<closestDistance) 
			{
				closest=point;
				closestDistance=dist;
			}
		}
	}
}
