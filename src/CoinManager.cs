using UnityEngine;

public class CoinManager : MonoBehaviour
{
	/// <summary>
	/// Pays amount to the player and shows it at pos.
	/// </summary>
	public void SpawnCoin (Vector3 pos, int amount)
	{
		GameManager._Instance.GameAddCoin (amount);
		GameManager._Instance.uiManager.LaunchCounter (pos, amount, Color.yellow, "$");
	}
}
