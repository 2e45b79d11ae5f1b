using UnityEngine;

/// <summary>
/// Has no behaviour; it only exists to be attached to objects.
/// </summary>
public class KillObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
