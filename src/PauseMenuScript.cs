using UnityEngine;

/// <summary>
/// Pause state read by GameplayScript.Update: the countdown stops while isGamePaused is set.
/// </summary>
public class PauseMenuScript : MonoBehaviour {

	public static bool isGamePaused;
}
