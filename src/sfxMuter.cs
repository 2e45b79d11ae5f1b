using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mutes this AudioSource while the SFX toggle is on.
/// </summary>
public class sfxMuter : MonoBehaviour {

	void FixedUpdate()
	{
		// When isOn is true, mute the source
		if (GameObject.Find ("SfxToggle").GetComponent<Toggle> ().isOn) {
			GetComponent<AudioSource> ().mute = true;
		} else {
			GetComponent<AudioSource> ().mute = false;
		}
	}
}
