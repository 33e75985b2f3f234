/*
 * Runs one timed level. Awake reads "CurrentLevel" to move Cars to that level's start marker,
 * label the objective dialog and set the time limit. Start freezes time and resets the static run
 * flags until PlayButtonClicked begins play. Update counts the clock down and calls ShowGameOver
 * when it runs out. ShowGameOver and ShowGameComplete each start a chain of Invoke calls: a result
 * image, then a wait image, then an interstitial ad, and finally the result dialog with time
 * frozen. Rewards, unlocked levels and ad rotation counters are kept in PlayerPrefs.
 */
using UnityEngine;
using EVP;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;
	/// <summary>
	/// Static so other scripts can read the run state. Statics keep their values across scene
	/// loads, which is why Start resets both flags.
	/// </summary>
	public static bool isGameStarted;
	public static bool isGameComplete;

	public Text TimeText;
	public float LevelTime;
	float currentTime;
    public GameObject GameCompleteDialog;
    public GameObject GameFailDialog;
    public Text RewardText;
    public GameObject pausedialouge;
    public GameObject completeimg;
    public GameObject failimg;
    public GameObject waitImg;

    public int selectedCarr;
	public GameObject[] LevelPos;
	public GameObject Cars;

    void Awake()
    {
        // Levels 1 to 10 use LevelPos[level - 1]; levels 6 to 8 get 360 seconds and the others
        // 300. Any other value leaves Cars where the scene placed it and LevelTime as set on the
        // component. Awake runs before Start, so the limit is in place when Start copies it into
        // currentTime.
        int CurrentLvl = PlayerPrefs.GetInt("CurrentLevel");
        print("Level: " + CurrentLvl);
        //display current level number
        if (CurrentLvl == 1)
        {
            Cars.transform.localPosition = LevelPos[0].transform.localPosition;
            Cars.transform.rotation = LevelPos[0].transform.rotation;
            GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 1";
			LevelTime = 300.0f;
            print("Level1 Instatiate");
        }
        else if (CurrentLvl == 2)
        {
            Cars.transform.localPosition = LevelPos[1].transform.localPosition;
            Cars.transform.rotation = LevelPos[1].transform.rotation;
            GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 2";
			LevelTime = 300.0f;
            print("Level2 Instatiate");
        }
        else if (CurrentLvl == 3)
        {
            Cars.transform.localPosition = LevelPos[2].transform.localPosition;
            Cars.transform.rotation = LevelPos[2].transform.rotation;
            GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 3";
			LevelTime = 300.0f;
            print("Level3 Instatiate");
        }
        else if (CurrentLvl == 4)
        {
            Cars.transform.localPosition = LevelPos[3].transform.localPosition;
            Cars.transform.rotation = LevelPos[3].transform.rotation;
            GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 4";
			LevelTime = 300.0f;
            print("Level4 Instatiate");
        }
        else if (CurrentLvl == 5)
        {
            Cars.transform.localPosition = LevelPos[4].transform.localPosition;
            Cars.transform.rotation = LevelPos[4].transform.rotation;
            GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 5";
			LevelTime = 300.0f;
            print("Level5 Instatiate");
        }
		else if (CurrentLvl == 6)
		{
			Cars.transform.localPosition = LevelPos[5].transform.localPosition;
			Cars.transform.rotation = LevelPos[5].transform.rotation;
			GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 6";
			LevelTime = 360.0f;
			print("Level6 Instatiate");
		}
		else if (CurrentLvl == 7)
		{
			Cars.transform.localPosition = LevelPos[6].transform.localPosition;
			Cars.transform.rotation = LevelPos[6].transform.rotation;
			GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 7";
			LevelTime = 360.0f;
			print("Level7 Instatiate");
		}
		else if (CurrentLvl == 8)
		{
			Cars.transform.localPosition = LevelPos[7].transform.localPosition;
			Cars.transform.rotation = LevelPos[7].transform.rotation;
			GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 8";
			LevelTime = 360.0f;
			print("Level8 Instatiate");
		}
		else if (CurrentLvl == 9)
		{
			Cars.transform.localPosition = LevelPos[8].transform.localPosition;
			Cars.transform.rotation = LevelPos[8].transform.rotation;
			GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 9";
			LevelTime = 300.0f;
			print("Level9 Instatiate");
		}else if (CurrentLvl == 10)
		{
			Cars.transform.localPosition = LevelPos[9].transform.localPosition;
			Cars.transform.rotation = LevelPos[9].transform.rotation;
			GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text = "Level 10";
			LevelTime = 300.0f;
			print("Level10 Instatiate");
		}
    }

	// Use this for initialization
	void Start () {
		// Freezes physics and the countdown until the player dismisses the objective dialog.
		Time.timeScale = 0;
		isGameStarted = false;
		isGameComplete = false;
		// Until a checkpoint of this run is entered, a respawn returns the bus to its start.
		CheckPointScript.positionCheckPoint = MyVehicleManager.SelectedVehicle.transform.position;
		CheckPointScript.rotationCheckPoint = MyVehicleManager.SelectedVehicle.transform.rotation;
		HideGameButtons ();
		currentTime = LevelTime;
		print (selectedCarr);
        // Preloads a Chartboost interstitial ahead of the result screens that may show one.
        Chartboost.cacheInterstitial(CBLocation.GameScreen);
	}

	public void HideGameButtons()
	{
		foreach (GameObject gameButton in GameButtons) {
			gameButton.SetActive (false);		
		}
	}
	public void ShowGameButtons()
	{
		foreach (GameObject gameButton in GameButtons) {
			gameButton.SetActive (true);		
		}
	}

	// Update is called once per frame
	void Update () {
		// Time.timeScale at 0 also stops the clock, because Time.deltaTime is then 0. The else
		// branch requires !isGameComplete, so ShowGameOver runs only once. The time can dip
		// slightly below zero on the last tick before that branch fires.
		if (isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused) {
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds (currentTime);
		} else if (isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused) {
			ShowGameOver ();
		}
	}

    public void PlayButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        GameObject.Find("ObjectiveDialogue").SetActive(false);
        isGameStarted = true;
        Time.timeScale = 1;
        ShowGameButtons();
    }

    public void ShowGameOver()
    {
        isGameComplete = true;
        HideGameButtons();
        failimg.SetActive(true);

        Invoke("WaitImgFunFail", 1.5f);
    }
    
    public void ShowGameComplete()
    {
        int totalLevels = PlayerPrefs.GetInt("totalLevels", 1);
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int totalUserCash = PlayerPrefs.GetInt("UserCash");
        // The reward is 500 per level number: finishing level 3 adds 1500.
        totalUserCash = totalUserCash + 500*currentLevel;
        RewardText.text = (500*currentLevel) + string.Empty;
        PlayerPrefs.SetInt("UserCash", totalUserCash);

        // Unlocks the next level only when the highest unlocked level is finished. For example,
        // with totalLevels at 3, finishing level 3 stores 4, while replaying level 2 changes
        // nothing.
        if (currentLevel == totalLevels)
        {
            totalLevels++;
            PlayerPrefs.SetInt("totalLevels", totalLevels);
        }
        isGameComplete = true;
        HideGameButtons();
        GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("CompleteSound").GetComponent<AudioSource>().Play();

        completeimg.SetActive(true);
      
       // After completion the timeline is: 1.5 s result image, then 0.7 s wait image, then the ad,
       // then the dialog 1.7 s later. These Invoke delays use scaled time, so they depend on
       // Time.timeScale still being 1 at this point.
       Invoke("WaitImgFunComp", 1.5f);
    }

    void WaitImgFunComp()
    {
        completeimg.SetActive(false);
        waitImg.SetActive(true);
        Invoke("ShowAdComplete", 0.7f);
    }

    void WaitImgFunFail()
    {
        failimg.SetActive(false);
        waitImg.SetActive(true);
        Invoke("ShowAdFail", 0.7f);
    }

    void ShowAdComplete()
    {
        int admobCall = PlayerPrefs.GetInt("AdCallVC", 0);

        // Alternates ad networks through a saved counter: even values show the AdMob interstitial
        // and odd values show Chartboost. The failure path keeps its own counter under "AdCallCV"
        // and starts with Chartboost.
        if (admobCall % 2 == 0)
        {
            print("Call to Admob Ad");
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        else
        {
            print("Call to chartboost ad");
            Chartboost.showInterstitial(CBLocation.GameScreen);
        }
        admobCall++;
        PlayerPrefs.SetInt("AdCallVC", admobCall);
        Invoke("completeDialouge", 1.7f);

    }
    void ShowAdFail()
    {
        int admobCall = PlayerPrefs.GetInt("AdCallCV", 0);

        if (admobCall % 2 == 0)
        {
            print("Call to chartboost ad");
            Chartboost.showInterstitial(CBLocation.GameScreen);
        }
        else
        {
            print("Call to Admob Ad");
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
           
        }
        admobCall++;
        PlayerPrefs.SetInt("AdCallCV", admobCall);
        Invoke("failDialouge", 1.7f);
    }
    void completeDialouge()
    {
        waitImg.SetActive(false);
        GameCompleteDialog.SetActive(true);
        // Time is frozen only once the dialog is up, after the delayed ad chain has finished.
        Time.timeScale = 0;
    }
    void failDialouge()
    {
        waitImg.SetActive(false);
        GameFailDialog.SetActive(true);
        Time.timeScale = 0;
        FindObjectOfType<VehicleCameraController>().enabled = false;

    }
    
    string ToMinuteSeconds (float time)
	{
		// The cast applies before the division, so the time is truncated to whole seconds. For
		// example, 125.7 becomes 125, giving 2 minutes and 5 seconds, shown as "2 : 05".
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		if (seconds < 10) {
			return minutes + " : 0" + seconds;
		}
		return minutes + " : " + seconds;
	}

    public void pausebuttonclicked()
    {
		// Freezes time before showing an ad: a Unity Ads video if one is ready, otherwise the
		// AdMob interstitial.
		Time.timeScale = 0;
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        pausedialouge.SetActive(true);
    }

    public void ResumeButtonClicked()
    {
		Time.timeScale = 1;
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
        pausedialouge.SetActive(false);
    }

    public void RestartButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        // Time.timeScale is global and carries into the next scene, so it is restored before
        // reloading or leaving.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomeButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");
    }

    public void SoundOn()
    {
        AudioListener.volume = 1;
    }

    public void SoundOff()
    {
        AudioListener.volume = 0;
    }

	public void RespawnVideo()
	{
		// Reverses the fail state, with the level time again where it ran out. RespawningCarScript
		// performs the respawn itself.
		if (currentTime <= 0) currentTime = LevelTime;
		GameFailDialog.SetActive (false);
		ShowGameButtons();
		FindObjectOfType<RespawningCarScript> ().VideoButtonClicked ();
        // Play restarts the gameplay music clip from its beginning.
        GameObject.Find("GPSound").GetComponent<AudioSource>().Play();
	}
}
