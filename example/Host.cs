using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that every scene shares: blank placeholder assets, the GameManager with its managers and
/// database, the main camera, the prefabs, and the frame loop.
/// </summary>
public static class Host
{
	public const float FrameTime = 0.02f;
	public const int PlayerLayer = 8;
	public const int MobLayer = 9;

	public static GameObject Child (Transform parent, string name)
	{
		var child = new GameObject (name);
		child.transform.SetParent (parent, false);
		return child;
	}

	public static Sprite BlankSprite (string name, float width = 1f, float height = 1f)
	{
		var texture = new Texture2D ((int)(width * 100), (int)(height * 100)) { name = name };
		return Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f), 100f);
	}

	public static Sprite[] BlankSprites (string name, int count)
	{
		return Enumerable.Range (0, count).Select (i => BlankSprite (name + i)).ToArray ();
	}

	public static AudioClip BlankClip (string name)
	{
		return AudioClip.Create (name, 1, 1, 44100, false);
	}

	public static SpriteRenderer AddSprite (Transform parent, string name, float width = 1f, float height = 1f)
	{
		var renderer = Child (parent, name).AddComponent<SpriteRenderer> ();
		renderer.sprite = BlankSprite (name, width, height);
		return renderer;
	}

	/// <summary>The GameManager and its managers, first in the scene; the database is left for the scene to fill.</summary>
	public static GameManager GameManager (params SlimeData[] slimes)
	{
		Engine.Reset ();
		var gm = new GameObject ("GameManager").AddComponent<GameManager> ();
		gm.playerData.slimeData.AddRange (slimes);
		gm.garbageCan = Child (gm.transform, "GarbageCan").transform;
		gm.database = Child (gm.transform, "Database").AddComponent<Database> ();
		gm.database.Friendlies = gm.database.Enemies = gm.database.Maps = new GameObject[0];

		gm.uiManager = Child (gm.transform, "UIManager").AddComponent<UIManager> ();
		gm.uiManager.combatMapText = Child (gm.transform, "CombatMapText").AddComponent<Text> ();

		gm.soundManager = Child (gm.transform, "SoundManager").AddComponent<SoundManager> ();
		gm.soundManager.musicSource = gm.soundManager.gameObject.AddComponent<AudioSource> ();
		gm.soundManager.effectsSource = Child (gm.soundManager.transform, "Effects").AddComponent<AudioSource> ();
		gm.soundManager.backgroundMusic = BlankClip ("Music");
		gm.soundManager.mobDeathExplode = BlankClip ("Explode");
		gm.soundManager.mobOnHit = BlankClip ("OnHit");
		gm.soundManager.mobDeathScreams = new[] { BlankClip ("Scream") };

		gm.inputManager = Child (gm.transform, "InputManager").AddComponent<InputManager> ();
		gm.inputManager.touchJoyStickLeft = Child (gm.inputManager.transform, "JoyStickLeft").transform;
		gm.inputManager.touchJoyStickLeft.gameObject.SetActive (false);

		gm.coinManager = Child (gm.transform, "CoinManager").AddComponent<CoinManager> ();

		var coinParticles = Engine.Prefab ("CoinParticles");
		coinParticles.AddComponent<ParticleSystem> ().playOnAwake = false;
		Resources.Register ("Effects/CoinParticles", coinParticles);
		return gm;
	}

	/// <summary>An orthographic camera, 10 units tall over 1920x1080 pixels, with enemy spawn points off its right edge.</summary>
	public static Camera MainCamera (GameManager gm)
	{
		var go = new GameObject ("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3 (0f, 0f, -10f);
		var camera = go.AddComponent<Camera> ();
		gm.cameraManager = go.AddComponent<CameraManager> ();
		go.AddComponent<Shake> ();
		gm.cameraManager.enemySpawnPoints = new[] { -2f, 0f, 2f }.Select (y => {
			Transform point = Child (go.transform, "EnemySpawnPoint").transform;
			point.localPosition = new Vector3 (11f, y, 0f);
			return point;
		}).ToArray ();
		return camera;
	}

	/// <summary>A friendly slime whose animator has the Damaged, Die, Eat and Emote states with their behaviours.</summary>
	public static GameObject SlimePrefab (string name)
	{
		var slime = Engine.Prefab (name);
		slime.layer = PlayerLayer;
		AddSprite (slime.transform, "Sprite");
		slime.AddComponent<Rigidbody2D> ().drag = 5f;
		slime.AddComponent<CircleCollider2D> ();
		slime.AddComponent<BaseSlime> ().slimeStats.attackDistance = 2f;
		var animator = slime.AddComponent<Animator> ();
		animator.AddState ("Damaged", new DamagedBehavior ());
		animator.AddState ("Die", new DieBehavior ());
		animator.AddState ("Eat", new EatBehavior ());
		animator.AddState ("Emote", new EmoteBehavior ());
		return slime;
	}

	/// <summary>
	/// A map tile of three sizes: backgrounds, edges with a start and an end child, walls, a few random map objects
	/// and rocks to spawn. The background sprites come from Resources 'Sprites/Backgrounds/', registered here.
	/// </summary>
	public static BaseMap Map (GameObject go)
	{
		Sprite background = BlankSprite ("Meadow", 10f, 5.625f);
		Resources.Register ("Sprites/Backgrounds/Meadow", background.texture);
		Resources.Register ("Sprites/Backgrounds/Meadow", background);

		var map = go.AddComponent<BaseMap> ();
		map.mapSize = BaseMap.MapSize.Medium;
		map.mapBackgrounds = new Transform[3];
		map.mapEdges = new Transform[3];
		map.mapWalls = new Transform[3];
		for (int size = 0; size < 3; size++) {
			map.mapBackgrounds[size] = Child (go.transform, "Background" + size).AddComponent<SpriteRenderer> ().transform;
			map.mapEdges[size] = Child (go.transform, "Edge" + size).transform;
			float half = 10f * (size + 1);
			Child (map.mapEdges[size], "Start").transform.localPosition = new Vector3 (-half, 0f, 0f);
			Child (map.mapEdges[size], "End").transform.localPosition = new Vector3 (half, 0f, 0f);
			map.mapWalls[size] = Child (go.transform, "Wall" + size).transform;
		}
		map.mapObjects = Child (go.transform, "MapObjects").transform;
		for (int i = 0; i < 3; i++) {
			Child (map.mapObjects, "MapObject" + i).SetActive (false);
		}
		map.spawnableObjectsParent = Child (go.transform, "Spawnables").transform;
		AddSprite (map.spawnableObjectsParent, "Rock").gameObject.SetActive (false);
		AddSprite (map.spawnableObjectsParent, "Bush").gameObject.SetActive (false);
		map.spawnableChances = new[] { 0.5f, 0.5f };
		map.spawnableRandomlyFlip = new[] { true, false };
		map.spawnableOnTopOnly = new[] { false, true };
		map.spawnableOnBottomOnly = new[] { false, false };
		map.spawnedObjectsParent = Child (go.transform, "Spawned").transform;
		// Tiles 35.56 wide (the background scaled to twice the view) meet across the 1.08 gap.
		map.connectDistance = 17.24f;
		map.playerStartDistance = 20f;
		return map;
	}

	/// <summary>Runs the frame loop for seconds, calling everySecond after each whole simulated second.</summary>
	public static void Run (float seconds, Action<int> everySecond = null)
	{
		int frames = (int)Math.Round (seconds / FrameTime), perSecond = (int)Math.Round (1f / FrameTime);
		for (int frame = 1; frame <= frames; frame++) {
			Engine.Tick (FrameTime);
			if (frame % perSecond == 0 && everySecond != null) {
				everySecond (frame / perSecond);
			}
		}
	}

	/// <summary>Presses the pointer at world point from, holds it at to for seconds, then releases it, as a player's finger.</summary>
	public static void Drag (Vector3 from, Vector3 to, float seconds)
	{
		Engine.SetMouse (Camera.main.WorldToScreenPoint (from), true);
		Run (FrameTime);
		Engine.SetMouse (Camera.main.WorldToScreenPoint (to), true);
		Run (seconds);
		Engine.SetMouse (Camera.main.WorldToScreenPoint (to), false);
		Run (FrameTime);
	}

	public static void Tap (Vector3 at)
	{
		Drag (at, at, FrameTime);
	}
}
