/*
 * Turns pointer input into either a joystick direction or drag selection, chosen by whether a
 * combat manager exists.
 */
using UnityEngine;

/// <summary>
/// Reads the touch: in combat as a joystick that gives a direction, elsewhere as a drag that picks up and pulls
/// objects.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum ControlScheme {
		Drag,
		Joystick
	}

	public ControlScheme controlScheme;
	public Transform touchJoyStickLeft;
	public Vector2 tPosSwipeLeftDir;

	private Vector3 touchStart;
	private BaseObject selected;

	public void SetControlScheme ()
	{
		controlScheme = GameManager._Instance.combatManager != null ? ControlScheme.Joystick : ControlScheme.Drag;
	}

	void Update ()
	{
		if (controlScheme == ControlScheme.Joystick) {
			if (Input.GetMouseButtonDown (0)) {
				touchStart = Input.mousePosition;
			}
			// The direction is normalized from the press point: pressing at (100, 100) and holding
			// at (130, 140) gives (0.6, 0.8), and it is zero once released.
			tPosSwipeLeftDir = Input.GetMouseButton (0) ? ((Vector2)(Input.mousePosition - touchStart)).normalized : Vector2.zero;
			return;
		}

		Vector3 touchPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// z is zeroed so the point passed to TouchFunction lies on the 2D plane, not at the
		// camera's depth.
		touchPos.z = 0f;
		if (Input.GetMouseButtonDown (0)) {
			Collider2D touched = Physics2D.OverlapPoint (touchPos);
			selected = touched != null ? touched.GetComponent<BaseObject> () : null;
			if (selected != null) {
				selected.isSelected = true;
			}
		}
		if (selected == null) {
			return;
		}
		if (Input.GetMouseButton (0)) {
			// Held frames pass 1; the release frame passes 0 and then deselects.
			selected.TouchFunction (1, touchPos);
		} else {
			selected.TouchFunction (0, touchPos);
			Deselect ();
		}
	}

	public void PrepForNextScene ()
	{
		touchJoyStickLeft.gameObject.SetActive (false);
		tPosSwipeLeftDir = Vector2.zero;
		Deselect ();
	}

	void Deselect ()
	{
		if (selected != null) {
			selected.isSelected = false;
		}
		selected = null;
	}
}
