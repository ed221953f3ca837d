/*
 * Gives on-screen feedback: text counters that DOTween lifts and fades before destroying them, a
 * zone and difficulty label read from the combat manager held by GameManager._Instance, and a
 * brief camera jolt run as a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
	public Text combatMapText;
	public float counterRise = 1f;
	public float counterTime = 0.8f;
	public float shakeDistance = 0.2f;
	public float shakeTime = 0.1f;

	/// <summary>
	/// Shows prefix and amount in color at pos; the counter rises and fades, then is gone.
	/// </summary>
	public void LaunchCounter (Vector3 pos, int amount, Color color, string prefix)
	{
		GameObject counter = new GameObject ("Counter");
		Text text = counter.AddComponent<Text> ();
		text.text = prefix + amount;
		text.color = color;
		counter.transform.SetParent (transform);
		counter.transform.position = pos;

		counter.transform.DOMove (pos + Vector3.up * counterRise, counterTime).SetEase (Ease.Linear).OnUpdate (delegate {
			Color faded = text.color;
			// Alpha falls with the height gained, which grows linearly in time: with counterRise
			// 1, a counter 0.25 above pos has alpha 0.75, and alpha reaches 0 at the top just
			// before Destroy.
			faded.a = 1f - (counter.transform.position.y - pos.y) / counterRise;
			text.color = faded;
		}).OnComplete (delegate {
			Destroy (counter);
		});
	}

	public void UpdateCombatMap ()
	{
		CombatManager combatManager = GameManager._Instance.combatManager;
		combatMapText.text = "Zone " + combatManager.mapLevel + "  Difficulty " + combatManager.difficulty;
	}

	public void ShakeCamera ()
	{
		StartCoroutine (ShakeRoutine ());
	}

	IEnumerator ShakeRoutine ()
	{
		Transform cameraTransform = Camera.main.transform;
		// The cast gives an offset in x and y only, at most shakeDistance long.
		Vector3 offset = (Vector3)Random.insideUnitCircle * shakeDistance;
		cameraTransform.position += offset;
		yield return new WaitForSeconds (shakeTime);
		// Only the offset is removed, so camera moves made during the wait are kept, and
		// overlapping shakes each undo their own offset.
		cameraTransform.position -= offset;
	}
}
