/*
 * When the player enters this trigger before the game has ended, it marks the game complete, stops
 * the vehicle camera and shows finish particles, then asks GameplayScript for the completion
 * screen two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public class FinalPositionScript : MonoBehaviour {

	public GameObject finishParticles;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player" && !GameplayScript.isGameComplete)
		{		
			GameplayScript.isGameComplete = true;
			GameObject.FindObjectOfType<VehicleCameraController>().enabled=false;
			finishParticles.SetActive (true);

			Invoke("CompCall",2f);
		
			
		}
	}

	void CompCall()
	{
		GameObject.FindObjectOfType<GameplayScript>().ShowGameComplete ();
	}
}
