/*
 * Holds a route's PatrolPoints, collected in order from its children, and the walkers registered
 * on it. Walkers ask it for the nearest point or for a point's index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The PatrolPoints among its children, in order, and the walkers registered on it.
/// </summary>
public class PatrolRoute : MonoBehaviour {
	public bool pingPong = true;
	public List<PatrolPoint> patrolPoints = new List<PatrolPoint>();
	public List<GameObject> patrollers = new List<GameObject>();
	
	void Awake () {
		// Replaces any serialized list, so edits to patrolPoints only last if made after Awake.
		patrolPoints = new List<PatrolPoint>(GetComponentsInChildren<PatrolPoint>());
	}
	
	public void Register (GameObject patroller) {
		// A walker already on the list is not added twice.
		if(!patrollers.Contains(patroller))
			patrollers.Add(patroller);
	}
	
	public void UnRegister (GameObject patroller) {
		patrollers.Remove(patroller);
	}
	
	public int GetClosestPatrolPoint (Vector3 position) {
		// With one point, or none, the loop does not run and the method returns 0. Ties keep the
		// lower index.
		int closest = 0;
		for(int i = 1; i < patrolPoints.Count; i++) {
			if((patrolPoints[i].position - position).sqrMagnitude < (patrolPoints[closest].position - position).sqrMagnitude)
				closest = i;
		}
		return closest;
	}
	
	public int GetIndexOfPatrolPoint (PatrolPoint point) {
		return patrolPoints.IndexOf(point);
	}
}
