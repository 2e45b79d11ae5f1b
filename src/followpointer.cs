using UnityEngine;

/// <summary>
/// Moves this object to the pointer's world position each frame.
/// </summary>
public class followpointer : MonoBehaviour {
public Camera veiw;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mousePos = veiw.ScreenToWorldPoint (Input.mousePosition);
		// ScreenToWorldPoint keeps the camera's z, so the object lands on the camera plane.
		transform.position = mousePos;
	}
}
