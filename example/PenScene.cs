/*
 * Builds the play pen with two slimes and no combat manager, then scripts a session against it.
 * Build sets the database's poop and adds the camera and PlayPenManager. It then creates the map,
 * instantiates the slimes, the orb counter and the two liquid sprites, and registers the resources
 * the scene uses. Show drives it in order: a slime eats, a drag moves it off its poop, a tap lands
 * on the poop, the slimes emote, the orb counter runs, one slime dies, and the liquid materials
 * are printed.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The play pen scene as the engine loads it: GameManager, the main camera, the pen's manager, its map, two slimes,
/// an orb counter and two liquid effect sprites.
/// </summary>
public class PenScene
{
	public GameManager gameManager;
	public BaseMap map;
	public BaseSlime[] slimes;
	public CountModule counter;
	public _2dxFX_Liquid liquid;
	public _2dxFX_Liquify liquify;

	public static PenScene Build ()
	{
		var scene = new PenScene ();
		// The slimes have classType 1 and 2, and PoopPrefab makes sprites for classTypes 0 to 2,
		// so each class has a matching poop sprite.
		var slimeData = new[] { new SlimeData { classType = 1, level = 3 }, new SlimeData { classType = 2, level = 4 } };
		GameManager gm = scene.gameManager = Host.GameManager (slimeData);
		gm.database.Poop = PoopPrefab ();
		Host.MainCamera (gm);
		// No combat manager is created, so BaseSlime.MoveBody falls back to moveSpeed and
		// InputManager.SetControlScheme picks Drag.
		new GameObject ("PlayPenManager").AddComponent<PlayPenManager> ();

		scene.map = Host.Map (new GameObject ("Pen"));
		// Show reads child 0 of spawnedObjectsParent, so this Rock must stay its first child.
		Host.Child (scene.map.spawnedObjectsParent, "Rock");

		GameObject slimePrefab = Host.SlimePrefab ("Slime");
		scene.slimes = slimeData.Select ((data, i) => {
			var slime = UnityEngine.Object.Instantiate (slimePrefab).GetComponent<BaseSlime> ();
			// Index 0 stands at x -2 and index 1 at x 2, four units apart.
			slime.transform.position = new Vector3 (i * 4f - 2f, 0f, 0f);
			slime.slimeData = data;
			slime.slimeStats.maxHealth = 1000;
			slime.slimeStats.currentHealth = 900;
			return slime;
		}).ToArray ();

		scene.counter = new GameObject ("CountModule").AddComponent<CountModule> ();
		scene.counter.storage = Host.Child (scene.counter.transform, "Storage").transform;
		scene.counter.storage.gameObject.SetActive (false);
		scene.counter.active = Host.Child (scene.counter.transform, "Active").transform;
		scene.counter.timer = Host.Child (scene.counter.transform, "Timer").AddComponent<ParticleSystem> ();
		GameObject orb = Engine.Prefab ("Orb");
		scene.counter.prefab = orb.AddComponent<ParticleSystem> ();

		// A null parent leaves each sprite at the scene root.
		scene.liquid = Host.AddSprite (null, "Liquid").gameObject.AddComponent<_2dxFX_Liquid> ();
		scene.liquify = Host.AddSprite (null, "Liquify").gameObject.AddComponent<_2dxFX_Liquify> ();

		var poopParticles = Engine.Prefab ("PoopParticles");
		poopParticles.AddComponent<ParticleSystem> ().playOnAwake = false;
		Resources.Register ("Effects/PoopParticles", poopParticles);
		Resources.Register ("Matts/Sprites(Default)", new Material (Shader.Find ("Sprites/Default")));
		Resources.Register ("_2dxFX_WaterTXT", new Texture2D (64, 64) { name = "_2dxFX_WaterTXT" });
		return scene;
	}

	/// <summary>A poop with a sprite for each slime class (hidden until Setup), a stink effect and a collider to tap.</summary>
	public static GameObject PoopPrefab ()
	{
		GameObject poop = Engine.Prefab ("Poop");
		poop.AddComponent<SpriteRenderer> ().sprite = Host.BlankSprite ("PoopShadow");
		poop.AddComponent<CircleCollider2D> ();
		var basePoop = poop.AddComponent<BasePoop> ();
		basePoop.poopSprites = Host.Child (poop.transform, "PoopSprites").transform;
		for (int classType = 0; classType < 3; classType++) {
			Host.AddSprite (basePoop.poopSprites, "Poop" + classType).gameObject.SetActive (false);
		}
		Host.Child (poop.transform, "Stink").AddComponent<ParticleSystem> ();
		return poop;
	}

	public string Slimes ()
	{
		return string.Join ("  ", gameManager.slimeList.Select (s => string.Format ("{0}: happiness {1}/{2} health {3}/{4}",
			s.name, s.slimeStats.happiness, s.slimeStats.maxHappiness, s.slimeStats.currentHealth, s.slimeStats.maxHealth)));
	}

	public static void Show (float seconds)
	{
		PenScene scene = Build ();
		Engine.Play ();
		// One simulated second, 50 frames, runs first so each slime's Start has added it to
		// slimeList before Slimes reads the list.
		Host.Run (1f);
		GameManager gm = scene.gameManager;
		Console.WriteLine ("Pen: background " + scene.map.mapBackground.sprite.name + " scaled " + scene.map.mapBackground.transform.localScale
			+ ", spawned objects active: " + scene.map.spawnedObjectsParent.GetChild (0).gameObject.activeSelf);
		Console.WriteLine ("Slimes in the pen: " + scene.Slimes ());

		scene.slimes[0].GetComponent<Animator> ().Play ("Eat");
		Host.Run (0.5f);
		// ourPoop is filled by BaseSlime.EatBehavior; if no poop was added during the half second,
		// this index throws.
		Transform poop = gm.ourPoop[0];
		Console.WriteLine ("After eating: " + scene.Slimes () + "  poops on the ground " + gm.ourPoop.Count);

		// The slime stands on its poop, so the player first drags it aside.
		Vector3 slimeAt = scene.slimes[0].transform.position;
		// Host.Drag presses on the slime, holds 3 units higher for a second, then releases.
		// InputManager moves it through TouchFunction and deselects it on release, so isSelected
		// should print false.
		Host.Drag (slimeAt, slimeAt + Vector3.up * 3f, 1f);
		Console.WriteLine ("Dragged the slime from " + slimeAt + " to " + scene.slimes[0].transform.position + ", still selected: " + scene.slimes[0].isSelected);

		Console.WriteLine ("Coins before the tap: " + gm.playerData.coins);
		Host.Tap (poop.position);
		Host.Run (1f);
		Console.WriteLine ("Coins after the tap: " + gm.playerData.coins + "  poops on the ground " + gm.ourPoop.Count);
		// With no collider at this point, InputManager selects nothing, so the coin total should
		// stay unchanged.
		Host.Tap (new Vector3 (0f, -3f, 0f));
		Console.WriteLine ("Coins after a tap on empty ground: " + gm.playerData.coins);

		scene.slimes[0].slimeStats.happiness = 80;
		scene.slimes[1].slimeStats.happiness = 20;
		foreach (BaseSlime slime in scene.slimes) {
			slime.GetComponent<Animator> ().Play ("Emote");
		}
		Console.WriteLine ("After emotes: " + scene.Slimes ());

		Host.Run (seconds, second => Console.WriteLine (string.Format ("{0,3}s  orbs active {1}  coins {2}", second, scene.counter.currentActive, gm.playerData.coins)));
		scene.counter.RemoveCounter ();
		Console.WriteLine ("Orbs active after one was taken back: " + scene.counter.currentActive);
		scene.slimes[1].GetComponent<Animator> ().Play ("Die");
		// One frame for the Die state; a slime that ran BaseSlime.DiedBehavior is gone from
		// slimeList in the next line.
		Host.Run (Host.FrameTime);
		Console.WriteLine ("After one died: " + scene.Slimes ());
		Console.WriteLine ("Liquid material " + scene.liquid.GetComponent<SpriteRenderer> ().sharedMaterial.shader.name
			+ " _Alpha " + scene.liquid.GetComponent<SpriteRenderer> ().sharedMaterial.GetFloat ("_Alpha")
			+ ", liquify water texture " + scene.liquify.GetComponent<SpriteRenderer> ().sharedMaterial.GetTexture ("_MainTex2").name);
	}
}
