using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls the camera toward the target while the player lives, speeding up over time.
/// </summary>
public class CamMover : MonoBehaviour {

	public Transform target;
	public float speed;
	public PlayerController player;
	public float bonusSpeed;
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(AddSpeed());
	}

	void Update()
	{
		// Move only when the player is not dead
		if (!player.isDead) {
			// The bonus is added per frame, not scaled by deltaTime, so it grows with frame rate;
			// after 100 seconds it adds 0.015 units each frame.
			float moveSpeed = speed*Time.deltaTime + bonusSpeed;
			// Move in max speed to the target position
			transform.position = Vector3.MoveTowards(transform.position,target.position,moveSpeed);
		}
	}

	/// <summary>
	/// Recurses once a second forever, adding 0.00015 to the per-frame bonus each time.
	/// </summary>
	IEnumerator AddSpeed()
	{
		yield return new WaitForSeconds(1);
		bonusSpeed += 0.00015f;
		StartCoroutine(AddSpeed());
	}
}
