/*
 * Handles the completion screen's buttons; each plays the click sound and restores normal time
 * scale before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameCompleteScript : MonoBehaviour {

	public void NextButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale = 1f;
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
		currentLevel += 1;
		PlayerPrefs.SetInt("CurrentLevel",currentLevel);
		// Levels up to 10 all reuse the Level1 scene, so finishing 10 stores 11 and returns to the
		// main menu.
		if(currentLevel<=10)
		Application.LoadLevel("Level1");
		else
			Application.LoadLevel("MainMenu");
	}

	public void HomeButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}
}
