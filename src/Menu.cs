using UnityEngine;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Each of these loads a scene by name, so the names must match the build settings.
	/// </summary>
	public void StartGame()
	{
		// Load Game Scene
		Application.LoadLevel("Game");
	}
	/// <summary>
	/// GetKeyDown is read in Update, once each frame, so no press is missed or seen twice.
	/// </summary>
	void Update()
	{
		//Exit application if escape key is pressed
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	//Load Mode Scene
	public void Modes()
	{
		Application.LoadLevel ("Modes");
	}
	//Load FreeMode Scene
	public void FreeMode()
	{
		Application.LoadLevel ("FreeMode");
	}
	//Load Menu Scene
	public void ToMenu()
	{
		Application.LoadLevel ("Menu");
	}
	//Load Shop Scene
	public void Shop()
	{
		Application.LoadLevel ("Shop");
	}
	//Load Settings Scene
	public void Settings()
	{
		Application.LoadLevel ("Settings");
	}
}
