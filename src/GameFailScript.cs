/*
 * Handles the fail screen's buttons; both play the click sound and reset time scale to 1, then
 * restart reloads the current scene or home loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Sprites;
using UnityEngine.UI;



public class GameFailScript : MonoBehaviour {

	public void RestartButtonClicked()
	{
		Time.timeScale = 1f;
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void HomeButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}
}
