using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a battle: the level, whose turn it is, the shots and the scores. The left side is the player
/// (tag PlayerOne); in a campaign the computer plays the right side.
/// </summary>
public class GameManager : MonoBehaviour {
	
	public static GameManager use;
	public static int maxLv = 1;
	public static int curLv = 1;
	// 0 is a campaign, 1 two players.
	public static int mode = 0;
	
	public Tutorial tutorial;
	public string curTurn = "left";
	public int score_left;
	public int score_right;
	public int total_score;
	public float startTime;
	public float maxShotSpeed = 20f;
	
	GameObject level;
	GameObject shot;
	Character shooter;
	Vector3 shotFrom;
	float handAngle;
	float shotPower = 1.0f;
	
	void Awake () {
		use = this;
		maxLv = PlayerPrefs.GetInt("maxLv", 1);
	}
	
	public void StartGame(int lv)
	{
		ClearLevel();
		level = Instantiate(Resources.Load("Prefab/Level" + lv)) as GameObject;
		score_left = 0;
		score_right = 0;
		startTime = Time.time;
		curTurn = "left";
		StartCoroutine(BeginTurn());
	}
	
	public void ClearLevel()
	{
		StopAllCoroutines();
		if(level) Destroy(level);
		foreach(Projectile projectile in FindObjectsOfType<Projectile>())
		{
			Destroy(projectile.gameObject);
		}
		shooter = null;
		shot = null;
		MenuTransition.use.HidePanel("Panel_Control_left");
		MenuTransition.use.HidePanel("Panel_Control_right");
	}
	
	public void ControlHand(float angle, float power)
	{
		handAngle = angle;
		shotPower = power;
		if(shooter)
		{
			shooter.transform.Find("Hand").localEulerAngles = new Vector3(0f, 0f, handAngle);
		}
	}
	
	public void Shoot(UISprite selProjectile)
	{
		Launch(selProjectile.name);
	}
	
	/// <summary>
	/// Throws the named ObjectStore projectile along the hand; the right side faces left, so its aim is
	/// mirrored. One shot a turn.
	/// </summary>
	void Launch(string projectileName)
	{
		if(!shooter || shot) return;
		MenuTransition.use.HidePanel("Panel_Control_" + curTurn);
		Transform hand = shooter.transform.Find("Hand");
		Vector3 dir = hand.right;
		shotFrom = shooter.transform.position;
		shot = Instantiate(ObjectStore.use.GetObject(projectileName), hand.position + dir, Quaternion.identity) as GameObject;
		shot.transform.right = dir;
		shot.rigidbody.velocity = dir * shotPower * maxShotSpeed;
		StartCoroutine(EndTurn());
	}
	
	IEnumerator BeginTurn()
	{
		// The characters settle at their start before the first of the side in turn gets ready.
		yield return new WaitForSeconds(1.0f);
		shooter = FirstAlive(curTurn);
		if(!shooter) yield break;
		// Aimed before it gets ready: PlayReady puts the hand back to the angle it finds.
		ControlHand(handAngle, shotPower);
		shooter.SetStatus(CharacterStatus.Ready);
		if(mode == 0 && curTurn == "right")
		{
			StartCoroutine(ComputerTurn());
		}
		else
		{
			MenuTransition.use.ShowPanel("Panel_Control_" + curTurn);
		}
	}
	
	/// <summary>
	/// Once the shot and the characters it moved have settled, a side with nobody left ends the battle
	/// and the side still standing holds the turn; otherwise the turn passes.
	/// </summary>
	IEnumerator EndTurn()
	{
		float waited = 0f;
		while(waited < 20f && (shot || Unsettled()))
		{
			waited += Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		
		bool leftAlive = FirstAlive("left") != null;
		bool rightAlive = FirstAlive("right") != null;
		if(!leftAlive || !rightAlive)
		{
			if(leftAlive != rightAlive) curTurn = leftAlive ? "left" : "right";
			if(mode == 0 && curTurn == "right") Global.OnPlayerFailed(shotFrom);
			MenuTransition.use.SetStatus(GameStatus.end);
			yield break;
		}
		
		if(shooter && shooter.status == CharacterStatus.Ready) shooter.SetStatus(CharacterStatus.Normal);
		curTurn = curTurn == "left" ? "right" : "left";
		StartCoroutine(BeginTurn());
	}
	
	/// <summary>
	/// The computer aims at the first player standing with the speed that carries a 45 degree throw
	/// that far, give or take a little, and picks a weapon at random.
	/// </summary>
	IEnumerator ComputerTurn()
	{
		yield return new WaitForSeconds(1.5f);
		Character target = FirstAlive("left");
		if(!shooter || !target) yield break;
		float distance = Mathf.Abs(target.transform.position.x - shooter.transform.position.x);
		float speed = Mathf.Sqrt(distance * -Physics.gravity.y) * Random.Range(0.9f, 1.1f);
		ControlHand(45f + Random.Range(-5f, 5f), Mathf.Clamp01(speed / maxShotSpeed));
		string[] weapons = { "snow", "grenade", "rocket" };
		Launch(weapons[Random.Range(0, weapons.Length)]);
	}
	
	bool Unsettled()
	{
		foreach(Character ch in FindObjectsOfType<Character>())
		{
			// A dying character falls through its floe into the sea before the turn is over.
			if(ch.status != CharacterStatus.Normal && ch.status != CharacterStatus.Ready) return true;
			if(!ch.rigidbody.isKinematic && ch.rigidbody.velocity.magnitude > 0.5f) return true;
		}
		return false;
	}
	
	Character FirstAlive(string side)
	{
		foreach(Character ch in FindObjectsOfType<Character>())
		{
			if((ch.tag == "PlayerOne") == (side == "left") && ch.status != CharacterStatus.Die && ch.health >= 1) return ch;
		}
		return null;
	}
}
