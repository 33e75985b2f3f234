/*
 * Walks one player's route from bus selection through level selection into Level1 and on to the
 * next level, printing what each screen shows after every step. Cash, the bought bus, the chosen
 * level and the unlocked levels pass between scenes only through PlayerPrefs, so each step depends
 * on the ones before it in this order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// Plays one pass through the game as a player would: the engine stand-in loads each scene that
// Scenes builds and runs its frames, and each click calls the scripts' button handler.
Scenes.Use();
// Empties PlayerPrefs, so cash and unlocks start as the scripts give them to a new player.
Engine.Reset();
Engine.LoadScene("BusSelection");
Engine.Run(1);
var busSelection = UnityEngine.Object.FindObjectOfType<BusSelectionScriptNew>();
// Ads become ready only after the scene's first frame, so the next frame is the one in which the
// video button can appear.
Advertisement.Ready = true;
Engine.Frame();
Say("Bus selection: cash" + busSelection.cashText.text + ", video button shown " + busSelection.VideoButton.activeSelf);
busSelection.VideoButtonClicked();
Say("After the rewarded video: cash " + busSelection.cashText.text);
busSelection.RightButtonClicked();
Engine.Run(1);
Say("Slot 2: locked " + busSelection.Locked.activeSelf + ", price " + busSelection.BusPriceText.text + ", camera at " + busSelection.Cam.localPosition);
busSelection.SelectButtonClicked();
Say("Select on a locked slot: buy dialog open " + busSelection.BuyDialog.activeSelf);
busSelection.YesButtonClickedBuyDialog();
Say("Bought slot 2: cash " + busSelection.cashText.text);
busSelection.SelectButtonClicked();
// Three seconds covers the 2.5 s wait before LevelSelection loads, so the search below finds that
// scene's script.
Engine.Run(3);
Say("SelectedBus " + PlayerPrefs.GetInt("SelectedBus"));

var levelSelection = UnityEngine.Object.FindObjectOfType<LevelSelectionScript>();
Engine.Frame();
Say("Levels: " + string.Join(" ", levelSelection.locks.Select((l, i) => (i + 1) + (l.activeSelf ? " locked" : " open"))));
levelSelection.LevelButtonClicked(0);
Engine.Run(1);

// Found again after each load, because LoadScene replaces the object list and older references
// point into the previous scene.
var gameplay = UnityEngine.Object.FindObjectOfType<GameplayScript>();
Engine.Frame();
Say("Objective: " + GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text + ", driving " + MyVehicleManager.SelectedVehicle.name);
gameplay.PlayButtonClicked();
Engine.Run(5);
Say("Time left after 5 s: " + gameplay.TimeText.text);
Scenes.Enter("CheckPoint");
Say("Checkpoint stored at " + CheckPointScript.positionCheckPoint);
Scenes.Enter("Finish");
// Seven seconds lets the delayed reward, the totalLevels update and the complete dialog all
// happen, which the tests see at about 2.1 s and 6.1 s.
Engine.Run(7);
Say("Complete dialog open " + gameplay.GameCompleteDialog.activeSelf + ", reward " + gameplay.RewardText.text + ", cash " + PlayerPrefs.GetInt("UserCash") + ", levels unlocked " + PlayerPrefs.GetInt("totalLevels"));
gameplay.GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
Engine.Run(0.1f);
Say("Next: " + GameObject.Find("ObjectiveDialogue").transform.Find("LevelText").GetComponent<Text>().text);

static void Say(string line) => Console.WriteLine("> " + line);
