/*
 * An empty component; adding it gives an object no behaviour.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
}
