using UnityEngine;

/// <summary>
/// Keeps the camera on the target's height with x fixed at 0 and z at -1.
/// </summary>
public class CamFollow : MonoBehaviour {

	public Transform target;
	
	// Update is called once per frame
void Update () {
	transform.position = new Vector3(0, target.position.y, -1);
}
}
