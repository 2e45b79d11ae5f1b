using UnityEngine;
using System.Collections;

/// <summary>
/// A pickup that applies its effect and then destroys itself.
/// </summary>
public class Powerup : MonoBehaviour {

	private PlayerController player;

	//Types
	public bool isZeroG;
	public bool isDoubleJump;
	public bool isSpeedBoost;

	public GameObject ZG;
	public GameObject SB;

	private bool ZeroG = false;
	private bool SpeedBoost = false;

	public float PowerupTime;

	void OnTriggerEnter2D(Collider2D other)
	{
		// Check for the collider component, if the parent object is the player
		if (other.GetComponent<Collider2D> ().tag == "Player") {
			// Determinate through the types which powerup is triggered by the player and then execute the coroutine
			// for the particular powerup
			if(isZeroG)
			{
				StartCoroutine(StartZeroG());
			}
			else if(isDoubleJump)
			{
				DoubleJump();
			}
			else if(isSpeedBoost)
			{
				StartCoroutine(StartSpeedBoost());
			}
		}
	}
	// Use this for initialization
	void Start () {
		// Find the PlayerController class to get the Player's movement instance
		player = GameObject.Find ("Character").GetComponent<PlayerController> ();
	}
	// Start Function to activate the ZeroG powerup
	IEnumerator StartZeroG()
	{
		// Deactivate the powerup item
		GetComponent<SpriteRenderer>().enabled = false;
		// Turning off the sprite and collider hides the pickup and stops more triggers, while the
		// object stays alive so the coroutine can run.
		GetComponent<BoxCollider2D> ().enabled = false;
		ZG.SetActive (true);
		//Debug
		print ("Activating ZeroG for 8sec");
		// Any launch during this time sets gravity back to 1 unless PlayerController's own ZeroG
		// flag is on.
		player.GetComponent<Rigidbody2D> ().gravityScale = 0;
		yield return new WaitForSeconds (PowerupTime);
		// Activate the default gravity after x seconds, unless the player stands still on a wall
		if (player.GetComponent<Rigidbody2D> ().velocity.magnitude > 0) {
			player.GetComponent<Rigidbody2D> ().gravityScale = 1;
		}
		// Disable the Particle effects
		ZG.SetActive (false);
		// Destroy the whole prefab after its work is done
		Destroy (gameObject);
	}
	// Start Function to activate the SpeedBoost powerup
	IEnumerator StartSpeedBoost()
	{
		print("Activating SpeedBoost for 8sec");
		// Deactivate the powerup item
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<BoxCollider2D> ().enabled = false;
		SB.SetActive (true);
		// Multiplying and later dividing by 1.3 undoes the change even when this overlaps other
		// boosts.
		player.joltSpeed = player.joltSpeed * 1.3f;
		yield return new WaitForSeconds (PowerupTime);
		// Activate the normal player's speed after x seconds
		player.joltSpeed = player.joltSpeed/1.3f;
		// Disable the Particle Effects
		SB.SetActive (false);
		// Destroy the whole prefab after its work is done
		Destroy (gameObject);
	}
	// Function to activate the DoubleJump
	void DoubleJump()
	{
		print ("Activating DoubleJump");
		// Deactivate the powerup item
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<BoxCollider2D> ().enabled = false;
		player.CanShoot = true;
		// Destroy the whole prefab after its work is done
		Destroy (gameObject);
	}
}
