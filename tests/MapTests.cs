/*
 * Tests for map tiles: size variants, spacing when connecting, random decoration, object and mob
 * placement over quadrant centres, player and camera start and end points, and zone building. Most
 * tests take a map from PenTests.Start; mob spawning uses CombatTests.Start because it needs the
 * combat manager's enemy list, and the zone test builds its own scene so it can change the
 * database before Engine.Play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class MapTests
{
	[Fact]
	public void SetMapSizeShowsOnlyThatSizesBackgroundEdgeAndWall ()
	{
		BaseMap map = PenTests.Start ().map;
		foreach (BaseMap.MapSize size in new[] { BaseMap.MapSize.Small, BaseMap.MapSize.Large }) {
			map.SetMapSize (size);
			for (int i = 0; i < 3; i++) {
				// The size cast to int indexes the three parallel arrays, so only the matching
				// background, edge and wall may be active.
				bool shown = i == (int)size;
				Assert.Equal (shown, map.mapBackgrounds[i].gameObject.activeSelf);
				Assert.Equal (shown, map.mapEdges[i].gameObject.activeSelf);
				Assert.Equal (shown, map.mapWalls[i].gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void ConnectToMapPlacesTheMapAtTheSameDistanceOnEitherSide ()
	{
		BaseMap last = PenTests.Start ().map;
		last.transform.position = new Vector3 (5f, 1f, 0f);
		BaseMap right = Object.Instantiate (last), left = Object.Instantiate (last);
		right.ConnectToMap (last, 1);
		left.ConnectToMap (last, -1);
		// 2 * 17.24 + 1.08 is 35.56, the tile width CombatTests uses; the direction sign picks the
		// side. Linking differs by side: right becomes last.nextConnectedMap, while left stores
		// last in its own lastConnectedMap.
		float gap = 2 * 17.24f + 1.08f;
		Assert.Equal (new Vector3 (5f + gap, 1f, 0f), right.transform.position);
		Assert.Equal (new Vector3 (5f - gap, 1f, 0f), left.transform.position);
		Assert.Same (right, last.nextConnectedMap);
		Assert.Same (last, left.lastConnectedMap);
	}

	[Fact]
	public void MapRandomizeActivatesOneMapObject ()
	{
		BaseMap map = PenTests.Start ().map;
		map.MapRandomize ();
		// Only the first three children of mapObjects are counted.
		Assert.Equal (1, Enumerable.Range (0, 3).Count (i => map.mapObjects.GetChild (i).gameObject.activeSelf));
	}

	[Fact]
	public void SpawnObjectsPlacesSpawnablesByQuadrantRowAndClearObjectsHidesThem ()
	{
		BaseMap map = PenTests.Start ().map;
		// Chances of 1 make every roll succeed, and the background's sorting layer is what the
		// spawned objects must copy.
		map.spawnableChances = new[] { 1f, 1f };
		map.mapBackground.sortingLayerID = 3;
		map.GetQuadrantCenters ();
		// Indices 0 and 3 share a y and index 4 sits higher, which fits a grid of rows of four
		// ordered upward.
		Assert.Equal (16, map.quadrantCenters.Count);
		Assert.Equal (map.quadrantCenters[0].y, map.quadrantCenters[3].y);
		Assert.True (map.quadrantCenters[4].y > map.quadrantCenters[0].y);

		map.SpawnObjects ();
		map.SpawnObjects ();
		Transform spawned = map.spawnedObjectsParent;
		var names = Enumerable.Range (0, spawned.childCount).Select (i => spawned.GetChild (i).name).ToList ();
		// The 16 + 4 count is asserted after two SpawnObjects calls in a row.
		Assert.Equal (16 + 4, names.Count);
		Assert.Equal (new[] { "Obj 10", "Obj 11", "Obj 12", "Obj 13" }, names.Where (n => n.StartsWith ("Obj 1")));
		Assert.Contains (names, n => n.StartsWith ("Obj 0"));
		for (int i = 0; i < spawned.childCount; i++) {
			Transform obj = spawned.GetChild (i);
			Assert.True (obj.gameObject.activeSelf);
			// Sorting order is y times -1000 truncated to int, so y = 1.2345 gives -1234 and lower
			// objects draw in front.
			Assert.Equal ((int)(obj.position.y * -1000), obj.GetComponent<SortingGroup> ().sortingOrder);
			Assert.Equal (3, obj.GetComponent<SortingGroup> ().sortingLayerID);
		}
		Assert.Contains (Enumerable.Range (0, spawned.childCount), i => spawned.GetChild (i).localScale.x < 0f);

		map.ClearObjects ();
		// ClearObjects keeps the children and only deactivates them.
		Assert.All (Enumerable.Range (0, spawned.childCount), i => Assert.False (spawned.GetChild (i).gameObject.activeSelf));
	}

	[Fact]
	public void SpawnMobsSpawnsExactlyTheCountOfEachMobNearTheQuadrants ()
	{
		CombatScene scene = CombatTests.Start ();
		BaseMap map = Object.Instantiate (scene.gameManager.database.Maps[0]).GetComponent<BaseMap> ();
		Host.Run (Host.FrameTime);
		// With the prefab's own map data, SpawnMobs adds no enemies.
		map.SpawnMobs ();
		Assert.Empty (scene.combatManager.enemies);

		map.mapData = new MapData ();
		// The third argument is the count checked per name below: three Crabs and two Bats.
		map.mapData.mobs.Add (new MobProperties (1, 50, 3));
		map.mapData.mobs.Add (new MobProperties (0, 100, 2));
		map.GetQuadrantCenters ();
		map.SpawnMobs ();
		Assert.Equal (3, scene.combatManager.enemies.Count (e => e.name == "Crab(Clone)"));
		Assert.Equal (2, scene.combatManager.enemies.Count (e => e.name == "Bat(Clone)"));
		Assert.All (scene.combatManager.enemies, e => Assert.Contains (map.quadrantCenters, c => Vector3.Distance (c, e.transform.position) <= map.spawnRadius));
	}

	[Fact]
	public void PlayerAndCameraPositionsFollowTheEdgesAndTheView ()
	{
		BaseMap map = PenTests.Start ().map;
		Camera.main.transform.position = new Vector3 (1f, 2f, -10f);
		// 17.78 is the view width. Player start points sit a quarter view either side of the left
		// edge and the camera stays half a view inside each edge: with the left edge at 0, those
		// are -4.445, 4.445 and 8.89.
		float start = map.mapEdge.GetChild (0).position.x, end = map.mapEdge.GetChild (1).position.x, halfView = 17.78f / 2f;
		Assert.Equal (start - halfView / 2f, map.playerStartPos0.x, 2);
		Assert.Equal (start + halfView / 2f, map.playerStartPos1.x, 2);
		Assert.Equal (end - halfView / 2f, map.playerEndPos0.x, 2);
		Assert.Equal (start + halfView, map.cameraStartPos.x, 2);
		Assert.Equal (end - halfView, map.cameraEndPos.x, 2);
		Assert.Equal (2f, map.cameraStartPos.y);
	}

	[Fact]
	public void ZonesAreBuiltFromTheMapsAndLevelRequirementsRiseBy25 ()
	{
		// Build is used instead of Start so the extra map can be registered in Resources and
		// listed twice before play begins.
		CombatScene scene = CombatScene.Build ();
		GameObject extra = Engine.Prefab ("Cave");
		Host.Map (extra);
		Resources.Register ("GameObjects/Maps/Cave", extra);
		scene.gameManager.database.Maps = new[] { scene.gameManager.database.Maps[0], extra, extra };
		Engine.Play ();
		Host.Run (Host.FrameTime);
		CombatProperties properties = scene.combatManager.GetComponent<CombatProperties> ();
		Assert.True (properties.initialized);
		// Three map entries yield two zones of one tile each, so the repeated map is not turned
		// into a second zone.
		Assert.Equal (2, properties.ZoneDatabase.Count);
		Assert.All (properties.ZoneDatabase, z => Assert.Single (z.mapTiles));
		// The count of 16 is asserted after two calls, and the level requirements step by 25 for
		// each of the three maps.
		properties.InitializeZoneProperties ();
		properties.InitializeZoneProperties ();
		Assert.Equal (16, properties.AllZones.Count);
		Assert.Equal (new[] { 0, 25, 50 }, scene.gameManager.database.ZoneLvlRequirements);
	}
}
