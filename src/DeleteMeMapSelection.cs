using UnityEngine;

/// <summary>
/// Holds no behaviour; empty Unity message methods only.
/// </summary>
public class DeleteMeMapSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
