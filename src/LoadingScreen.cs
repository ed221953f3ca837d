/*
 * Registers itself as _Instance on Awake and sets isDone once showTime seconds have passed after
 * Start.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen _Instance;
	public bool isDone;
	public float showTime = 1f;

	void Awake ()
	{
		_Instance = this;
	}

	IEnumerator Start ()
	{
		yield return new WaitForSeconds (showTime);
		isDone = true;
	}
}
