using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of the game: holds the scene's managers, the database and the player's data, and loads the selected
/// slime for a scene.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager _Instance;

	public CombatManager combatManager;
	public PlayPenManager playPenManager;
	public Database database;
	public Transform garbageCan;
	public UIManager uiManager;
	public SoundManager soundManager;
	public InputManager inputManager;
	public CameraManager cameraManager;
	public CoinManager coinManager;

	public PlayerData playerData = new PlayerData();
	public List<BaseSlime> slimeList = new List<BaseSlime>();
	public List<Transform> ourPoop = new List<Transform>();
	public bool Debugging;
	public bool gamePaused;

	public delegate void Delegate ();
	/// <summary>Run by the next scene to unload what the last one loaded.</summary>
	public Delegate OnOneShotDisable;

	private BaseSlime loadedSlime;

	void Awake ()
	{
		_Instance = this;
	}

	public SlimeData GetSlimeData (int index)
	{
		return playerData.slimeData[index];
	}

	public void GameAddCoin (int amount)
	{
		playerData.coins += amount;
	}

	public BaseSlime GameLoadSelectedSlime ()
	{
		SlimeData data = playerData.slimeData[playerData.selectedSlime];
		GameObject slime = Instantiate (database.Friendlies[data.classType]);
		loadedSlime = slime.GetComponent<BaseSlime> ();
		loadedSlime.slimeData = data;
		return loadedSlime;
	}

	public void GameUnload ()
	{
		if (loadedSlime != null) {
			Destroy (loadedSlime.gameObject);
		}
		// Cleared so that each subscription runs once.
		OnOneShotDisable = null;
	}
}
