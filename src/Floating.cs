using UnityEngine;
using System.Collections;

public class Floating : MonoBehaviour {
	
	public float height = 1;
	public float speed = 1;
	
	void Start() {
		StartCoroutine(FloatingObject());
	}
	
	/// <summary>
	/// A rigidbody gets a sine velocity peaking at height; otherwise the transform moves at that
	/// velocity, except while timeScale is zero.
	/// </summary>
	IEnumerator FloatingObject() {
		while(true) {
			if(rigidbody) {
				rigidbody.velocity = Mathf.Sin(Time.time * speed) * height * Vector3.up;
			} else {
				if(Time.timeScale > 0)
					transform.Translate(Mathf.Sin(Time.time * speed) * height * Time.deltaTime * Vector3.up);
			}
			
			
			yield return null;
		}
	}
	
}
