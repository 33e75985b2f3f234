using UnityEngine;

/// <summary>
/// Holds the level's buses, one per bus-selection slot 1 to 5, and drives the one stored as
/// "SelectedBus" (slot 1 where none is stored).
/// </summary>
public class MyVehicleManager : MonoBehaviour {

	public GameObject[] Vehicles;
	public static GameObject SelectedVehicle;

	void Awake () {
		int selectedBus = PlayerPrefs.GetInt ("SelectedBus", 1);
		for (int i = 0; i < Vehicles.Length; i++) {
			Vehicles [i].SetActive (i == selectedBus - 1);
		}
		SelectedVehicle = Vehicles [selectedBus - 1];
	}
}
