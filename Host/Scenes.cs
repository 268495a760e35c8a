// The scenes, built in code as Unity would load them: objects, components and their settings, prefabs and blank
// placeholder art in Resources.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		/// <summary>
		/// The order must match the builders in Load: a name's index here picks the builder at the
		/// same index.
		/// </summary>
		static readonly string[] names = { "battle", "rollaball", "patrol", "buttons", "inventory" };

		public static void Load(string name)
		{
			// An unknown name throws before anything is reset, so the running scene is left as it
			// was.
			int index = Array.IndexOf(names, name);
			if (index < 0) throw new ArgumentException("no scene " + name + "; scenes: " + string.Join(", ", names));
			Engine.screenText = Shell.ScreenText;
			// The Resources table is emptied before building, so prefabs and art from an earlier
			// scene don't stay loadable after a reload.
			Resources.table.Clear();
			Action[] builds = { Battle, RollABallScene, Patrol, Buttons, Inventory };
			Engine.LoadScene(name, index, builds[index]);
		}

		static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			// The position is local, so a child's x, y and z are offsets from its parent.
			go.transform.localPosition = new Vector3(x, y, z);
			// A child is built with no turn of its own, whatever its parent's.
			go.transform.localRotation = Quaternion.identity;
			return go;
		}

		/// <summary>
		/// Blank art, 64 by 64 unless sized. Its name is what the screen text prints, as in "gui
		/// texture default_ad".
		/// </summary>
		static Texture2D Art(string name, int width = 64, int height = 64) { return new Texture2D(width, height) { name = name }; }

		static Collider Box(GameObject go, float w, float h, float d = 1f, bool trigger = false)
		{
			// A box collider of w by h by d, with d defaulting to 1. It is a trigger only when
			// asked.
			Collider c = go.AddComponent<Collider>();
			c.size = new Vector3(w, h, d);
			c.isTrigger = trigger;
			return c;
		}

		/// <summary>Sets a serialized private field, as Unity's scene loader does.</summary>
		static void Set(object target, string field, object value)
		{
			// GetField looks only at fields of the runtime type itself, so a private field
			// declared on a base class is not found. A wrong name then throws
			// NullReferenceException at SetValue.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		static void MainCamera(float x = 0, float y = 0, float size = 10f)
		{
			// The camera sits at z -10 and is tagged MainCamera, which is how Camera.main finds
			// it. The orthographic size is half the visible height in world units.
			GameObject cam = Obj("Main Camera", null, x, y, -10);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographicSize = size;
		}

		static void Battle()
		{
			MainCamera();
			GameObject global = Obj("Global");
			global.AddComponent<Analytics>();
			Global g = global.AddComponent<Global>();
			g.Game = "Battle";
			g.GooglePlayAdmob = "admob-placeholder-id";
			g.GooglePlayAnalyticsID = "UA-00000000-1";
			g.GooglePlayAnalyticsApp = "Battle";
			// The build for an Amazon device (UNITY_DEVICE_MODEL) is the Amazon one, with its own ids.
			g.isAmazon = Global.platform() == "amazon";
			g.AmazonAdmob = "admob-amazon-placeholder-id";
			g.AmazonAnalyticsID = "UA-00000000-2";
			g.AmazonAnalyticsApp = "Battle Amazon";
			// SCREENSHOTS_EVERY (seconds) turns the screenshots on.
			string every = Environment.GetEnvironmentVariable("SCREENSHOTS_EVERY");
			// Screenshots stay off unless the variable is set. A value that isn't a number makes
			// float.Parse throw.
			if (!string.IsNullOrEmpty(every))
			{
				g.takesScreenshots = true;
				g.screenshotsEvery = float.Parse(every);
			}
			g.defaultAd = Art("default_ad", 300, 250);
			g.adBorder = Art("ad_border");

			// Each clip is named after its sound; the tests look for output lines of the form
			// "Sound: <name>".
			AudioStore audio = Obj("AudioStore").AddComponent<AudioStore>();
			foreach (string sound in new[] { "shutdown", "splash_large1", "splash_large2", "splash_small", "byebye3", "start_battle1", "start_battle2",
				"auw1", "auw2", "miss", "grenade_collision", "snow_hit", "explosion" })
				audio.store.Add(new AudioPack { name = sound, clip = new AudioClip(sound) });

			ObjectStore objects = Obj("ObjectStore").AddComponent<ObjectStore>();
			// The arguments are collider size, impact power, explosive power and blast radius. For
			// example, the tests expect a snowball's impact of 20 to take 100 health to 80. A
			// grenade resting 1.7 from a target inside radius 3 is expected to do 60 * (3 - 1.7) /
			// 3 = 26.
			objects.store.Add(new ObjectPack { name = "snow", obj = Projectile("snow", 0.4f, 20f, 0f, 0f) });
			objects.store.Add(new ObjectPack { name = "grenade", obj = Projectile("grenade", 0.4f, 5f, 60f, 3f) });
			objects.store.Add(new ObjectPack { name = "rocket", obj = Projectile("rocket", 0.5f, 10f, 80f, 2.5f) });
			objects.store.Add(new ObjectPack { name = "water splash", obj = Engine.Prefab(new GameObject("water splash")) });
			objects.store.Add(new ObjectPack { name = "snow splash", obj = Engine.Prefab(new GameObject("snow splash")) });

			GameObject manager = Obj("GameManager");
			// The tutorial's lines start after initialDelay, which is 1 second here. GameManager
			// holds a reference to the tutorial.
			Tutorial tutorial = manager.AddComponent<Tutorial>();
			tutorial.tutorial = new[] { "Drag the slider to aim: its length is the power.", "Pick a snowball, a grenade or a rocket.", "Knock the other side into the sea!" };
			tutorial.initialDelay = 1f;
			manager.AddComponent<GameManager>().tutorial = tutorial;
			BuildUI();

			BrandingBar bar = Obj("BrandingBar").AddComponent<BrandingBar>();
			// These fields are private, so they are set by reflection, as a loaded scene would set
			// them.
			Set(bar, "showAndroid", true);
			Set(bar, "googleMoreGames", "https://play.google.com/store/apps/developer?id=ExampleStudio");
			Set(Obj("MoreGamersListener").AddComponent<MoreGamersListener>(), "m_debug", true);
			Obj("Example").AddComponent<Example>();

			// A 400-wide trigger at y -9, below the floes at y -5, which catches anything that
			// falls off them.
			Box(Obj("sea", null, 0, -9), 400, 4, 10, true);
			GameObject flake = Obj("snowflake");
			flake.AddComponent<Rigidbody>().mass = 0.01f;
			// The snowflake is built here and turned into the prefab that the "Snow" dropper
			// spawns 12 units up.
			Obj("Snow", null, 0, 12).AddComponent<DropObject>().dropObjPrefab = Engine.Prefab(flake);
			Obj("Cloud", null, 6, 7).AddComponent<Floating>();

			// Nine level prefabs are stored under "Prefab/Level1" to "Prefab/Level9", each built
			// by Level(n) when the scene loads.
			for (int level = 1; level <= 9; level++) Resources.table["Prefab/Level" + level] = Level(level);
			GameObject health = Obj("Health");
			GameObject fill = Obj("bar", health);
			fill.AddComponent<Renderer>();
			// The fill starts at full width 1. The tests read its x scale as the remaining health
			// fraction, for example 0.9 after a hit of 10.
			fill.transform.localScale = new Vector3(1f, 0.1f, 1f);
			health.AddComponent<HealthBar>().bar = fill.transform;
			Resources.table["Prefab/Health"] = Engine.Prefab(health);
			Resources.table["Prefab/Detonator-Grenade"] = Engine.Prefab(new GameObject("Detonator-Grenade"));
			Resources.table["Prefab/Detonator-Rocket"] = Engine.Prefab(new GameObject("Detonator-Rocket"));
			// Materials are keyed "Material/<name>", and the tests check the hand renderer's
			// material name against these.
			foreach (string m in new[] { "m_hand_left", "m_gun_left", "m_hand_right", "m_gun_right" })
				Resources.table["Material/" + m] = new Material(m);
			// Some keys carry a folder prefix and some don't. A lookup must match the key exactly.
			foreach (string t in new[] { "Texture/player_one", "Texture/player_two", "GradStripe", "moreGames", "overlay", "miniLogo_Sprite",
				"Playstore_ico", "Winstore_ico", "Appstore_ico", "Amazon_ico", "Getit_ico" })
				Resources.table[t] = Art(t);
		}

		static void BuildUI()
		{
			GameObject root = Obj("UI Root");
			root.AddComponent<UIPanel>();
			MenuTransition menu = root.AddComponent<MenuTransition>();
			// Every panel hangs under UI Root/Camera/Anchor. The tests send messages to "UI Root"
			// and address buttons by these full paths, so renaming a level breaks them.
			GameObject anchor = Obj("Anchor", Obj("Camera", root));

			GameObject start = Panel("Panel_Start", anchor);
			Label(start, "Label_Title", "Snow Battle");
			Sprite(start, "Button_More", "more_games_btn").gameObject.AddComponent<MoreGamesBtn>();
			Label(Panel("Panel_Instruction", anchor), "Label_Instruction", "Take turns to throw. Knock every enemy into the sea.");

			GameObject campaign = Panel("Panel_Campaign", anchor);
			Label(campaign, "Label_Score", "0");
			// Each campaign button gets its number, 1 to 9, and a Flag sprite child that its
			// LevelButton holds.
			for (int i = 1; i <= 9; i++)
			{
				GameObject button = Sprite(campaign, "Level_" + i, "level_btn").gameObject;
				button.AddComponent<UIButton>();
				LevelButton level = button.AddComponent<LevelButton>();
				level.myNumber = i;
				level.myFlag = Sprite(button, "Flag", "flag");
			}

			GameObject two = Panel("Panel_TwoPlayer", anchor);
			// The two-player buttons Button_1 to Button_9 each get a 1 by 1 collider. Shell.Send
			// checks a collider for being enabled before passing a button as an argument.
			for (int i = 1; i <= 9; i++)
			{
				GameObject button = Obj("Button_" + i, two);
				button.AddComponent<UIButton>();
				Box(button, 1, 1);
				Sprite(button, "Sprite", "level_" + i);
				Sprite(button, "lock", "lock");
			}

			GameObject play = Panel("Panel_Play", anchor);
			foreach (string side in new[] { "left", "right" })
			{
				// One control per side: an aim sprite with a slider child that carries UISlider2.
				// This is the object the "slide" command turns and sets.
				GameObject aim = Sprite(Panel("Panel_Control_" + side, play), "Sprite", "aim_" + side).gameObject;
				Sprite(aim, "Slider", "slider").gameObject.AddComponent<UISlider2>();
			}
			foreach (string weapon in new[] { "snow", "grenade", "rocket" })
			{
				// All three weapon buttons are tagged "Shoot". Only snow starts with the light
				// sprite and as the selected projectile.
				UISprite shot = Sprite(play, weapon, weapon == "snow" ? "weapon_light_btn" : "weapon_dark_btn");
				shot.tag = "Shoot";
				if (weapon == "snow") menu.selProjectile = shot;
			}
			Label(Panel("Panel_Menu", anchor), "Label_Menu", "Paused");

			GameObject over = Panel("Panel_Over", anchor);
			GameObject result = Sprite(over, "Sprite", "result_bg").gameObject;
			// The result labels and sprite start empty, to be filled when a game ends.
			Label(result, "Label_Result", string.Empty);
			Sprite(result, "status_txt", string.Empty);
			GameObject white = Sprite(result, "WhiteBar", "white_bar").gameObject;
			Label(white, "Label_Time", string.Empty);
			Label(white, "Label_Score", string.Empty);
			Sprite(over, "Sprite_End", "the_end");
		}

		static GameObject Panel(string name, GameObject parent) { GameObject p = Obj(name, parent); p.AddComponent<UIPanel>(); return p; }
		static UISprite Sprite(GameObject parent, string name, string sprite) { UISprite s = Obj(name, parent).AddComponent<UISprite>(); s.spriteName = sprite; return s; }
		static void Label(GameObject parent, string name, string text) { Obj(name, parent).AddComponent<UILabel>().text = text; }

		static GameObject Projectile(string type, float size, float impact, float explosive, float radius)
		{
			GameObject shot = Obj(type);
			// Each shot gets mass 0.2, a size-by-size collider, a renderer and its powers. It is
			// then turned into a prefab for the ObjectStore.
			shot.AddComponent<Rigidbody>().mass = 0.2f;
			Box(shot, size, size);
			shot.AddComponent<Renderer>();
			Projectile p = shot.AddComponent<Projectile>();
			p.protype = type;
			p.pow_Impact = impact;
			p.pow_Explosive = explosive;
			p.rad = radius;
			return Engine.Prefab(shot);
		}

		static Texture2D[] Frames(string name, int count)
		{
			Texture2D[] frames = new Texture2D[count];
			// Frame textures are named name_0 to name_(count-1). The tests check the "ready_" and
			// "normal_" prefixes.
			for (int i = 0; i < count; i++) frames[i] = Art(name + "_" + i);
			return frames;
		}

		/// <summary>
		/// Two ice floes with one to three characters each (more in later levels), each floe with a patrol route
		/// whose points the characters stand on; from level 4 the last character of a side has no point.
		/// </summary>
		static GameObject Level(int n)
		{
			GameObject root = Obj("Level" + n);
			// Integer division groups levels in threes: levels 1–3 get 1 character a side, 4–6 get
			// 2 and 7–9 get 3.
			int perSide = 1 + (n - 1) / 3;
			foreach (int sx in new[] { -1, 1 })
			{
				string side = sx < 0 ? "left" : "right";
				// The floe centre moves out 0.3 per level; at level 1 it is ±7.3, where Enemy_0
				// stands.
				float cx = sx * (7f + n * 0.3f);
				Box(Obj("Floe_" + side, root, cx, -5), 4f + 2f * perSide, 1f, 4f).gameObject.AddComponent<Renderer>();
				GameObject route = Obj("Route_" + side, root);
				route.AddComponent<PatrolRoute>();
				for (int k = 0; k < perSide; k++)
				{
					// Characters are spaced 2 apart, centred on the floe. With three a side, the
					// offsets are -2, 0 and 2, mirrored for the left side.
					float x = cx + sx * (k * 2f - (perSide - 1));
					PatrolPoint point = Obj("Point_" + k, route, x, -3.5f).AddComponent<PatrolPoint>();
					GameObject ch = Obj((sx < 0 ? "Player_" : "Enemy_") + k, root, x, -3.5f);
					ch.tag = sx < 0 ? "PlayerOne" : "PlayerTwo";
					// Right-side characters are named Enemy_k, tagged PlayerTwo and turned 180
					// degrees about y to face the left.
					if (sx > 0) ch.transform.rotation = Quaternion.Euler(0, 180, 0);
					Rigidbody body = ch.AddComponent<Rigidbody>();
					// Kinematic at build time, so physics won't move a character until something
					// changes this.
					body.isKinematic = true;
					body.mass = 0.5f;
					Box(ch, 1f, 2f);
					ch.AddComponent<Renderer>();
					Character c = ch.AddComponent<Character>();
					c.normalTexs = Frames("normal", 2);
					c.readyTexs = Frames("ready", 2);
					c.damageTexs = Frames("damage", 2);
					c.movingTexs = Frames("moving", 2);
					c.dieTexs = Frames("die", 3);
					c.route = route.GetComponent<PatrolRoute>();
					// From level 4 the last character of a side has no point. At level 4 that is
					// Player_1 and Enemy_1. Its Point object is still made on the route.
					if (perSide == 1 || k < perSide - 1) c.patPoint = point;
					GameObject hand = Obj("Hand", ch, 0.3f, 0.25f);
					hand.transform.localScale = new Vector3(1f, 0.5f, 1f);
					Obj("hand", hand, 0.4f, 0f).AddComponent<Renderer>();
					// The hand starts inactive; the tests see it active only on the character
					// whose turn is ready.
					hand.SetActive(false);
				}
			}
			return Engine.Prefab(root);
		}

		static void RollABallScene()
		{
			MainCamera();
			// The ground's top face is at y 0, so the ball centred at 0.5 starts resting on it.
			Box(Obj("Ground", null, 0, -0.5f), 40, 1, 40);
			GameObject ball = Obj("Ball", null, 0, 0.5f);
			ball.AddComponent<RollABall>().speed = 500f;
			Box(ball, 1, 1, 1);
			ball.AddComponent<Renderer>();
		}

		static void Patrol()
		{
			MainCamera(5, 5, 12);
			// Two walkers on separate squares: a ping-pong route held at its height at z 0, and a
			// looping one under gravity 20 further along z.
			Walker("Route", true, PatrolMoveController.YType.FREEZE, 0);
			Walker("Loop", false, PatrolMoveController.YType.GRAVITY, 20);
		}

		static void Walker(string name, bool pingPong, PatrolMoveController.YType yType, float z)
		{
			GameObject route = Obj(name);
			PatrolRoute r = route.AddComponent<PatrolRoute>();
			r.pingPong = pingPong;
			float[,] corners = { { 0, 0 }, { 10, 0 }, { 10, 10 }, { 0, 10 } };
			// Four points at the corners of a 10 by 10 square in the x–z plane, offset by z. The
			// walker starts 3 units before the square.
			for (int i = 0; i < 4; i++) Obj("Point_" + i, route, corners[i, 0], 0, z + corners[i, 1]).AddComponent<PatrolPoint>();
			GameObject walker = Obj(name + "_Walker", null, 0, 0, z - 3);
			// The controller sits on the "Body" child, not on the walker's root object.
			PatrolMoveController move = Obj("Body", walker).AddComponent<PatrolMoveController>();
			move.patrolRoute = r;
			move.moveSpeed = 3f;
			move.angularSpeed = 5f;
			move.patrolPointRadius = 1f;
			move.yType = yType;
		}

		static void Buttons()
		{
			MainCamera();
			GUIManager manager = Obj("GUIManager").AddComponent<GUIManager>();
			manager.hitLayer = 1;
			// GUITexture and GUIText positions are viewport fractions, so (0.1, 0.8) is near the
			// top left.
			GUITexture play = Obj("Play", null, 0.1f, 0.8f).AddComponent<GUITexture>();
			play.texture = Art("play_up");
			GUIText title = Obj("Title", null, 0.4f, 0.8f).AddComponent<GUIText>();
			title.text = "Options";
			GameObject cube = Obj("Cube");
			Box(cube, 2, 2, 2);
			cube.AddComponent<Renderer>().material.mainTexture = Art("cube_up");
			GUITexture left = Obj("Left", null, 0.1f, 0.1f).AddComponent<GUITexture>();
			left.texture = Art("left_up");
			foreach (Component c in new Component[] { play, title, cube.transform, left })
			{
				GUIButton button = c.gameObject.AddComponent<GUIButton>();
				// Textures come from the lowercased object name: "Play" gives play_up and
				// play_down, and the cube, reached through its transform, gives cube_up and
				// cube_down.
				button.normalTex = Art(c.name.ToLower() + "_up");
				button.pressedTex = Art(c.name.ToLower() + "_down");
				(c == left ? manager.keys : manager.buttons).Add(button);
			}
		}

		static void Inventory()
		{
			MainCamera();
			InvDatabase db = Obj("Database").AddComponent<InvDatabase>();
			string[] items = { "Sword", "Shield", "Armor", "Boots" };
			InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
			for (int i = 0; i < items.Length; i++)
				db.items.Add(new InvBaseItem { id16 = i + 1, name = items[i], slot = slots[i], minItemLevel = 1, maxItemLevel = 10 * (i + 1), attachment = Engine.Prefab(new GameObject(items[i] + "Model")) });

			GameObject hero = Obj("Hero");
			InvEquipment equipment = hero.AddComponent<InvEquipment>();
			// Id 99 matches no item in the database. Id 3 is the Body item, for which no
			// attachment point is built.
			hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 3, 99 };
			Obj("RightHand", hero, 0.5f, 0.5f).AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
			Obj("LeftHand", hero, -0.5f, 0.5f).AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Shield;

			GameObject ui = Obj("UI Root");
			GameObject random = Obj("Button_Random", ui);
			random.AddComponent<UIButton>();
			random.AddComponent<EquipRandomItem>().equipment = equipment;
			GameObject equipped = Obj("Equipment", ui);
			foreach (InvBaseItem.Slot slot in slots)
			{
				// One labelled slot per item slot, each tied to the hero's equipment.
				UIEquipmentSlot s = Obj(slot.ToString(), equipped).AddComponent<UIEquipmentSlot>();
				s.equipment = equipment;
				s.slot = slot;
				s.label = s.gameObject.AddComponent<UILabel>();
			}
			UIItemStorage storage = Obj("Storage", ui).AddComponent<UIItemStorage>();
			for (int i = 0; i < 4; i++)
			{
				// Four storage slots with indexes 0 to 3, all sharing one storage.
				UIStorageSlot s = Obj("Slot_" + i, storage.gameObject).AddComponent<UIStorageSlot>();
				s.storage = storage;
				s.slot = i;
				s.label = s.gameObject.AddComponent<UILabel>();
			}
		}
	}
}
