/*
 * Empty component with no startup or per-frame behaviour.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
