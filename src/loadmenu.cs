using UnityEngine;

/// <summary>
/// Loads the Menu scene as soon as this object wakes.
/// </summary>
public class loadmenu : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	Application.LoadLevel ("Menu");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
