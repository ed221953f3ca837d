/*
 * Runs a side-scrolling combat scene. On enable it registers itself with the game manager, places
 * one map tile at the camera and puts the selected slime just off the left edge of the screen.
 * Once any loading screen finishes, it starts the mob spawner. Each frame the camera follows only
 * while no enemies exist, while the tile strip grows toward the camera and mobs spawn by distance
 * travelled and on a timer. LateUpdate keeps enemies sorted nearest-first, so index 0 is the
 * target for auto movement and auto attacks. Killed mobs spin away, burst at the screen edge and
 * are queued for delayed deactivation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using Peldarix;

public class CombatManager : MonoBehaviour
{
	public delegate void Delegate ();
	public Delegate OnCurrentMapChange;
	
	public BaseSlime playerSlime;

	/// <summary>
	/// Live mobs, appended by SpawnAMob; Update treats enemies[0] as the current target whenever
	/// the list is non-empty.
	/// </summary>
	public List<UniMob_Base> enemies = new List<UniMob_Base>();
	/// <summary>
	/// Only its being non-null and non-empty is checked, and that gates the cooldown rotation in
	/// GetRandomMobID.
	/// </summary>
	public int[] mobsToSpawn = new int[2];

	/// <summary>
	/// Each SpawnAMob call instantiates only if an integer roll of 0..99 divided by 100 is below
	/// this value, so 0.8 passes 80 of the 100 outcomes.
	/// </summary>
	[Range(0f,1f)]
	public float mobSpawnChance = 0.8f;
	/// <summary>
	/// Seconds between timer-driven group spawns.
	/// </summary>
	public float mobSpawnRate = 0.5f;
	/// <summary>
	/// Whole units of rightward camera travel between distance-driven group spawns.
	/// </summary>
	public int mobSpawnDistance = 5;
	/// <summary>
	/// SpawnAMob calls per group, made 0.1 s apart.
	/// </summary>
	public int mobGroupSize = 1;
	public int difficultyRate = 20;
	public bool autoAttacks;
	public bool autoMoves;

	private CameraManager cm;
	/// <summary>
	/// Lazily caches the CameraManager on the main camera at first access.
	/// </summary>
	public CameraManager camera
	{
		get {
			if (cm == null) {
				cm = Camera.main.GetComponent<CameraManager> ();
			}
			return cm;
		}
	}

	public int tiledMapCount;
	/// <summary>
	/// When true, SpawnNextTiledMap destroys the tile on the far side and instantiates a fresh one
	/// instead of moving it.
	/// </summary>
	public bool poolMapTiles = false;
	/// <summary>
	/// A three-tile window: current is the tile the camera is judged against, and either neighbour
	/// may be null.
	/// </summary>
	private BaseMap tiledMapLeft;
	private BaseMap tiledMapCurrent;
	private BaseMap tiledMapRight;
	/// <summary>
	/// Set before SpawnNextTiledMap and cleared at its end.
	/// </summary>
	private bool tiledMapSpawning;

	private Vector3 travelStartPos = new Vector3();
	/// <summary>
	/// The time after which the next timer spawn may happen; it starts at 0, so the first update
	/// spawns at once.
	/// </summary>
	private float lastMobSpawnTime;
	private int lastMobSpawnDistance;
	/// <summary>
	/// Starts at the zone's level requirement and rises by one per kill; it picks the hardest mob
	/// ID and adds levels to spawned mobs.
	/// </summary>
	public int difficulty;
	private int difficultyCache;
	private int travelDistance;
	private int travelDistanceCache;
	private Transform[] mobSpawnPoints;
	/// <summary>
	/// Per-enemy cooldown counters used by GetRandomMobID: an ID may be picked only once its
	/// counter is 0 or less.
	/// </summary>
	private int[] mobCounts;
	
	/// <summary>
	/// Killed mobs waiting to be deactivated, at most one every mobDestroyDelay seconds.
	/// </summary>
	List<UniMob_Base> mobsToDestroy = new List<UniMob_Base>();
	float mobDestroyDelay = 20f;

	public ParticleSystem deathParticles;
	public int mapLevelCurrent;
	/// <summary>
	/// Holds the earliest time the next queued mob may be deactivated, not the time of the last
	/// one.
	/// </summary>
	float mobLastDestroyTime;

	[Header ("Combat Movement")]
	public float defaultSpeed = 3f;

	public enum DamageFormula {
		
		Enemy_Basic,
		Player_Basic,

		Physical_Tanky,
		Physical_Rapid,
		Physical_Burst,
		Physical_Long,
		Physical_Multi,

		Magic_Short,
		Magic_Long,
		Magic_Buff
	}

	/// <summary>
	/// Reads the map index from player data and falls back to 0 without a GameManager; the setter
	/// writes straight to player data.
	/// </summary>
	public int mapLevel
	{
		get {
			int idx = 0;
			if (GameManager._Instance != null) {
				idx = GameManager._Instance.playerData.combatMapIndex;
			}
			return idx;
		}
		set {
			GameManager._Instance.playerData.combatMapIndex = value;
		}
	}
	
	public Vector2 playerDirection
	{
		get {
			return GameManager._Instance.inputManager.tPosSwipeLeftDir;
		}
	}

	/// <summary>
	/// Runs any cleanup callbacks left by the previous scene, then sets up this scene with the game
	/// paused, and subscribes its own cleanup for the next scene change.
	/// </summary>
	void OnEnable ()
	{
		// Turn off one-shot scene content
		if (GameManager._Instance.OnOneShotDisable != null) {
			GameManager._Instance.OnOneShotDisable();
		}

		// Set combat manager references
		GameManager._Instance.combatManager = this;
		CombatProperties._Instance = GetComponent<CombatProperties>();

		GameManager._Instance.gamePaused = true;
		GameManager._Instance.soundManager.PlayBackgroundMusic ();
		GameManager._Instance.uiManager.UpdateCombatMap ();
		GameManager._Instance.inputManager.SetControlScheme ();
		GameManager._Instance.inputManager.touchJoyStickLeft.gameObject.SetActive (true);
		
		SpawnFirstTiledMap ();

		// Snapshot of the map index; GetRandomMobID uses it to set how fast mob cooldowns drain.
		mapLevelCurrent = mapLevel;
		playerSlime = GameManager._Instance.GameLoadSelectedSlime();
		playerSlime.combatMode = true;
		// Friendly side: roughly one screen width left of centre, so the slime starts off-screen.
		playerSlime.transform.position =  GetSpawnStartPoint (true);

		GameManager._Instance.cameraManager.StartFollowing ();
		GameManager._Instance.gamePaused = false;

		GameManager._Instance.OnOneShotDisable += GameManager._Instance.GameUnload;
		GameManager._Instance.OnOneShotDisable += GameManager._Instance.cameraManager.StopFollowing;
		GameManager._Instance.OnOneShotDisable += GameManager._Instance.inputManager.PrepForNextScene;
	
	}

	void OnDisable ()
	{

	}

	/// <summary>
	/// StartMobSpawner records the camera position as the travel origin, so it waits until loading
	/// is done, polling every 0.1 s.
	/// </summary>
	IEnumerator Start ()
	{
		// Wait for loading screen if exists
		if (LoadingScreen._Instance != null) {
			while (!LoadingScreen._Instance.isDone) {
				yield return new WaitForSeconds (0.1f);
			}
		}
		
		GameManager._Instance.uiManager.UpdateCombatMap ();
		StartMobSpawner ();
	}
	
	void LateUpdate ()
	{

		// Needs at least two entries and a non-null first one; each comparison recomputes both
		// distances. Mobs at 3 and 1 units are swapped so the 1-unit mob becomes enemies[0].
		if (enemies.Count > 1 && enemies[0] != null && playerSlime != null) {
			enemies.Sort ( delegate(UniMob_Base e1, UniMob_Base e2) {
				return Vector3.Distance (e1.transform.position, playerSlime.transform.position).CompareTo (Vector3.Distance (e2.transform.position, playerSlime.transform.position));
			});
		}

		// Mob killing management
		if (mobsToDestroy.Count > 0) {
			// The early return rate-limits deactivation. Two kills queued at t=5 are deactivated
			// at t=25 and t=45 with the 20 s delay.
			if (Time.timeSinceLevelLoad < mobLastDestroyTime) {
				return;
			}
			mobLastDestroyTime = Time.timeSinceLevelLoad + mobDestroyDelay;

			UniMob_Base mobToKill = mobsToDestroy[0];
			mobsToDestroy.Remove (mobToKill);
			mobToKill.gameObject.SetActive (false);
		}
	}

	void Update ()
	{
		// Wait for loading screen
		if (LoadingScreen._Instance != null && !LoadingScreen._Instance.isDone) {
			Debug.Log ("WaitingForLoadingScreen");
			return;
		}

		// Break once player is dead to avoid combat conflicts
		if (playerSlime == null) {
			return;
		}

		// Lock the camera while enemies are present
		bool locked = enemies.Count > 0 ? true : false;
		if (locked) {
			camera.StopFollowing();
		} else {
			camera.StartFollowing();
		}
		
		// Map Generation
		UpdateTiledMaps ();
		
		// Mob Generation
		UpdateMobSpawner ();
		
		// Slime Movement
		if (!playerSlime.isDead) {
			
			// Update Player Attacks
			if (autoMoves) {
				if (locked) {
					float dist = Vector3.Distance(playerSlime.transform.position,enemies[0].transform.position);
					// Moves only while dist×1.3 exceeds attack range, so it stops inside range.
					// With attackDistance 2 it stops at about 1.54 units, inside the strict range
					// check used by auto-attack below.
					if (dist * 1.3f > playerSlime.slimeStats.attackDistance) {
						Vector2 dir = (enemies[0].transform.position - playerSlime.transform.position).normalized;
						playerSlime.MoveBody(dir, 1f, true);
					}
				} else {
					// With no enemies, it drifts right with a random vertical wobble.
					playerSlime.MoveBody(Vector2.right + new Vector2(0f, Random.Range(-1f,1f)), 1f, true);
				}
			}
			if (autoAttacks) {
				if (locked) {
					float dist = Vector3.Distance (playerSlime.transform.position, enemies[0].transform.position);
					if (dist < playerSlime.slimeStats.attackDistance) {
						playerSlime.Attack(enemies[0].transform.position, enemies[0].transform);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each formula computes a base difference and multiplies it by a random variance, then rounds
	/// up. For Enemy_Basic with atk 10, def 4, str 2, lvl 6, the base is 6 and the variance is 2 +
	/// Range(0, 3), giving 12 to 30 damage. If def exceeds atk, the result is negative.
	/// </summary>
	public int GetDamageTaken (int _atk, int _def, int _str, int _mag, int _spd, int _spr, int _lvl, DamageFormula _form)
	{
		float dmgDealt = 0;
		float variance = 0;
		int actualDmgDealt = 0;

		switch (_form) {

			case DamageFormula.Enemy_Basic:
				dmgDealt = _atk - _def;
				variance = _str + Random.Range(0, (_lvl + _str) / 4f + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Player_Basic:
				dmgDealt = _atk - _def;
				variance = _str + Random.Range(0, (_lvl + _str) / 8f + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Physical_Tanky:
				dmgDealt = _atk + _lvl - _def;
				variance = _str + Random.Range(0, (_lvl + _str) / 8f + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Physical_Rapid:
				dmgDealt = _atk + _lvl;
				variance = ((_str + _spr) / 2f) + Random.Range(0, (_lvl + _str) / 8f + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Physical_Burst:
				dmgDealt = _atk + _lvl - _def;
				// (1f + _str) - 1f is just _str, so the variance is 1 + Range(0, str) + Range(0,
				// (lvl+str)/8).
				variance = Random.Range(0f, (1f + _str) - 1f) + 1 + Random.Range(0, (_lvl + _str) / 8f);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Physical_Long:
				dmgDealt = _atk - _def;
				variance = (_str + _spd) / 2f + Random.Range(0f, (_lvl + _str) / 8f + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Physical_Multi:
				dmgDealt = _atk - _def;
				// The variance is Range(0, str-2) + 3 + Range(0, (lvl+str)/8), then scaled by 1.5.
				// With str 4 and lvl 4 that gives 3..6, then 4.5..9.
				variance = Random.Range(0f, (1f + _str) - 3f) + 3 + Random.Range(0f, (_lvl + _str) / 8f);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * (variance *= 1.5f));
				break;

			case DamageFormula.Magic_Short:
				dmgDealt = _atk - _def;
				// Magic formulas scale on _mag instead of _str. Magic_Buff ignores _def.
				variance = _mag + (Random.Range(0, (_lvl + _mag) / 8f) + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Magic_Long:
				dmgDealt = _atk - _def;
				variance = _mag + (Random.Range(0, (_lvl + _mag) / 8f) + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;

			case DamageFormula.Magic_Buff:
				dmgDealt = _atk;
				variance = _mag + (Random.Range(0, (_lvl + _mag) / 8f) + 1);
				actualDmgDealt = Mathf.CeilToInt(dmgDealt * variance);
				break;
		}

		bool chanceToDodge = Random.Range(0, _spr/4) > Random.Range(0, 100) ? true : false;
		return actualDmgDealt;
	}

	public void AddExperience (UniMob_Base mobData)
	{
		playerSlime.AddExperience (mobData.mobExp);
	}

	/// <summary>
	/// With an 800-pixel width, the integer offset is -200..199, so the friendly x is -599..-200
	/// and the enemy x is 1000..1399. Both sides are off-screen, and y is centre ± a quarter of the
	/// height. z is forced to 0 after conversion.
	/// </summary>
	public Vector3 GetSpawnStartPoint (bool _friendly)
	{
		Vector2 screenMiddle = new Vector2 (Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2);
		Vector2 screenCoord;
		if (_friendly) {
			screenCoord = new Vector2 (screenMiddle.x - (Camera.main.pixelWidth + Random.Range (-Camera.main.pixelWidth / 4, Camera.main.pixelWidth / 4)), screenMiddle.y + Random.Range (-Camera.main.pixelHeight / 4, Camera.main.pixelHeight / 4));
		} else {
			screenCoord = new Vector2 (screenMiddle.x + (Camera.main.pixelWidth + Random.Range (-Camera.main.pixelWidth / 4, Camera.main.pixelWidth / 4)), screenMiddle.y + Random.Range (-Camera.main.pixelHeight / 4, Camera.main.pixelHeight / 4));
		}
		Vector3 worldCoord = Camera.main.ScreenToWorldPoint (screenCoord);
		worldCoord.z = 0f;
		return worldCoord;
	}

	// Grid Generator
	void UpdateTiledMaps ()
	{
		// Compares the camera x to the current tile's centre. It requests the missing neighbour in
		// the direction of travel, then shifts the window once the camera passes centre ±
		// playerStartDistance.
		Vector2 camPos = camera.transform.position;
		Vector2 tilePos = tiledMapCurrent.transform.position;

		bool goingRight = camPos.x > tilePos.x ? true : false;
		bool goingLeft = camPos.x < tilePos.x ? true : false;

		if (goingRight && !tiledMapSpawning && tiledMapRight == null) {
			tiledMapSpawning = true;
			SpawnNextTiledMap (1);
		} else if (goingLeft && !tiledMapSpawning && tiledMapLeft == null) {
			tiledMapSpawning = true;
			SpawnNextTiledMap (-1);
		}

		Vector2 percentVisibleTrigger = tilePos;
		bool goingBackwards = false;

		if (goingRight) {
			percentVisibleTrigger.x += tiledMapCurrent.playerStartDistance;
			goingBackwards = (camPos.x > percentVisibleTrigger.x);
		} else if (goingLeft) {
			percentVisibleTrigger.x -= tiledMapCurrent.playerStartDistance;
			goingBackwards = (camPos.x < percentVisibleTrigger.x);
		}

		// With a tile at x=0, playerStartDistance 10 and the camera at 11, the right tile becomes
		// current and the old current becomes left.
		if (goingRight && goingBackwards && tiledMapRight != null) {
			tiledMapLeft = tiledMapCurrent;
			tiledMapCurrent = tiledMapRight;
			tiledMapRight = null;
			return;
		} else if (goingLeft && goingBackwards && tiledMapLeft != null) {
			tiledMapRight = tiledMapCurrent;
			tiledMapCurrent = tiledMapLeft;
			tiledMapLeft = null;
			return;
		}
	}

	/// <summary>
	/// Instantiates the map prefab for mapLevel at the camera position with z 0 and resets the tile
	/// count.
	/// </summary>
	public void SpawnFirstTiledMap ()
	{
		tiledMapCount = 0;
		int idx = mapLevel;
		GameObject goMap = Instantiate (GameManager._Instance.database.Maps [idx]);
		tiledMapCurrent = goMap.GetComponent<BaseMap> ();
		Vector3 goPoint = camera.transform.position;
		goPoint.z = 0f;
		goMap.transform.position = goPoint;
	}

	/// <summary>
	/// Without pooling, it moves the tile from the opposite side to the new side, so no more than
	/// three tiles exist. ConnectToMap then places the new tile against the current one.
	/// </summary>
	public void SpawnNextTiledMap (int dir)
	{
		BaseMap nextMap = null;
		int idx = mapLevel;

		if (dir == 1) {

			if (tiledMapLeft != null && !poolMapTiles) {
				nextMap = tiledMapLeft;
				tiledMapLeft = null;
					
			} else {
				if (poolMapTiles && tiledMapLeft != null){
					Destroy(tiledMapLeft.gameObject);
				}
				GameObject goMap = Instantiate (GameManager._Instance.database.Maps [idx]);
				nextMap = goMap.GetComponent<BaseMap> ();
			}
			tiledMapRight = nextMap;

		} else if (dir == -1) { 

			if (tiledMapRight != null && !poolMapTiles) {
				nextMap = tiledMapRight;
				tiledMapRight = null;
			} else {
				if (poolMapTiles && tiledMapRight != null){
					Destroy(tiledMapRight.gameObject);
				}
				GameObject goMap = Instantiate (GameManager._Instance.database.Maps [idx]);
				nextMap = goMap.GetComponent<BaseMap> ();
			}
			tiledMapLeft = nextMap;

		}

		nextMap.ConnectToMap (tiledMapCurrent, dir);
		tiledMapCount++;
		tiledMapSpawning = false;
	}

	// Mob Generator
	private void StartMobSpawner ()
	{
		// Records where distance travel is measured from and which camera points mobs appear at.
		travelStartPos = camera.transform.position;
		mobSpawnPoints = camera.GetEnemySpawnPoints ();

		int enemiesAvailable = GameManager._Instance.database.Enemies.Length;
		mobCounts = new int[enemiesAvailable];
		for (int i = 0; i < mobCounts.Length; i++) {
			// Seeding each counter with its own index makes higher IDs wait longer before their
			// first pick.
			mobCounts[i] = i;
		}
	

		// The starting difficulty comes from the zone's level requirement for this map index.
		difficulty = GameManager._Instance.database.ZoneLvlRequirements[mapLevel];
	}

	private void UpdateMobSpawner ()
	{
		// Exit early if 50 mobs in play
		travelDistance = Mathf.CeilToInt (camera.transform.position.x - travelStartPos.x);
		// No new spawns are started while more than 50 enemies are listed.
		if (enemies.Count > 50) {
			return;
		}

		// Progress difficulty
		if (travelDistance > travelDistanceCache) {
			travelDistanceCache = travelDistance;
			difficultyCache++;
		}
		
		// Spawn mobs as player travels
		int travelSinceLast = travelDistance - lastMobSpawnDistance;
		// With mobSpawnDistance 5, groups spawn at travel 5, 10, 15 and so on.
		if (travelSinceLast >= mobSpawnDistance) {
			lastMobSpawnDistance = travelDistance;
			StartCoroutine (SpawnAMobGroup ());
		}

		// Spawn mobs on timer
		if (lastMobSpawnTime < Time.timeSinceLevelLoad) {
			lastMobSpawnTime = Time.timeSinceLevelLoad + mobSpawnRate;
			StartCoroutine (SpawnAMobGroup ());
		}
	}

	private Vector3 GetRandomSpawnPoint ()
	{
		Vector3 toSpawn = Vector3.zero;

		// Without spawn points, mobs appear at the world origin.
		if (mobSpawnPoints != null && mobSpawnPoints.Length > 0) {
			
			// Pull random spawn point
			Transform spawnPoint = mobSpawnPoints [Random.Range (0, mobSpawnPoints.Length)];
			toSpawn = spawnPoint.position;
			toSpawn.z = 0f;
		}

		return toSpawn;
	}

	private int GetRandomMobID ()
	{
		int hardestMob = GetHardestMobID ();
		int mobToSpawn = Random.Range (0, hardestMob + 1);
		int memTracker = 0;
		int memThreshold = 50;

		// Randomly spawn mobs on this map
		if (mobsToSpawn != null && mobsToSpawn.Length > 0) {

			// Pull an array in order
			while (mobCounts[mobToSpawn] > 0) {
				memTracker++;
				mobToSpawn = Random.Range (0, hardestMob);

				if (memTracker > memThreshold) {
					Debug.Log ("Memory Leak Warning! GetRandomMobID failed to get a mob ID");
					break;
				}
			}

			// Decrement each mob value
			for (int i = 0; i < mobCounts.Length; i++) {
				// Drains every counter by mapLevelCurrent + 1. On map 0 with counters [0,1,2],
				// picking 0 leaves [-1,0,1], and the reset below makes it [0,0,1].
				mobCounts[i] -= mapLevelCurrent + 1;
			}

			// Reset toSpawn index value
			mobCounts[mobToSpawn] = mobToSpawn;
		}

		return mobToSpawn;
	}

	/// <summary>
	/// Wraps difficulty into the enemy table and then into the first eight IDs. With 12 enemies and
	/// difficulty 21: 21 % 12 = 9, then 9 % 8 = 1.
	/// </summary>
	private int GetHardestMobID ()
	{
		int totalMobsAvailable = GameManager._Instance.database.Enemies.Length;
		int mobs = 8;
		if (mobs >= totalMobsAvailable) {
			mobs = totalMobsAvailable;
		}
		
		int idx = difficulty;
		idx %= totalMobsAvailable;
		idx %= mobs;
		return idx;
	}

	public void SpawnAMob ()
	{
		// Get ID
		int mobID = GetRandomMobID ();
		
		// Get Location
		Vector3 mobSpawnPoint = GetRandomSpawnPoint ();

		// Spawn lower mobs more often
		float spawnRoll = Random.Range (0, 100) / 100f;
		
		// Check if mob ID exists
		if (spawnRoll < mobSpawnChance 
			&& GameManager._Instance.database != null 
			&& GameManager._Instance.database.Enemies.Length > 0) {
			
			GameObject spawn = Instantiate (GameManager._Instance.database.Enemies[mobID], null);
				
			UniMob_Base mob = spawn.GetComponent<UniMob_Base>();
				
			spawn.transform.SetParent (null);
			spawn.transform.position = mobSpawnPoint;
				
			// Adds a tenth of difficulty, rounded down, so difficulty 27 adds 2 levels; a level of
			// 0 is raised to 1. SetStats must run after this.
			mob.mobLevel += Mathf.FloorToInt (difficulty * 0.1f);
			if (mob.mobLevel == 0) {
				mob.mobLevel = 1;
			}
				
			mob.SetStats ();
			// This is the same list as enemies, since OnEnable registered this instance.
			GameManager._Instance.combatManager.enemies.Add (mob);
		}

	}

	IEnumerator SpawnAMobGroup ()
	{
		for (int i=0;i<mobGroupSize;i++) {
			// The delay comes before each spawn, so the first mob of a group appears 0.1 s after
			// the call.
			yield return new WaitForSeconds(0.1f);
			SpawnAMob();
		}
	}

	public void SpawnABossMob ()
	{
		// Get ID
		int mobID = GetRandomMobID ();
		
		// Get Location
		Vector3 mobSpawnPoint = GetRandomSpawnPoint ();
		
	}

	/// <summary>
	/// Counts the kill toward difficulty, then spins the sprite 1500 degrees over 2 s. Each tween
	/// step pushes the mob away from the player at 16 units/s. The playing flag makes the burst
	/// happen only once, the first time the mob leaves the camera's bounds.
	/// </summary>
	public void KillAMob (UniMob_Base mob)
	{
		// Stop Player From Attacking other mobs
		mob.DisablePhysics ();
		difficulty++;
		
		// Mob Death Effects
		bool detonate = false;
		bool playing = true;
		Vector2 dir = (mob.transform.position - playerSlime.transform.position).normalized;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		// The flight angle, used so the particles burst along the direction the mob was thrown.
		Vector3 rot = Quaternion.AngleAxis(angle, Vector3.forward).eulerAngles;
		
		mob.mob_SpriteRenderer.transform.DOLocalRotate (new Vector3 (0,0,1500), 2, RotateMode.FastBeyond360).OnUpdate(delegate {
			
			mob.mob_Rigidbody.velocity = dir * 16f;
			
			Vector3 screenCoordsTop = new Vector3( Camera.main.pixelWidth, Camera.main.pixelHeight, 0 );
			Vector3 screenCoordsBot = new Vector3(0,0,0);
			
			Vector3 worldCoordTop = Camera.main.ScreenToWorldPoint (screenCoordsTop);
			Vector3 worldCoordBot = Camera.main.ScreenToWorldPoint (screenCoordsBot);
			
			if (mob.transform.position.y > worldCoordTop.y 
			    || mob.transform.position.y < worldCoordBot.y
			    || mob.transform.position.x < worldCoordBot.x
			    || mob.transform.position.x > worldCoordTop.x) {
				detonate = true;
			}
			
			if (detonate && playing) {
				playing = false;
				mob.DisableRenderers ();
				mob.DisableTweeners ();
				GameManager._Instance.soundManager.PlayMobDeathExplode ();
				// One particle system is reused for every kill: it is moved to the mob and emits
				// 15 particles.
				deathParticles.transform.SetParent (GameManager._Instance.garbageCan);
				deathParticles.transform.position = mob.transform.position;
				deathParticles.transform.eulerAngles = rot;
				deathParticles.Emit (15);
			}
			
		}).OnComplete (delegate {
			
			mob.mob_SpriteRenderer.transform.localEulerAngles = Vector3.zero;
			
			// Remove mob from game
			if (mobsToDestroy.Count == 0) {
				mobLastDestroyTime = Time.timeSinceLevelLoad + mobDestroyDelay;
			}
			mobsToDestroy.Add (mob);
			
		});
		
		// Update UI
		GameManager._Instance.uiManager.UpdateCombatMap ();
	}
}
