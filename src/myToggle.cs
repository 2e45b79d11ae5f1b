/*
 * Mirrors a Toggle into the PlayerPrefs int key named by pp, 1 for on and 0 for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class myToggle : MonoBehaviour {
	public string pp;

	// Use this for initialization
	void Start () {
		// A key not yet saved reads as 0, so the toggle starts off.
		if (PlayerPrefs.GetInt (pp) == 1) {
			GetComponent<Toggle> ().isOn = true;
		} else if(PlayerPrefs.GetInt (pp) == 0){
			GetComponent<Toggle> ().isOn = false;
		}
	}
	void FixedUpdate()
	{
		if (GetComponent<Toggle>().isOn) {
			PlayerPrefs.SetInt (pp, 1);
		} else if(!GetComponent<Toggle>().isOn){
			PlayerPrefs.SetInt(pp,0);
		}
	}
}
