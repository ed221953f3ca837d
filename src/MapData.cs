/*
 * A serializable spawn table for a map: a list of mob entries, each with an id, a percent spawn
 * chance and a count.
 */
using System.Collections.Generic;

[System.Serializable]
public class MapData
{
	public List<MobProperties> mobs = new List<MobProperties>();
}

[System.Serializable]
public class MobProperties
{
	public int mobID;
	/// <summary>A percent: 100 spawns in every quadrant tried.</summary>
	public float spawnChance;
	public int spawnCount;

	public MobProperties ()
	{
	}

	public MobProperties (int mobID, float spawnChance, int spawnCount)
	{
		this.mobID = mobID;
		this.spawnChance = spawnChance;
		this.spawnCount = spawnCount;
	}
}
