/*
 * When a "hittt"-tagged object strikes this object before the game has ended, the game ends as a
 * loss: sounds and cameras swap, the hitter's animation freezes and an explosion shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EVP;

public class HammerHitScript : MonoBehaviour {

	public Camera failedCamera;
	public Camera mainCam;
	public GameObject explosion;

	void OnCollisionEnter(Collision   col)
	{
		if(col.gameObject.CompareTag("hittt") && !GameplayScript.isGameComplete)
		{
			// Setting the shared flag here also keeps the finish trigger from firing afterwards.
			GameplayScript.isGameComplete = true;
			GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
			GameObject.Find("HitSound").GetComponent<AudioSource>().Play();
			failedCamera.enabled=true;
			mainCam.enabled=false;
			GameObject.FindObjectOfType<VehicleCameraController>().enabled=false;
				col.gameObject.GetComponentInParent<Animator>().enabled=false;
				explosion.SetActive(true);

			// Delays the game-over screen for two seconds so the explosion can be seen.
			Invoke("failcall",2f);
		}
	}

	public void failcall()
	{
		GameObject.FindObjectOfType<GameplayScript>().ShowGameOver();
	}
}
