using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Handles launching, wall landing, power-ups, scoring and death for the player character.
/// </summary>
public class PlayerController : MonoBehaviour {
	public bool FreeMode = false;
	[HideInInspector]
	public int score = 0;

	//Blue Circle offset
	Vector3 mousecords = new Vector3 (0, 0, 0); 
	//Camera transform
	public Camera veiw;
	//Character speed
	public float joltSpeed;

	[HideInInspector]
	public bool CanShoot = true;

	public bool isDead = false;

	public bool HitWall = false;

	public GameObject DeadPanel;

	public Text scoreText;
	public Text highscoreText;
	public Text liveScoreText;

	public GameObject MainPanel;

	//Powerups
	private bool ZeroG = false;
	private bool SpeedBoost = false;

	public float ZeroGTime;
	public float SpeedBoostTime;

	//FreeMode
	Vector3 endPosition = new Vector3 (0,0,-1);
	public float camMoveSpeed = 0.1f;

	// Use this for initialization
	void Start () {
		DeadPanel.SetActive (false);
		if (FreeMode) {
			endPosition = new Vector3(Camera.main.transform.position.x,transform.position.y,Camera.main.transform.position.z);
		}
	}
	void FixedUpdate()
	{
		liveScoreText.text = "Score: " + score;
		if (!isDead) {
			// Score is the height truncated to an int, so 12.9 gives 12; it stops changing once
			// the player is dead.
			score = (int)transform.position.y;
		}
	}
	void Update()
	{
		// One launch per wall contact: CanShoot is cleared here and set again only by a wall hit
		// or a DoubleJump pickup.
		if (Input.GetMouseButtonDown (0) && CanShoot && !isDead && !HitWall) {

			// Getting the touch position visible to the screen an assigning it to a new variable
			Vector3 mousePos = veiw.ScreenToWorldPoint (Input.mousePosition);
			// Calculate the offset from the player to the mouse/touch
			Vector3 offset = mousePos - transform.position; 
			// Calculate the angle of that offset
			float angle = Mathf.Atan2 (offset.y, offset.x) * Mathf.Rad2Deg;
			// Rotate the player to that angle
			transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
			// If the player don't has the ZeroG powerup then the gravity is default
			if (!ZeroG) {
				// Gravity is zeroed on wall contact, so launching restores it unless ZeroG is
				// active.
				GetComponent<Rigidbody2D> ().gravityScale = 1;	
			}
			// Push the player through the air from the current position and the forward vector
			GetComponent<Rigidbody2D>().AddForce (transform.right * joltSpeed);
			// Player cannot shot again, even if you touching the screen
			CanShoot = false;
		}

		// Move the camera only when FreeMode is true
		if (FreeMode) {
			// Current Camera position
			Vector3 curPosition = Camera.main.transform.position;
			//Move the camera from the current position to the endpositon
			Camera.main.transform.position = Vector3.Lerp(curPosition,endPosition,camMoveSpeed);
		}
		//Exit to Menu Scene if escape is pressed
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("Menu");
		}
	}
	void OnCollisionEnter2D(Collision2D other)
	{
		// Player is not dead yet and the player collides with a wall (any wall)
		if (other.collider.tag == "Wall" && !isDead) {
			// Stop player from moving
			GetComponent<Rigidbody2D>().gravityScale = 0;
			// Zeroing gravity and velocity makes the player stick to the wall until the next
			// launch.
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			// If FreeMode is true from the last shot and a new wall is touched, re-calculate the endPosition only for X axis of the Camera
			if (FreeMode) {
				// Only the target height follows the player; x and z stay at the camera's current
				// values.
				endPosition = new Vector3(Camera.main.transform.position.x,transform.position.y,Camera.main.transform.position.z);
			}
			// Enable ability to shot again
			CanShoot = true;
		}
		// Player is not dead and the player collides with a certain block, this block kill obviously the player
		if (other.collider.tag == "Death" && !isDead) {
			Dead ();
		}

	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// if the player trigger the ZeroG object then the player get the ZeroG powerup for ZeroGTime seconds
		// and the object is deactivated
		if (other.GetComponent<BoxCollider2D> ().tag == "ZeroG" && !isDead) {
			StartCoroutine(StartZeroG());
			other.gameObject.SetActive(false);
		}
		// if the player trigger the speedboost object then the player get the speedboost powerup for SpeedBoostTime seconds
		// and the object is deactivated
		if (other.GetComponent<BoxCollider2D> ().tag == "SpeedBoost" && !isDead) {
			StartCoroutine(StartSpeedBoost());
			other.gameObject.SetActive(false);
		}
		// if the player trigger the DoubleJump object then the player get the DoubleJump powerup instantly
		if (other.GetComponent<BoxCollider2D> ().tag == "DoubleJump" && !isDead) {
			DoubleJump ();
		}
	}
	//Activate the DoubleJump powerup
	void DoubleJump()
	{
		CanShoot = true;
	}
	// Start function to activate to SpeedBoost powerup
	IEnumerator StartSpeedBoost()
	{
		SpeedBoost = true;
		// Doubles and later halves the launch force; overlapping boosts still undo each other
		// exactly.
		joltSpeed = joltSpeed*2;
		yield return new WaitForSeconds (SpeedBoostTime);
		joltSpeed = joltSpeed/2;
		SpeedBoost = false;
	}
	// Start function to activate the ZeroG powerup
	IEnumerator StartZeroG()
	{
		ZeroG = true;
		// Gravity is set back to 1 by the next launch, not when ZeroG ends.
		GetComponent<Rigidbody2D> ().gravityScale = 0;
		yield return new WaitForSeconds (ZeroGTime);
		ZeroG = false;
	}
	// When the player is dead execute this function to get the output right !
	void Dead()
	{
		isDead = true;
		// Add earned score to the total money
		PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+score);
		// Gravity comes back so the dead player falls.
		GetComponent<Rigidbody2D> ().gravityScale = 1;
		scoreText.text = "" + score;
		// If the existing score is lower than the earned score, save the score to the highscore
		if (!FreeMode) {
			if (score > PlayerPrefs.GetInt ("Highscore")) {
				PlayerPrefs.SetInt ("Highscore", score);
			}
			highscoreText.text = "Highscore: " + PlayerPrefs.GetInt ("Highscore");
		}
		else if (FreeMode) {
			if (score > PlayerPrefs.GetInt ("FreeModeHighscore")) {
				PlayerPrefs.SetInt ("FreeModeHighscore", score);
			}
			highscoreText.text = "Highscore: " + PlayerPrefs.GetInt ("FreeModeHighscore");
		}

		// Set the right panels ! 
		MainPanel.SetActive (false);
		// Play the Deathsound
		GetComponent<AudioSource> ().Play ();
		DeadPanel.SetActive (true);
		print ("dead");
	}
	//Load Game Scene
	public void RestartGame()
	{
		// Reloads whichever scene is currently loaded.
		Application.LoadLevel (Application.loadedLevel);
	}
	//Load Menu Scene
	public void Menu()
	{
		Application.LoadLevel("Menu");
	}
}
