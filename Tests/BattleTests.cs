/*
 * Tests level 1 of a two-player battle. Projectiles are spawned from the ObjectStore prefabs with
 * a set velocity, and HitForce is called directly. The tests check health, scores, statuses,
 * sounds, health bars and spawned clones. The constructor's 2.5 seconds let the level settle
 * before each test, and Printed() drops the output up to then.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Level 1 of the battle in a two-player game: Player_0 on the left floe, Enemy_0 at (7.3, -3.5) on the right.</summary>
	public class BattleTests : SceneTest
	{
		public BattleTests()
		{
			Scenes.Load("battle");
			Run("wait 0.2", "send \"UI Root\" GetOnTwoPlayer", "send \"UI Root\" ClickOnLevel \"UI Root/Camera/Anchor/Panel_TwoPlayer/Button_1\"", "wait 2.5");
			Printed();
		}

		/// <summary>
		/// Looked up on every use, so after the enemy is destroyed this throws; tests that outlive
		/// it keep a reference first.
		/// </summary>
		static Character Enemy { get { return GameObject.Find("Enemy_0").GetComponent<Character>(); } }

		static GameObject Throw(string type, float x, float y, float vx, float vy)
		{
			// The shot appears at (x, y, 0) with this velocity. No frame is stepped until the
			// test's next wait.
			GameObject shot = (GameObject)Object.Instantiate(ObjectStore.use.GetObject(type), new Vector3(x, y, 0), Quaternion.identity);
			shot.rigidbody.velocity = new Vector3(vx, vy, 0);
			return shot;
		}

		static int Count(string name) { return Engine.AllObjects().Count(g => g.name == name); }

		[Fact]
		public void SnowballHitDamagesScoresForTheSideInTurnAndIsGone()
		{
			// Thrown from 5.5 toward the enemy at 7.3: an impact of 20 takes health from 100 to
			// 80.
			GameObject snow = Throw("snow", 5.5f, -3.5f, 12f, 0f);
			Run("wait 0.5");
			Assert.Equal(80f, Enemy.health);
			Assert.Equal(120, GameManager.use.score_left);
			Assert.Equal(0, GameManager.use.score_right);
			// A destroyed Unity object converts to false, so this shows the snowball is gone.
			Assert.False(snow);
			Assert.Contains("Sound: snow_hit", Printed());
		}

		[Fact]
		public void GrenadeArmsOnceAndItsBlastFallsOffWithDistance()
		{
			Throw("grenade", 5.8f, -4.1f, 0f, -6f);
			// After 0.7 seconds the grenade has bounced but not gone off, so health is still 100.
			Run("wait 0.7");
			Assert.Equal(100f, Enemy.health);
			Run("wait 1.2");
			string printed = Printed();
			Assert.Equal(1, printed.Split("Sound: explosion").Length - 1);
			Assert.True(printed.Split("Sound: grenade_collision").Length - 1 >= 2);
			float damage = 100f - Enemy.health;
			// At rest on the floe 1.7 from the enemy's centre, inside a radius of 3: 60 * (3 - 1.7) / 3.
			Assert.Equal(26f, damage, 0.5f);
			Assert.Equal((int)damage, GameManager.use.score_left);
		}

		[Fact]
		public void RocketBlastsOnContact()
		{
			GameObject rocket = Throw("rocket", 5f, -3.5f, 15f, 0f);
			Run("wait 0.3");
			Assert.False(rocket);
			Assert.Contains("Sound: explosion", Printed());
			// Exactly one rocket detonator clone must be spawned by the blast.
			Assert.Equal(1, Count("Detonator-Rocket(Clone)"));
			Assert.True(Enemy.health < 90f);
		}

		[Fact]
		public void ShotIntoTheWaterSplashesAndMisses()
		{
			GameObject snow = Throw("snow", 0f, -5f, 0f, -5f);
			Run("wait 0.5");
			Assert.False(snow);
			Assert.Contains("Sound: miss", Printed());
			Assert.Equal(1, Count("water splash(Clone)"));
		}

		[Fact]
		public void ThirdBounceRemovesASnowball()
		{
			// Dropped straight down onto the left floe. After three bounces it is gone, leaving
			// one snow splash per bounce.
			GameObject snow = Throw("snow", -5.2f, 0f, 0f, -20f);
			Run("wait 0.3");
			Assert.True(snow);
			Run("wait 2.5");
			Assert.False(snow);
			Assert.Equal(3, Count("snow splash(Clone)"));
		}

		[Fact]
		public void SmallHitWalksBackToThePatrolPointAndShowsOnTheHealthBar()
		{
			// A hit of 10 takes health to 90 and the bar to 0.9. Once it recovers, the enemy must
			// be back within 0.5 of its patrol point.
			Enemy.HitForce(new Vector3(5f, 0f, 0f), 10f);
			Assert.Equal(CharacterStatus.Damage, Enemy.status);
			Run("wait 5");
			Assert.Equal(CharacterStatus.Normal, Enemy.status);
			Assert.True((Enemy.transform.position - Enemy.patPoint.position).magnitude <= 0.5f);
			Assert.Equal(0.9f, Enemy.hBar.bar.localScale.x, 3);
			Assert.Equal(50, GameManager.use.score_left);
		}

		[Fact]
		public void HitFarFromHomeEndsInDie()
		{
			Enemy.HitForce(Vector3.zero, 10f);
			// Moving it 2.3 away from home while damaged must end in Die.
			Enemy.transform.position += new Vector3(2.3f, 0f, 0f);
			Run("wait 1");
			Assert.Equal(CharacterStatus.Die, Enemy.status);
		}

		[Fact]
		public void NoHealthLeftDiesAndFallsIntoTheSeaForAHundred()
		{
			// Kept in a local, because Enemy's lookup fails once the object is destroyed.
			Character enemy = Enemy;
			// 150 is more than the full 100 health.
			enemy.HitForce(Vector3.zero, 150f);
			Run("wait 1");
			Assert.Equal(CharacterStatus.Die, enemy.status);
			Assert.False(enemy.hBar.gameObject.activeInHierarchy);
			Run("wait 3");
			Assert.False(enemy);
			Assert.Equal(100, GameManager.use.score_left);
			Assert.Contains("Sound: splash_large2", Printed());
			Assert.Equal(1, Count("water splash(Clone)"));
		}

		[Fact]
		public void StatusesAnimateTheirFrames()
		{
			Character player = GameObject.Find("Player_0").GetComponent<Character>();
			Assert.Equal(CharacterStatus.Ready, player.status);
			Assert.True(player.transform.Find("Hand").gameObject.activeInHierarchy);
			Assert.Equal("m_gun_left", player.transform.Find("Hand/hand").renderer.material.name);
			Assert.StartsWith("ready_", player.renderer.material.mainTexture.name);
			Assert.False(Enemy.transform.Find("Hand").gameObject.activeInHierarchy);
			string before = Enemy.renderer.material.mainTexture.name;
			Run("wait 0.5");
			Assert.StartsWith("normal_", before);
			Assert.NotEqual(before, Enemy.renderer.material.mainTexture.name);
		}

		[Fact]
		public void CharacterWithoutAPointComesHomeWhenItLeavesTheView()
		{
			GameManager.maxLv = 4;
			// Level 4 has two characters a side, and Enemy_1 is the one built without a patrol
			// point.
			Run("send \"UI Root\" GetOnTwoPlayer", "send \"UI Root\" ClickOnLevel \"UI Root/Camera/Anchor/Panel_TwoPlayer/Button_4\"", "wait 2");
			Character loner = GameObject.Find("Enemy_1").GetComponent<Character>();
			Assert.Null(loner.patPoint);
			Vector3 home = loner.transform.position;
			// Moved far to the right, out of view; one tenth of a second later it must be back at
			// home.
			loner.transform.position = new Vector3(40f, -3.5f, 0f);
			Run("wait 0.1");
			Assert.Equal(home, loner.transform.position);
		}

		[Fact]
		public void SnowDropsAndTheCloudFloats()
		{
			Vector3 cloud = GameObject.Find("Cloud").transform.position;
			Run("wait 5.2");
			GameObject[] flakes = Engine.AllObjects().Where(g => g.name == "snowflake(Clone)").ToArray();
			// 9 or 10 flakes after 5.2 seconds, and still 9 to 10 three seconds later, so old
			// flakes go as new ones drop.
			Assert.InRange(flakes.Length, 9, 10);
			Assert.All(flakes, f => Assert.InRange(f.transform.position.x, -30f, 30f));
			Run("wait 3");
			Assert.InRange(Count("snowflake(Clone)"), 9, 10);
			Assert.NotEqual(cloud, GameObject.Find("Cloud").transform.position);
			// Its speed follows a sine of peak height 1 a second, so it stays within 2 of where it was.
			Assert.InRange(GameObject.Find("Cloud").transform.position.y - cloud.y, -2f, 2f);
		}
	}
}
