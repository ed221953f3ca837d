/*
 * Xunit tests that drive a built combat scene through simulated time and check slime entry, mob
 * kills and rewards, damage ranges, tile recycling, aggro targeting and joystick movement. Each
 * test gets its scene from Start, which seeds Unity's Random after building and before
 * Engine.Play, then advances time with Host.Run in seconds or frames. StartStill adds switched-off
 * moving, attacking and spawning plus a 1.2 s run past loading. The tests share static engine
 * state such as the seeded Random and scene-wide object searches, so parallel runs are disabled
 * for the assembly.
 */
using System.Linq;
using Peldarix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class CombatTests
{
	/// <summary>
	/// Seeding with 7 between Build and Play makes every random draw during play repeatable, which
	/// the range assertions below depend on; MapTests reuses this entry point.
	/// </summary>
	internal static CombatScene Start ()
	{
		CombatScene scene = CombatScene.Build ();
		Random.InitState (7);
		Engine.Play ();
		return scene;
	}

	/// <summary>Combat past its loading screen, with the slime moving and attacking only when told and no mobs spawning.</summary>
	static CombatScene StartStill ()
	{
		CombatScene scene = Start ();
		scene.combatManager.autoMoves = false;
		scene.combatManager.autoAttacks = false;
		scene.combatManager.mobSpawnChance = 0f;
		// The flags are set before time runs, so nothing moves, attacks or spawns during the 1.2 s
		// wait.
		Host.Run (1.2f);
		return scene;
	}

	[Fact]
	public void CombatSceneLoadsTheSlimeThenKillsMobsForExperienceAndCoins ()
	{
		CombatScene scene = Start ();
		GameManager gm = scene.gameManager;
		Assert.True (gm.soundManager.musicSource.isPlaying);
		Assert.True (gm.inputManager.touchJoyStickLeft.gameObject.activeSelf);
		// ScreenToWorldPoint of zero is the view's left edge, so the slime starts off screen and
		// one second later must sit at the camera's centre x.
		Assert.True (scene.slime.transform.position.x < scene.camera.ScreenToWorldPoint (Vector3.zero).x);
		Host.Run (1f);
		Assert.Equal (scene.slime.transform.position.x, scene.camera.transform.position.x, 2);
		float entered = scene.slime.transform.position.x;

		Host.Run (29f);
		// Difficulty rises by one per kill, as the single-kill test below shows, so it stands in
		// as the kill count here and in the zone text.
		int kills = scene.combatManager.difficulty;
		Assert.True (kills > 0);
		Assert.True (gm.GetSlimeData (0).experience > 0);
		Assert.True (gm.playerData.coins > 0);
		Assert.Contains (gm.soundManager.mobDeathExplode, gm.soundManager.effectsSource.played);
		Assert.Equal ("Zone 0  Difficulty " + kills, gm.uiManager.combatMapText.text);
		Assert.True (scene.slime.transform.position.x > entered + 5f);

		BaseSlime first = scene.slime;
		// Switching the combat manager's object off and on must replace the slime within one
		// frame; Unity's overloaded == makes the destroyed slime compare equal to null, which
		// Assert.Null would not see.
		scene.combatManager.gameObject.SetActive (false);
		scene.combatManager.gameObject.SetActive (true);
		Host.Run (Host.FrameTime);
		Assert.True (first == null);
		Assert.NotNull (scene.slime);
		Assert.True (gm.inputManager.touchJoyStickLeft.gameObject.activeSelf);
	}

	[Fact]
	public void DamageFormulasFollowAttackDefenceStrengthAndLevel ()
	{
		CombatScene scene = Start ();
		CombatManager cm = scene.combatManager;
		// Damage is random, so each formula is sampled 50 times and every draw must land in its
		// band; with attack 2 against defence 5, Player_Basic is expected to go below zero rather
		// than stop at zero.
		for (int i = 0; i < 50; i++) {
			int basic = cm.GetDamageTaken (10, 4, 2, 0, 0, 0, 6, CombatManager.DamageFormula.Enemy_Basic);
			Assert.InRange (basic, 12, 30);
			int player = cm.GetDamageTaken (10, 0, 1, 0, 0, 0, 1, CombatManager.DamageFormula.Player_Basic);
			Assert.InRange (player, 10, 23);
			Assert.True (cm.GetDamageTaken (2, 5, 1, 0, 0, 0, 1, CombatManager.DamageFormula.Player_Basic) < 0);
			Assert.InRange (cm.GetDamageTaken (10, 0, 2, 0, 0, 0, 0, CombatManager.DamageFormula.Physical_Multi), 45, 49);
		}
	}

	[Fact]
	public void TilesSpawnAheadAndRecycleOncePastPlayerStartDistance ()
	{
		CombatScene scene = Start ();
		scene.combatManager.autoMoves = false;
		scene.combatManager.mobSpawnChance = 0f;
		scene.slime.transform.position = Vector3.zero;
		Host.Run (1.2f);
		Assert.Equal (0, scene.combatManager.tiledMapCount);

		// 35.56 is 2 * 17.24 + 1.08, the same spacing ConnectToMap uses in MapTests.
		const float tileWidth = 35.56f;
		for (float x = 0.5f; x < 110f; x += 0.5f) {
			scene.slime.transform.position = new Vector3 (x, 0f, 0f);
			Host.Run (2 * Host.FrameTime);
			// The tile count is the ceiling of x over the width: x = 0.5 gives 1, x = 35.5 still
			// 1, x = 36 gives 2.
			Assert.Equal (Mathf.CeilToInt (x / tileWidth), scene.combatManager.tiledMapCount);
			BaseMap[] tiles = Object.FindObjectsOfType<BaseMap> ();
			// Exactly two BaseMap objects exist at every step, so tiles are reused rather than
			// added.
			Assert.Equal (2, tiles.Length);
			// Every tile x must be a whole multiple of the width; shifting by 1 before
			// Mathf.Repeat and back after turns 35.559 into about -0.001 instead of 35.559, which
			// rounds to 0 at two decimals.
			Assert.All (tiles, t => Assert.Equal (0f, Mathf.Repeat (t.transform.position.x + 1f, tileWidth) - 1f, 2));
		}
	}

	[Fact]
	public void AMobAtZeroDiesOnceAndAHitThatDoesNotKillPlaysTheHitEffect ()
	{
		CombatScene scene = Start ();
		GameManager gm = scene.gameManager;
		scene.combatManager.mobSpawnChance = 0f;
		Host.Run (1.2f);
		UniMob_Base mob = Object.Instantiate (gm.database.Enemies[0]).GetComponent<UniMob_Base> ();
		Host.Run (1f);
		Assert.Contains (mob, scene.combatManager.enemies);

		mob.TakeDamage (1);
		Host.Run (Host.FrameTime);
		Assert.True (mob.hpBar.transform.localScale.x < 1f);
		// The third child of mob_EffectsParent holds the particles expected to play on a hit that
		// does not kill.
		Assert.True (mob.mob_EffectsParent.GetChild (2).GetComponentInChildren<ParticleSystem> ().isPlaying);
		Assert.Contains (gm.soundManager.mobOnHit, gm.soundManager.effectsSource.played);
		Assert.Contains (gm.uiManager.GetComponentsInChildren<Text> (), t => t.text == "1" && t.color.r == 1f);

		int difficulty = scene.combatManager.difficulty;
		// The second call lands on a dead mob and must count nothing: difficulty rises by one and
		// experience and coins equal one mob's reward exactly.
		mob.TakeDamage (mob.mobHealth);
		mob.TakeDamage (mob.mobHealthMax);
		Assert.Equal (difficulty + 1, scene.combatManager.difficulty);
		Assert.Equal (mob.mobExp, gm.GetSlimeData (0).experience);
		Assert.Equal (mob.mobCoin, gm.playerData.coins);
		Assert.DoesNotContain (mob, scene.combatManager.enemies);
		Host.Run (25f);
		Assert.Equal (15, scene.combatManager.deathParticles.particleCount);
		// Reading activeSelf after 25 s shows the mob is deactivated rather than destroyed.
		Assert.False (mob.gameObject.activeSelf);
	}

	[Fact]
	public void MobsSpawnAtTheSpawnChance ()
	{
		CombatScene scene = Start ();
		Host.Run (1.2f);
		// Only enemies added by the 100 calls are counted, so mobs present after loading do not
		// matter.
		int before = scene.combatManager.enemies.Count;
		for (int i = 0; i < 100; i++) {
			scene.combatManager.SpawnAMob ();
		}
		Assert.InRange (scene.combatManager.enemies.Count - before, 70, 90);
	}

	[Fact]
	public void AMobAggroesTheClosestLiveTargetInsideItsRadiusAndNeverItself ()
	{
		CombatScene scene = StartStill ();
		UniMob_Base mob = Object.Instantiate (scene.gameManager.database.Enemies[0]).GetComponent<UniMob_Base> ();
		mob.transform.position = scene.slime.transform.position + Vector3.right * 3f;
		Host.Run (1f);
		Assert.Same (scene.slime.transform, mob.closestAgroTarget);

		// The cached target leaves the radius before the next scan.
		scene.slime.transform.position -= Vector3.right * 20f;
		// One frame is enough to drop the target, so the radius check on the cached target does
		// not wait for the next scan.
		Host.Run (Host.FrameTime);
		Assert.Null (mob.closestAgroTarget);

		// The player mask also matches the mob's own collider.
		mob.whatIsPlayer |= 1 << Host.MobLayer;
		scene.slime.transform.position = mob.transform.position - Vector3.right * 3f;
		Host.Run (1.5f);
		Assert.Same (scene.slime.transform, mob.closestAgroTarget);

		// The first cached target is destroyed before the next scan; a slime further off is still in range.
		BaseSlime other = Object.Instantiate (scene.gameManager.database.Friendlies[0]).GetComponent<BaseSlime> ();
		other.transform.position = mob.transform.position + Vector3.right * 5f;
		Host.Run (1.5f);
		Object.Destroy (scene.slime.gameObject);
		Host.Run (2 * Host.FrameTime);
		Assert.Same (other.transform, mob.closestAgroTarget);
		// The next scan finds the mob's own collider first.
		Host.Run (1.5f);
		Assert.Same (other.transform, mob.closestAgroTarget);
	}

	[Fact]
	public void WithAutoMovesOffTheJoystickDragMovesTheSlime ()
	{
		CombatScene scene = StartStill ();
		Vector3 from = scene.slime.transform.position;
		// Pressing at y 100 and dragging to y 400 must give a straight-up swipe; over one second y
		// rises by just under defaultSpeed while x stays put.
		Engine.SetMouse (new Vector3 (100f, 100f, 0f), true);
		Host.Run (Host.FrameTime);
		Engine.SetMouse (new Vector3 (100f, 400f, 0f), true);
		Host.Run (1f);
		Assert.Equal (Vector2.up, scene.gameManager.inputManager.tPosSwipeLeftDir);
		Assert.Equal (from.x, scene.slime.transform.position.x, 2);
		Assert.InRange (scene.slime.transform.position.y - from.y, 0.9f * scene.combatManager.defaultSpeed, scene.combatManager.defaultSpeed);
	}
}
