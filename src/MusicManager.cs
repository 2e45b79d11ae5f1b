/*
 * Plays the songs clips in random order on this object's AudioSource, keeps the object across
 * scene loads, and mutes it from a scene toggle. Start launches the chooser, which waits a second
 * and starts one play coroutine; that coroutine waits out its clip and relaunches the chooser, so
 * playback loops with no song played twice in a row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {

	[Header("Music Manager")]
	[Header("4 Songs")]

	//Array of songs
	public AudioClip[] songs;

	private AudioSource theSource;

	private int lastSong;
	private int song;

	void Awake () {
		// Keep the music playing when a scene is loaded
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		theSource = GetComponent<AudioSource> ();
		StartCoroutine ("MusicChooser");

	}

	// Choose a random song
	IEnumerator MusicChooser()
	{
		// Integer Random.Range leaves out the upper bound, so song is 1 to 4, mapped to songs[0]
		// to songs[3]; lastSong starts at 0, so the first draw always passes.
		song = Random.Range (1, 5);
		//Just for fun, prevents the same song to play 2 times
		if(song != lastSong)
		{
			lastSong = song;
			yield return new WaitForSeconds(1);
			if(song == 1)
			{
				StartCoroutine("PlayFirstSong");
			}
			if(song == 2)
			{
				StartCoroutine("PlaySecondSong");
			}
			if(song == 3)
			{
				StartCoroutine("PlayThirdSong");
			}
			if(song == 4)
			{
				StartCoroutine("PlayFourthSong");
			}
			StopCoroutine("MusicChooser");
		}
		else if(song == lastSong)
		{
			// A repeated draw starts a fresh chooser at once, e.g. lastSong 2, draw 2, draw again.
			StartCoroutine("MusicChooser");
		}
	}

	IEnumerator PlayFirstSong()
	{
		theSource.clip = songs [0];
		theSource.Play ();
		// Waiting the clip's length before relaunching the chooser chains the songs, with the
		// chooser's one-second wait as the gap.
		yield return new WaitForSeconds (songs [0].length);
		StartCoroutine("MusicChooser");
		StopCoroutine ("PlayFirstSong");
	}
	IEnumerator PlaySecondSong()
	{
		theSource.clip = songs [1];
		theSource.Play ();
		yield return new WaitForSeconds (songs [1].length);
		StartCoroutine("MusicChooser");
		StopCoroutine ("PlaySecondSong");
	}
	IEnumerator PlayThirdSong()
	{
		theSource.clip = songs [2];
		theSource.Play ();
		yield return new WaitForSeconds (songs [2].length);
		StartCoroutine("MusicChooser");
		StopCoroutine ("PlayThirdSong");
	}
	IEnumerator PlayFourthSong()
	{
		theSource.clip = songs [3];
		theSource.Play ();
		yield return new WaitForSeconds (songs [3].length);
		StartCoroutine("MusicChooser");
		StopCoroutine ("PlayFourthSong");
	}
	void FixedUpdate()
	{
		// Runs each physics step and expects an object named MusicToggle with a Toggle in the
		// loaded scene; on means muted.
		if (GameObject.Find ("MusicToggle").GetComponent<Toggle> ().isOn) {
			GetComponent<AudioSource> ().mute = true;
		} else {
			GetComponent<AudioSource> ().mute = false;
		}
	}
}
