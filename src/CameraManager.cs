using UnityEngine;

/// <summary>
/// On the main camera: while following, the camera's x follows the combat's player slime.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public Transform[] enemySpawnPoints;
	public bool following;

	public void StartFollowing ()
	{
		following = true;
	}

	public void StopFollowing ()
	{
		following = false;
	}

	public Transform[] GetEnemySpawnPoints ()
	{
		return enemySpawnPoints;
	}

	void LateUpdate ()
	{
		CombatManager combatManager = GameManager._Instance.combatManager;
		if (!following || combatManager == null || combatManager.playerSlime == null) {
			return;
		}
		Vector3 pos = transform.position;
		pos.x = combatManager.playerSlime.transform.position.x;
		transform.position = pos;
	}
}
