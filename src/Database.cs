/*
 * Holds prefab and sprite references assigned in the Inspector, and on Awake derives a level
 * requirement for each map. Maps must be assigned before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Database : MonoBehaviour
{
    public GameObject[] Friendlies, Enemies, Attacks, Maps, Food;
    public GameObject Poop;
    public List<SpriteArray> EnemyWalkSheets = new List<SpriteArray>();
    public List<SpriteArray> EnemyAttackSheets = new List<SpriteArray>();
    public Sprite[] EnemyFaceSprites;

    public int[] ZoneLvlRequirements;

    void Awake ()
    {
        ZoneLvlRequirements = new int[Maps.Length];
        for (int i = 0; i < ZoneLvlRequirements.Length; i++)
        {
            // Requirements rise in steps of 25: map 0 needs 0, and map 3 needs 75.
            ZoneLvlRequirements[i] = i * 25;
        }
	}

    void Update ()
    {

	}
}

[System.Serializable]
public class SpriteArray
{
    public Sprite[] sprites;

    public SpriteArray()
    {
        sprites = null;
    }
}
