using UnityEngine;

/// <summary>
/// The play pen scene's manager.
/// </summary>
public class PlayPenManager : MonoBehaviour
{
	void Awake ()
	{
		GameManager._Instance.playPenManager = this;
	}
}
