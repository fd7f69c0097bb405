/*
 * Draws the path formed by this object's children when it is selected in the editor. Children are
 * taken in hierarchy order with the root left out, each is joined to the one before by a line, and
 * every node after the first gets a sphere.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathScript : MonoBehaviour {

	private List <Transform> path;
	private Color rayColor = Color.white;

	void OnDrawGizmosSelected() {


		Gizmos.color = rayColor;

		Transform[] pathGO = transform.GetComponentsInChildren<Transform>();
		path = new List<Transform> ();

		foreach(Transform t in pathGO) {
			if(t != transform) {
					path.Add(t);
			}
		}

		for(int i = 0; i < path.Count; i++) {
			Vector3 position = path[i].position;
			if(i > 0) {
				Vector3 previous = path[i - 1].position;
				Gizmos.DrawLine(previous, position);
				Gizmos.DrawWireSphere(position, 0.3f);
			}
		}
	}
}
