/*
 * The level select menu shows locks on levels not yet reached, and on a pick stores the level,
 * shows a wait panel, an interstitial ad and a loading image, then loads the Level1 scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;
	int currentLevel;
	public GameObject Pleasewait;
	void Start () {
		Time.timeScale = 1f;
		int totalLevels = PlayerPrefs.GetInt ("totalLevels", 1);
		// Locks all ten buttons first, then unlocks the first totalLevels of them; with no saved
		// progress that is just level one.
		for (int i = 0; i < 10; i++) {
			locks [i].SetActive (true);
		}
		for (int i = 0; i < totalLevels; i++) {
			locks [i].SetActive (false);
		}
	}

	public void LevelButtonClicked(int level)
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		// The button index is zero-based, while the stored level is one-based.
		PlayerPrefs.SetInt("CurrentLevel",level+1);
		currentLevel = level + 1;
		Invoke ("LoadAd",0.1f);
		Pleasewait.SetActive (true);
		// LoadAd is scheduled twice; the first call cancels the other, so one interstitial shows
		// and LoadLevel runs once.
		Invoke ("LoadAd", 0.7f);

	}

	public void BackButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.LoadLevel("MainMenu");
	}
	void LoadAd(){
		CancelInvoke ("LoadAd");
		GameObject.FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		// From here it takes 0.3 seconds to show the loading image and another 0.3 to load the
		// scene.
		Invoke ("showLoading", 0.3f);

	}

	void showLoading()
	{
		Pleasewait.SetActive (false);
		GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
	
		Invoke ("LoadLevel",0.3f);
	
	}
	void LoadLevel()
	{
		Application.LoadLevel("Level1");
	}
}
