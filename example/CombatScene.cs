/*
 * Builds a combat scene from placeholder objects and runs it while printing figures. Build must
 * come first: Host.GameManager resets the engine and creates the GameManager. The database is then
 * filled with one slime, two mobs, one map tile and the poop, and the camera, loading screen and
 * CombatManager are added. Show plays the engine and prints one line of figures per simulated
 * second through Host.Run.
 */
using System;
using System.Linq;
using Peldarix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The combat scene as the engine loads it: GameManager and managers, the main camera, a loading screen and the
/// combat manager, with a friendly slime, two mobs and a map tile as prefabs.
/// </summary>
public class CombatScene
{
	public GameManager gameManager;
	public CombatManager combatManager;
	public Camera camera;

	public static CombatScene Build ()
	{
		var scene = new CombatScene ();
		// GameLoadSelectedSlime instantiates Friendlies[classType], so classType 0 must stay
		// inside the one-entry Friendlies array set below.
		GameManager gm = scene.gameManager = Host.GameManager (new SlimeData { classType = 0, level = 1 });
		gm.database.Friendlies = new[] { Host.SlimePrefab ("Slime") };
		gm.database.Enemies = new[] { MobPrefab ("Bat", 30f, 10f, 5f), MobPrefab ("Crab", 50f, 20f, 8f) };
		GameObject map = Engine.Prefab ("Meadow");
		Host.Map (map);
		gm.database.Maps = new[] { map };
		Resources.Register ("GameObjects/Maps/Meadow", map);
		gm.database.Poop = Engine.Prefab ("Poop");

		scene.camera = Host.MainCamera (gm);
		new GameObject ("LoadingScreen").AddComponent<LoadingScreen> ();

		var combat = new GameObject ("CombatManager");
		combat.AddComponent<CombatProperties> ();
		scene.combatManager = combat.AddComponent<CombatManager> ();
		scene.combatManager.deathParticles = Host.Child (combat.transform, "DeathParticles").AddComponent<ParticleSystem> ();
		scene.combatManager.deathParticles.playOnAwake = false;
		// With autoMoves set, BaseSlime.Update skips its own MoveBody call, so the combat
		// direction does not steer the slime.
		scene.combatManager.autoMoves = true;
		scene.combatManager.autoAttacks = true;
		return scene;
	}

	/// <summary>A mob with its HP bar, level label, effects (attack, walk and hit particles) and sprite sheets.</summary>
	public static GameObject MobPrefab (string name, float baseHealth, float baseExp, float baseCoin)
	{
		GameObject mob = Engine.Prefab (name);
		mob.layer = Host.MobLayer;
		var body = mob.AddComponent<Rigidbody2D> ();
		body.drag = 5f;
		var hitBox = mob.AddComponent<CircleCollider2D> ();
		Host.Child (mob.transform, "HpBar").AddComponent<UniMob_HpBar> ();
		GameObject level = Host.Child (mob.transform, "Lvl");
		level.AddComponent<Text> ();
		level.AddComponent<UniMob_Lvl> ();
		GameObject effects = Host.Child (mob.transform, "Effects");
		foreach (string effect in new[] { "Attack", "Walk", "Hit" }) {
			Host.Child (Host.Child (effects.transform, effect).transform, "Particles").AddComponent<ParticleSystem> ();
		}

		var uniMob = mob.AddComponent<UniMob_Base> ();
		uniMob.mob_Name = name;
		uniMob.mob_SpriteRenderer = Host.AddSprite (mob.transform, "Sprite");
		uniMob.mob_Rigidbody = body;
		uniMob.mob_HitBox = hitBox;
		uniMob.mob_EffectsParent = effects.transform;
		// Six attack sprites cover indices 0 to 5, the highest frame UniMob_Properties hands out:
		// idle 0 and 1, ranged attack 2 to 5.
		uniMob.attackSprites = Host.BlankSprites (name + "Attack", 6);
		uniMob.walkSprites = Host.BlankSprites (name + "Walk", 3);
		// This is a layer mask: 1 << 8 = 256 selects only the layer SlimePrefab puts slimes on,
		// while the mob itself sits on layer 9.
		uniMob.whatIsPlayer = 1 << Host.PlayerLayer;
		uniMob.mobLevel = 1;
		uniMob.mobBaseHealth = baseHealth;
		uniMob.mobBaseExp = baseExp;
		uniMob.mobBaseCoin = baseCoin;
		uniMob.mobBaseDamage = 5f;
		uniMob.mobBaseScale = 1f;
		return mob;
	}

	public BaseSlime slime { get { return combatManager.playerSlime; } }

	public string Figures (int second)
	{
		// A destroyed or absent player slime prints as dead, with x as NaN, instead of throwing.
		string health = slime != null ? slime.slimeStats.currentHealth + "/" + slime.slimeStats.maxHealth : "dead";
		float x = slime != null ? slime.transform.position.x : float.NaN;
		// The kills column is derived as difficulty less ZoneLvlRequirements at mapLevel, so
		// mapLevel must be a valid index.
		return string.Format ("{0,3}s  slime x {1,7:F2}  health {2}  tiles spawned {3}  enemies {4}  kills {5} (difficulty {6})  exp {7}  coins {8}",
			second, x, health, combatManager.tiledMapCount, combatManager.enemies.Count, combatManager.difficulty - gameManager.database.ZoneLvlRequirements[combatManager.mapLevel],
			combatManager.difficulty, gameManager.GetSlimeData (0).experience, gameManager.playerData.coins);
	}

	public static void Show (float seconds)
	{
		CombatScene scene = Build ();
		Engine.Play ();
		Console.WriteLine ("Combat: " + scene.gameManager.uiManager.combatMapText.text + ", music " + scene.gameManager.soundManager.musicSource.clip.name);
		// Host.Run ticks 0.02 s frames, so 30 seconds is 1500 frames and the callback prints after
		// every 50th, for seconds 1 to 30.
		Host.Run (seconds, second => Console.WriteLine (scene.Figures (second)));
		Console.WriteLine ("Combat map: " + scene.gameManager.uiManager.combatMapText.text);
	}
}
