/*
 * Caches its world position in Awake and, if no route is set, takes the PatrolRoute on its parent.
 */
using UnityEngine;

public class PatrolPoint : MonoBehaviour {
	public Vector3 position;
	public PatrolRoute route;
	
	public void Awake () {
		position = transform.position;
		
		if (route == null)
			route = transform.parent.GetComponent<PatrolRoute>();
	}
}
