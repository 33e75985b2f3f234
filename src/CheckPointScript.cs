using UnityEngine;

public class CheckPointScript : MonoBehaviour {

	/// <summary>
	/// These are static, so the checkpoint entered most recently, from any instance, wins.
	/// GameplayScript.Start sets them to the bus's start point on each scene load.
	/// </summary>
	public static Vector3 positionCheckPoint;
	public static Quaternion rotationCheckPoint;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player") {
            positionCheckPoint = col.transform.position;
            rotationCheckPoint = col.transform.rotation;
		}
	}

	public void VideoClicked()
	{
		Time.timeScale = 1;
		MyVehicleManager.SelectedVehicle.transform.position = positionCheckPoint;
		MyVehicleManager.SelectedVehicle.transform.rotation = rotationCheckPoint;
	}
}
