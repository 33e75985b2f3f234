using UnityEngine;
using UnityEngine.Advertisements;
using EVP;

/// <summary>
/// Rewarded video of the fail dialog: a finished video puts the bus back at the last checkpoint
/// and sets the level going again. A skipped or failed video respawns nothing.
/// </summary>
public class RespawningCarScript : MonoBehaviour {

	public Camera failedCamera;
	public Camera mainCam;

	public void VideoButtonClicked()
	{
		if (Advertisement.IsReady("rewardedVideo") ) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		if (result == ShowResult.Finished) {
			FindObjectOfType<CheckPointScript> ().VideoClicked ();
			FindObjectOfType<VehicleCameraController> ().enabled = true;
			// Undoes the hammer hit's switch to the failed camera.
			failedCamera.enabled = false;
			mainCam.enabled = true;
			// Lets the countdown end the level again.
			GameplayScript.isGameComplete = false;
		}
	}
}
