/*
 * Every half second, spawns a copy of dropObjPrefab up to 30 units to either side and destroys
 * each copy after 5 seconds, without end.
 */
using UnityEngine;
using System.Collections;

public class DropObject : MonoBehaviour {
	public GameObject dropObjPrefab;
	
	void Start() {
		StartCoroutine(DropObj());
	}
	
	IEnumerator DropObj() {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			GameObject dropObj = Instantiate(dropObjPrefab, transform.position + Vector3.right * Random.Range(-30f, 30f), Quaternion.identity) as GameObject;
			Destroy(dropObj, 5);
		}
	}
	
}
