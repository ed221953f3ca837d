/*
 * Serializable player progress: a list of slimes (class type, level starting at 1, experience)
 * plus map index, coins and selected slime.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
	public List<SlimeData> slimeData = new List<SlimeData>();
	public int combatMapIndex;
	public int coins;
	public int selectedSlime;
}

[System.Serializable]
public class SlimeData
{
	public int classType;
	public int level = 1;
	public int experience;
}
