/*
 * Runs a bus selection screen with five slots that the player steps through with wrap-around
 * arrows, while the camera glides to the current slot. The slot number currentBus drives the
 * screen: Update places the camera and arrow buttons from it, and BusStatus shows the lock, buy
 * button and price for it. Ownership is stored in PlayerPrefs keys "Bus{n}Status", where 1 means
 * owned and a missing key or 0 means locked. Slot 1 is always usable, and cash is kept in
 * "UserCash". Buying, rewarded videos and selection all read and write these prefs, and selection
 * stores "SelectedBus" before loading the level selection scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class BusSelectionScriptNew : MonoBehaviour {

	/// <summary>
	/// Camera target for each slot, indexed by currentBus - 1.
	/// </summary>
	float[] camTargetZ = new float[]{428.677f, 435.61f, 442.7f, 449.24f, 456.31f};
	/// <summary>
	/// Every entry has the same value, so moving between slots only changes the camera's Z.
	/// </summary>
	float[] camTargetX = new float[]{-1301.04f, -1301.04f, -1301.04f, -1301.04f, -1301.04f, -1301.04f};

	public Text cashText;
	public GameObject BuyButton;
	public GameObject Locked;
	/// <summary>
	/// Indexed by bus number minus 2 because slot 1 has no price: bus 2 uses busPrices[0] and bus 5
	/// uses busPrices[3], so at least four entries are needed.
	/// </summary>
	public int[] busPrices;
	public Text BusPriceText;
	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject VideoButton;
	public GameObject Bus5,Bus6,Bus7,Bus8,Bus9;

	public Transform Cam;

	int currentBus, currentlevel;

    void Awake()
    {
        cashText.text = " " + PlayerPrefs.GetInt("UserCash");
    }
	// Use this for initialization
	void Start () {
		currentBus = 1;
		// Time.timeScale is global and survives scene loads, so it is set back to 1 here in case
		// the previous scene left the game frozen.
		Time.timeScale = 1;
		// Bus5 is the model for slot 1; in general slot k is shown by the object BusN with N = k +
		// 4.
		Bus5.SetActive (true);
		if (PlayerPrefs.GetInt ("InAppDone", 0) == 1) {
			UnLockEveryThing ();		
		}
	}

	public void UnLockEveryThing()
	{
		PlayerPrefs.SetInt ("Bus2Status", 1);
		PlayerPrefs.SetInt ("Bus3Status", 1);
		PlayerPrefs.SetInt ("Bus4Status", 1);
		PlayerPrefs.SetInt ("Bus5Status", 1);
		BusStatus (currentBus);
	}
	
	// Update is called once per frame
	void Update () {
		// Recomputed every frame, so arrow visibility set by other methods lasts only until the
		// next Update. The arrows disappear at either end of the range and whenever a dialog is
		// open.
		if (currentBus == 1 || BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf) {
			leftButton.SetActive (false);
		} else {
			leftButton.SetActive (true);	
		}

		if (currentBus == 5 || BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf) {
			rightButton.SetActive (false);
		} else {
			rightButton.SetActive (true);	
		}

		if (Advertisement.IsReady ()) {
			VideoButton.SetActive (true);		
		} else {
			VideoButton.SetActive (false);		
		}

		// SmoothStep with t = deltaTime * 10 moves the camera part of the remaining gap each
		// frame. At 60 fps t is about 0.17, which SmoothStep turns into about 7% of the gap. At 10
		// fps or slower t reaches 1 and the camera jumps straight to the target.
		Cam.localPosition = new Vector3 (Mathf.SmoothStep (Cam.localPosition.x, camTargetX [currentBus - 1], Time.deltaTime * 10), Cam.localPosition.y, Mathf.SmoothStep (Cam.localPosition.z, camTargetZ [currentBus - 1], Time.deltaTime * 10));
	}

	public void BackButtonClicked()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
        Application.LoadLevel("LevelSelection");
	}

	public void LeftButtonClicked()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		// Activates the model of the slot being moved to: from slot 2 it shows Bus5 for slot 1. At
		// slot 1 nothing is activated, and Update hides the left arrow there.
		if (currentBus == 1) {
		} else if (currentBus == 2) {
			Bus5.SetActive (true);		
		} else if (currentBus == 3) {
			Bus6.SetActive (true);		
		} else if (currentBus == 4) {
			Bus7.SetActive (true);		
		} else if (currentBus == 5) {
			Bus8.SetActive (true);		
		} 

		if (currentBus == 1) {
			currentBus = 5;
		} else {
			currentBus = currentBus - 1;		
		}
		BusStatus (currentBus);
	}

	void HideAllBuses()
	{
		Bus5.SetActive (false);
		Bus6.SetActive (false);
		Bus7.SetActive (false);
		Bus8.SetActive (false);
		Bus9.SetActive (false);
	}

	public void RightButtonClicked()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		// Uses the same mapping as LeftButtonClicked, one slot higher: from slot 1 it shows Bus6
		// for slot 2. At slot 5 nothing is activated and the slot wraps to 1, whose Bus5 was
		// activated in Start.
		if (currentBus == 1) {
			Bus6.SetActive (true);
		} else if (currentBus == 2) {
			Bus7.SetActive (true);		
		} else if (currentBus == 3) {
			Bus8.SetActive (true);		
		} else if (currentBus == 4) {
			Bus9.SetActive (true);		
		} 

		if (currentBus == 5) {
			currentBus = 1;
		} else {
			currentBus = currentBus + 1;		
		}
		BusStatus (currentBus);

	}

	void Cheat()
	{
		for (int i = 1; i <= 5; i++) {
			PlayerPrefs.SetInt ("Bus"+i+"Status", 1);		
		}
	}

	void BusStatus(int busNumber)
	{
		// Slot 1 always shows as unlocked. For other slots, a missing key reads as 0 and shows the
		// lock and price. A stored value other than 0 or 1 leaves the display as it was.
		if (busNumber != 1) {
			int status = PlayerPrefs.GetInt ("Bus" + busNumber + "Status");
			if (status == 0) {
				Locked.SetActive (true);
				BuyButton.SetActive (true);
				// Example: with busPrices = {1000, 2000, 3000, 4000}, slot 3 shows "2000XP".
				BusPriceText.text = busPrices [busNumber - 2] + "XP";
			} else if (status == 1) {
				HideLockAndResetPriceAfterInApp ();	
			}
		} else if (busNumber == 1) {
			HideLockAndResetPriceAfterInApp ();
		}
	}

	void HideLockAndResetPriceAfterInApp()
	{
		if (Locked) {
			Locked.SetActive (false);		
		} else if (Locked != null) {
			GameObject.Find ("locked").SetActive (false);	
		}

		if (BuyButton) {
			BuyButton.SetActive (false);		
		} else if (BuyButton != null) {
			GameObject.Find ("Buy").SetActive (false); 	
		}

		if (BusPriceText) {
			BusPriceText.text = string.Empty;		
		} else if (BusPriceText != null) {
			GameObject.Find ("BusPrice").GetComponent<Text> ().text = string.Empty; 	
		}
	}

	public void BuyButtonClicked()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		int totalUserCash = PlayerPrefs.GetInt ("UserCash");
		// Example: with 1200 cash and a price of 1000 the buy dialog opens; with 900 cash the
		// not-enough-cash dialog opens.
		if (totalUserCash >= busPrices [currentBus - 2]) {
			BuyDialog.SetActive (true);
			// Both branches hide the lock, buy button and arrows while a dialog is up; the No and
			// Ok handlers show them again.
			HideLockedButtons ();
		} else {
			NotEnoughCashDialog.SetActive (true);
			HideLockedButtons ();
		}
	}

	void HideLockedButtons()
	{
		BuyButton.SetActive (false);
		Locked.SetActive (false);
		leftButton.SetActive (false);
		rightButton.SetActive (false);
	}
	void ShowLockedButtons()
	{
		BuyButton.SetActive (true);
		Locked.SetActive (true);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
	}

	public void OkButtonNotEnoughCash()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
	}
	public void NoButtonClickedBuyDialog()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		BuyDialog.SetActive (false);
		ShowLockedButtons ();
	}
	public void YesButtonClickedBuyDialog()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		BuyDialog.SetActive (false);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
		PlayerPrefs.SetInt ("Bus" + currentBus + "Status", 1);
		int userTotalCash = PlayerPrefs.GetInt ("UserCash");
		// Example: 1200 cash minus a 1000 price leaves 200, which is saved and displayed. The lock
		// and buy button stay hidden because BuyButtonClicked already hid them.
		userTotalCash = userTotalCash - busPrices [currentBus - 2];
		PlayerPrefs.SetInt ("UserCash", userTotalCash);
		cashText.text = userTotalCash + string.Empty;
	}

    public void nextButtonClicked()
    {

    }

	public void SelectButtonClicked()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		int busStatus = PlayerPrefs.GetInt ("Bus"+currentBus+"Status");
		// A locked slot goes into the purchase flow instead of being selected.
		if (busStatus == 1 || currentBus == 1) {
			PlayerPrefs.SetInt ("SelectedBus", currentBus);
			currentlevel = PlayerPrefs.GetInt ("CurrentLevel");
			// Invoke delays run in scaled time, which Start set to 1. The loading image stays up
			// until the scene changes after 2.5 seconds.
			Invoke("showad",0.5f);
				Invoke ("loadlevel", 2.5f);
			GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
		} else {
			BuyButtonClicked ();
		}
	}
	void loadlevel()
	{
        Application.LoadLevel("LevelSelection"); 
	}
	void showad()
	{
	}

	public void VideoButtonClicked()
	{
		// Update shows this button based on the default placement's readiness. This click checks
		// the "rewardedVideo" placement itself and does nothing if that placement is not ready.
		if (Advertisement.IsReady("rewardedVideo") ) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		// Only a finished video pays, adding 500 to the saved cash; skipped or failed views give
		// nothing.
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			int totalUserCash = PlayerPrefs.GetInt ("UserCash");
			totalUserCash = totalUserCash + 500;
			PlayerPrefs.SetInt ("UserCash", totalUserCash);
			cashText.text = totalUserCash + string.Empty;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
}
