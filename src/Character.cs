/*
 * Runs one character's life cycle: side-specific materials, sprite animation per status, taking
 * hits, falling into the sea and walking back along a patrol route. SetStatus is the hub and
 * starts one animation coroutine per status. Each coroutine loops only while status still matches,
 * so a new status ends the old loop at its next check. HitForce and HitHealth lead into
 * PlayDamage, which ends either in MoveToStart back to Normal or in Die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour {
	
	public CharacterStatus status;
	public float health = 100;
	
	
	public Texture2D[] normalTexs;
	public Texture2D[] readyTexs;
	public Texture2D[] damageTexs;
	public Texture2D[] movingTexs;
	public Texture2D[] dieTexs;
	public Texture2D waveTex;
	public PatrolRoute route;
	public PatrolPoint patPoint;
	
	/// <summary>
	/// This is the largest distance from sPoint at which a damaged character still walks back
	/// instead of dying.
	/// </summary>
	private float distCango = 2f;
	private Vector3 sPoint;
	
	public Material matHand;
	public Material matGun;
	
	public HealthBar hBar;
	
	IEnumerator Start() {
		if(tag == "PlayerOne") {
			matHand = Resources.Load("Material/m_hand_left") as Material;
			matGun = Resources.Load("Material/m_gun_left") as Material;
			waveTex = Resources.Load("Texture/player_one") as Texture2D;
		} else {
			matHand = Resources.Load("Material/m_hand_right") as Material;
			matGun = Resources.Load("Material/m_gun_right") as Material;
			waveTex = Resources.Load("Texture/player_two") as Texture2D;
		}
		yield return 0;
		StartCoroutine(MoveToStart(CharacterStatus.Normal));
		
		hBar = (Instantiate(Resources.Load("Prefab/Health"), transform.position, Quaternion.identity) as GameObject).GetComponent<HealthBar>();
		hBar.transform.parent = transform;
		hBar.transform.localPosition = new Vector3(-0.25f, 0.6f, 0);
		
		yield return new WaitForSeconds(0.5f);
		sPoint = transform.position;
	}
	
	void OnTriggerEnter(Collider other) {
		Debug.Log("trigged with " + other.name);
		if(other.name == "sea") {
			SetStatus(CharacterStatus.Die);
			// Destroy takes effect at the end of the frame, so the sound, splash and score below
			// still run.
			Destroy(gameObject);
			AudioStore.Play("splash_large2");
			Instantiate(ObjectStore.use.GetObject("water splash"), new Vector3(transform.position.x, other.transform.position.y, transform.position.z), Quaternion.identity);
			
			if(GameManager.use.curTurn == "left") {
				GameManager.use.score_left += 100;
			} else if(GameManager.use.curTurn == "right") {
				GameManager.use.score_right += 100;
			}
			
			AudioStore.Play("byebye3");
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		Character ch = collision.gameObject.GetComponent<Character>();
		// Damage -1 makes the other character derive its damage from half of this body's velocity.
		if(ch)
			ch.HitForce(rigidbody.velocity * 0.5f, -1);
	}
	
	void OnBecameInvisible() {
		// An off-screen character snaps home only if it has no patrol point, a recorded start and
		// is idle.
		if(!patPoint && sPoint != Vector3.zero && status == CharacterStatus.Normal)
			transform.position = sPoint;
	}
	
	public void SetStatus(CharacterStatus st) {
		status = st;
		
		if(status == CharacterStatus.Ready) {
			transform.Find("Hand").gameObject.SetActive(true);
		} else {
			transform.Find("Hand").gameObject.SetActive(false);
		}
		
		switch(status) 
		{
		case CharacterStatus.Normal:
			StartCoroutine(PlayNormal());
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			// A character that returns to Normal at zero health dies instead.
			if(health < 1)
				SetStatus(CharacterStatus.Die);
			break;
		case CharacterStatus.Damage:
			StartCoroutine(PlayDamage());
			break;
		case CharacterStatus.Ready:
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			StartCoroutine(PlayReady());
			break;
		case CharacterStatus.Moving:
			StartCoroutine(PlayMoving());
			break;
		case CharacterStatus.Die:
			StartCoroutine( PlayDie() );
			break;
		default:
			break;
		}
	}
	
	IEnumerator PlayNormal() {
		int texCnt = 0;
		while(status == CharacterStatus.Normal) {
			renderer.material.mainTexture = normalTexs[texCnt];
			yield return new WaitForSeconds(0.5f);
			++texCnt;
			texCnt %= normalTexs.Length;
		}
	}
	
	
	IEnumerator PlayReady() {
		transform.Find("Hand").gameObject.SetActive(true);
		Transform hand = transform.Find("Hand/hand");
		hand.renderer.material = matHand;
		renderer.material.mainTexture = waveTex;
		
		Vector3 oldEuler = hand.parent.localEulerAngles;
		// Rocks the hand's parent between -30 and 0 degrees about z for one second before the gun
		// is shown.
		TweenRotation tr = UITweener.Begin<TweenRotation>(hand.parent.gameObject, 0.25f);
		tr.from = Vector3.forward * -30;
		tr.to = Vector3.zero;
		tr.style = UITweener.Style.PingPong;
		
		AudioStore.Play(GameManager.use.curTurn == "left"? "start_battle2" : "start_battle1");
		yield return new WaitForSeconds(1);
		Destroy(tr);
		hand.parent.localEulerAngles = oldEuler;
		hand.renderer.material = matGun;
		
		int texCnt = 0;
		while(status == CharacterStatus.Ready) {
			renderer.material.mainTexture = readyTexs[texCnt];
			yield return new WaitForSeconds(0.5f);
			++texCnt;
			texCnt %= readyTexs.Length;
		}
	}
	
	IEnumerator PlayMoving() {
		int texCnt = 0;
		while(status == CharacterStatus.Moving) {
			renderer.material.mainTexture = movingTexs[texCnt];
			yield return new WaitForSeconds(0.5f);
			++texCnt;
			texCnt %= movingTexs.Length;
		}
	}
	
	IEnumerator PlayDamage() {
		// Random.Range with ints excludes the upper bound, so this plays auw1 or auw2.
		AudioStore.Play("auw" + Random.Range(1,3));
		int texCnt = 0;
		
		while(status == CharacterStatus.Damage) {
			renderer.material.mainTexture = damageTexs[texCnt];
			
			if(health < 1) {
				SetStatus(CharacterStatus.Die);
				yield break;
			}
			
			yield return new WaitForSeconds(0.5f);
			++texCnt;
			texCnt %= damageTexs.Length;
			
			// The hit ends once the body nearly stops or sinks below the sea, checked after each
			// 0.5 s frame.
			if(rigidbody.velocity.magnitude < 0.5f || transform.position.y < GameObject.Find("sea").transform.position.y) {
				rigidbody.velocity = Vector3.zero;
				break;
			}
		}
		
		// A character above 1 health and within distCango of home walks back; any other case dies.
		// For example, health 40 at 1.5 units away returns, but at 3 units away it dies.
		if(health > 1) {
			if((transform.position - sPoint).magnitude < distCango) {
				StartCoroutine(MoveToStart(CharacterStatus.Normal));
				yield break;
			}
		}
		
		SetStatus(CharacterStatus.Die);
	}
	
	IEnumerator PlayDie() {
		int cnt = 0;
		while(status == CharacterStatus.Die && cnt < dieTexs.Length) {
			renderer.material.mainTexture = dieTexs[cnt];
			yield return new WaitForSeconds(0.5f);
			++cnt;
		}
		
		// Once it is a trigger, the body passes through solid colliders.
		collider.isTrigger = true;
	}
	
	public void HitForce(Vector3 force, float damage = -1) {
		if(rigidbody.isKinematic) rigidbody.isKinematic = false;
		// Only z and rotation stay frozen, so the push can move the body sideways. The impulse is
		// a tenth of the force plus an equal upward kick, so force (10,0,0) gives (1,1,0).
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		rigidbody.AddForce(force * 0.1f + Vector3.up * force.magnitude * 0.1f, ForceMode.Impulse);
		
		// Negative damage is derived from the force: a magnitude of 10 costs 60 health.
		if(damage < 0)
			HitHealth(force.magnitude * 6);
		else
			HitHealth(damage);
		
		if(GameManager.use.curTurn == "left") {
			// The cast truncates the magnitude before the multiply, so 7.9 scores 70.
			GameManager.use.score_left += (int)force.magnitude * 10;
		} else if(GameManager.use.curTurn == "right") {
			GameManager.use.score_right += (int)force.magnitude * 10;
		}
	}
	
	public void HitHealth(float damage) {
		print(health + " -" + damage + " = " + (health - damage));
		health -= damage;
		hBar.StartCoroutine(hBar.SetHealth(health));
		SetStatus(CharacterStatus.Damage);
	}
	
	IEnumerator MoveToStart(CharacterStatus nextStatus) {
		
		if(!patPoint) {
			SetStatus(nextStatus);
			yield break;
		}
		
		PatrolRoute patRoute = patPoint.route;
		// The direction points from the nearest index toward patPoint's index. With patPoint at 2
		// and near at 5, dir is -1 and the first target is index 4.
		int near = patRoute.GetClosestPatrolPoint(transform.position);
		int dir = 0;
		if(patRoute.GetIndexOfPatrolPoint(patPoint) < near) {
			dir = -1;
		} else if(patRoute.GetIndexOfPatrolPoint(patPoint) > near) {
			dir = 1;
		} else {
			dir = 0;
		}
		
		
		Vector3 tarPos = patRoute.patrolPoints[near + dir].position;
		
		yield return new WaitForSeconds(0.5f);
				
		// Steers at speed 2 each frame until within 0.5 of patPoint. Whenever it comes within 0.5
		// of the target, the target moves one index in dir; past either end of the list, the
		// current target is kept.
		while((transform.position - patPoint.position).magnitude > 0.5f) {
			rigidbody.velocity = (tarPos - transform.position).normalized * 2;
			
			yield return null;
			if((transform.position - tarPos).magnitude < 0.5f) {
				near = patRoute.GetClosestPatrolPoint(tarPos);
				if(near + dir < 0 || near + dir >= patRoute.patrolPoints.Count)
					continue;
				tarPos = patRoute.patrolPoints[near + dir].position;
			}
		}
			
		SetStatus(nextStatus);
	}
}
