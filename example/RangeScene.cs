/*
 * Builds the fire range scene and runs it twice, first with columnByColumn off and then on,
 * printing every column's slime and mob once per simulated second. Build fills a fresh
 * GameManager's database with three slime prefabs and two mob prefabs. It adds the camera and sets
 * the range's pivots and flags, all before Engine.Play, which is what runs Awake and OnEnable for
 * the built objects. The slimes and mobs properties read back whatever sits under the pivots, and
 * Columns pairs them for printing.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The fire range scene as the engine loads it: GameManager with three friendly slimes and two mobs in its database,
/// the main camera, and the range with its slime and mob pivots.
/// </summary>
public class RangeScene
{
	public GameManager gameManager;
	public ProtoFireRange range;

	public static RangeScene Build (bool columnByColumn, bool mobsAutoAttack)
	{
		var scene = new RangeScene ();
		// Host.GameManager calls Engine.Reset first, so each Build drops the previous scene's
		// objects, coroutines and registered assets.
		GameManager gm = scene.gameManager = Host.GameManager ();
		gm.database.Friendlies = new[] { "Green", "Blue", "Red" }.Select (name => Host.SlimePrefab (name + "Slime")).ToArray ();
		gm.database.Enemies = new[] { MobPrefab ("Dummy", 3), MobPrefab ("Target", 5) };
		Host.MainCamera (gm);

		var go = new GameObject ("FireRange");
		scene.range = go.AddComponent<ProtoFireRange> ();
		scene.range.slimePivot = Host.Child (go.transform, "SlimePivot").transform;
		scene.range.slimePivot.position = new Vector3 (-3f, -2f, 0f);
		scene.range.mobPivot = Host.Child (go.transform, "MobPivot").transform;
		scene.range.mobPivot.position = new Vector3 (3f, -2f, 0f);
		scene.range.columnByColumn = columnByColumn;
		scene.range.mobsAutoAttack = mobsAutoAttack;
		return scene;
	}

	public static GameObject MobPrefab (string name, int attack)
	{
		// Engine.Prefab keeps the mob out of the live scene, so the prefab itself gets no Awake,
		// Start or Update; only copies made by Instantiate do.
		GameObject mob = Engine.Prefab (name);
		mob.layer = Host.MobLayer;
		Host.AddSprite (mob.transform, "Sprite");
		mob.AddComponent<Rigidbody2D> ().drag = 5f;
		mob.AddComponent<CircleCollider2D> ();
		mob.AddComponent<BaseMob> ().mobStats.attack = attack;
		return mob;
	}

	/// <summary>Each column's slime and mob, found under the pivots in column order.</summary>
	public BaseSlime[] slimes { get { return range.slimePivot.GetComponentsInChildren<BaseSlime> (); } }
	public BaseMob[] mobs { get { return range.mobPivot.GetComponentsInChildren<BaseMob> (); } }

	public string Columns ()
	{
		// Zip stops at the shorter array, so a slime without a matching mob is not printed. Each
		// column reads as slime name, x to two decimals, current/max health, then the mob's name
		// and current/max health, such as "x -3.00 10/10 vs ... 4/5", and columns are joined by
		// two spaces.
		return string.Join ("  ", slimes.Zip (mobs, (s, m) => string.Format ("{0} x {1:0.00} {2}/{3} vs {4} {5}/{6}",
			s.name, s.transform.position.x, s.slimeStats.currentHealth, s.slimeStats.maxHealth, m.name, m.mobStats.healthCurrent, m.mobStats.healthMax)));
	}

	public static void Show (float seconds)
	{
		// Each pass rebuilds from scratch and must call Engine.Play before running; Build only
		// creates objects, so without Play no Awake, Start or Update would run.
		foreach (bool columnByColumn in new[] { false, true }) {
			RangeScene scene = Build (columnByColumn, true);
			Engine.Play ();
			Console.WriteLine (columnByColumn ? "Range, all columns at once (DanceAll):" : "Range, column by column (Dance):");
			Host.Run (seconds, second => Console.WriteLine (string.Format ("{0,3}s  {1}", second, scene.Columns ())));
		}
	}
}
