using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns hazards at random spots above this object until the player dies.
/// </summary>
public class SpawnRandomly : MonoBehaviour {

	//Time to wait to spawn
	public float waitTime;
	//Spawn Time
	public float spawnTime;
	//Array of all KillObjects to spawn
	public GameObject[] KillObjects;
	public PlayerController player;

	//only Spawn Killobjects not embedden
	public bool onlyKillObjects;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (waitTime);
		StartCoroutine(StartSpawning());
	}

	void Update(){}

	IEnumerator StartSpawning()
	{
		// Random index from 1 to 19
		int i = Random.Range (1, 20);
		// if more than 3, set the index to 0 to spawn the first KillObject
		if (i > 3) {
			// This makes index 0 likely in 16 of 19 draws, and 1, 2 or 3 each in 1 of 19;
			// KillObjects needs at least four entries.
			i = 0;
		}
		//Set a random position
		float xPos = Random.Range (-2.0f, 2.0f);
		// The offset is between -2 and 2 in x, 6 and 10 in y, and 1 in z from the spawner.
		float yPos = Random.Range (6.0f, 10.0f);

		//New target from the current position to the random position
		Vector3 targetPos = new Vector3 (xPos, yPos, 1);

		// Execute this block, if the player is not dead and only KO to false to spawn all Kos in the future
		if (!player.isDead && !onlyKillObjects) {
			Instantiate (KillObjects [i], transform.position + targetPos, Quaternion.identity);
			yield return new WaitForSeconds (spawnTime);
			// Each spawn starts the next one after spawnTime; once the player is dead, no new one
			// is started and spawning ends.
			StartCoroutine (StartSpawning ());
		} else if (!player.isDead && onlyKillObjects) {
			// Execute this block, if the player is not dead and KO is true then spawn only the first KillObject
			Instantiate (KillObjects [0], transform.position + targetPos, Quaternion.identity);
			yield return new WaitForSeconds (spawnTime);
			StartCoroutine (StartSpawning ());
		}
	}
}
