/*
 * Holds one static flag, soomlaInit, shared across scenes and starting false.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameConstant : MonoBehaviour {

	public static bool soomlaInit = false;

}
