/*
 * Drives a projectile whose behaviour is picked by protype: snow, grenade or rocket. Entering a
 * sea or WaterWave trigger sinks it with a splash. Other triggers start a grenade's one-second
 * fuse or destroy any other type. Collisions push any Character hit; snow then splashes and wears
 * out, grenades arm, and rockets explode at once. The hitted flag keeps a grenade or rocket from
 * arming or exploding twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Projectile : MonoBehaviour {
	
	public string protype=string.Empty;
	public bool hitted=false;
	public int hits=0;
	public float pow_Impact;
	public float pow_Explosive;
	public float rad;
	
	static Dictionary<string,int> bm;
	
	void Start () {
		// Removes the projectile after ten seconds even if it never hits anything.
		Destroy(gameObject,10.0f);
	}
	
	void Update () {
		if(protype=="rocket"){
			// Slerping by Time.deltaTime turns the rocket's right axis gradually toward its
			// velocity, so it follows its arc.
			transform.right=Vector3.Slerp(transform.right,transform.rigidbody.velocity.normalized,Time.deltaTime);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(protype=="snow"||protype=="grenade"){
			AudioStore.Play("splash_small");
		}
		else if(protype=="rocket"){
			AudioStore.Play("splash_large1");
		}
		
		if(other.collider.name=="sea"||other.gameObject.layer==LayerMask.NameToLayer("WaterWave")){
			//水没
			Instantiate(ObjectStore.use.GetObject("water splash"),
				new Vector3(transform.position.x,other.transform.position.y,transform.position.z),
				Quaternion.identity);
			AudioStore.Play("miss");
			Destroy(gameObject);
		}
		else if(protype=="grenade"){
			AudioStore.Play("grenade_collision");
				// hitted is shared with OnCollisionEnter, so only the first trigger or collision
				// starts the fuse.
				if(hitted) return;
				hitted=true;
			StartCoroutine(ExplodeGrenade(1.0f));
		}
		else Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collision){
		Character character=collision.gameObject.GetComponent<Character>();
		if(character)character.HitForce(rigidbody.velocity,pow_Impact);
		
		switch(protype){
		case "snow":
			AudioStore.Play("snow_hit");
			if(character){
				Destroy(gameObject);
			}
			else{
				Instantiate(ObjectStore.use.GetObject("snow splash"),transform.position,Quaternion.identity);
				hits++;
				// The first two non-character hits leave a splash and keep it alive; the third
				// destroys it.
				if(hits>2)Destroy(gameObject);
			}
			break;
		case "grenade":
			AudioStore.Play("grenade_collision");
				if(hitted) break;
				hitted=true;
			StartCoroutine(ExplodeGrenade(1.0f));
			break;
		case "rocket":
				if(hitted) break;
				hitted=true;
			GameObject detPrefab=Resources.Load("Prefab/Detonator-Rocket") as GameObject;
			Instantiate(detPrefab,transform.position,transform.rotation);
			Explode(rad,pow_Explosive,transform.position);
			AudioStore.Play("explosion");
			Destroy(gameObject);
			break;
		}
	}
	
	#region specialize
	
	private IEnumerator ExplodeGrenade(float duration){
		float t=duration;
		// Counts frame time down to zero, waiting one frame per loop.
		while(t>0){
			t-=Time.deltaTime;
			yield return 0;
		}
		GameObject detPrefab=Resources.Load("Prefab/Detonator-Grenade") as GameObject;
		Instantiate(detPrefab,transform.position,transform.rotation);
		Explode(rad,pow_Explosive,transform.position);
		AudioStore.Play("explosion");
		yield return 0;
		Destroy(gameObject);
	}
	
	private void Explode(float radius,float power,Vector3 explosionPos){
		Collider[] cols=Physics.OverlapSphere(explosionPos,radius);
		foreach(Collider col in cols){
			if(col&&col.rigidbody){
				Character linkCharacter=col.gameObject.GetComponent<Character>();
				
				Debug.Log(col.rigidbody.name);
				col.rigidbody.isKinematic=false;
				col.rigidbody.AddExplosionForce(power,explosionPos,radius,3);
				
				if(linkCharacter){
					// Damage falls off linearly with distance, e.g. power 100, radius 5, distance
					// 2 gives 100*3/5 = 60; at or beyond the radius it is 0, and the cast
					// truncates.
					int point=(int)(power*Mathf.Clamp(radius-(col.rigidbody.transform.position-explosionPos).magnitude,0f,radius)/(radius));
					
					// If curTurn is neither side, no score is added but damage still applies.
					if(GameManager.use.curTurn=="left"){
						GameManager.use.score_left+=point;
					}
					else if(GameManager.use.curTurn=="right"){
						GameManager.use.score_right+=point;
					}
					
					linkCharacter.HitHealth(power*Mathf.Clamp(radius-(col.rigidbody.transform.position-explosionPos).magnitude,0f,radius)/(radius));
				}
			}
		}
	}
	#endregion
}
