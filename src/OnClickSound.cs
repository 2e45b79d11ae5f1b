using UnityEngine;


/// <summary>
/// Persists across scenes and plays a click sound on each tap that will launch the player.
/// </summary>
public class OnClickSound : MonoBehaviour {

	public AudioSource theSource;

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		theSource = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update () {
		// When triggered play clip
		if (Input.GetMouseButtonDown (0) && GameObject.Find ("Character").GetComponent<PlayerController> ().CanShoot) {
			// Needs an object named Character with a PlayerController in the scene, or the lookup
			// throws.
			theSource.Play();
		}
	}
}
