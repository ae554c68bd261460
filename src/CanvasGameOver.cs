/*
 * Game-over screen. On start it saves the game and has the controller refresh its best-score text.
 * It then copies the score and best score from the hex or square controller, as the shared data
 * says, and shows the bomb line only when isBombExplode is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGameOver : CanvasGame {

	public bool isBombExplode;
	public Text textScore;
	public Text textBestScore;
	public GameObject textBombExploded;

	public override void Start () {
		base.Start ();
		SaveLoad.SaveGame ();

		// The controller shows the best score of its mode, which GameOver has just updated
		GameObject controller = GameObject.Find ("GameController");
		controller.SendMessage ("UpdateBestScoreText");
		if (GameData.getSharedGamedata ().isHex) {
			textScore.text = GameControllerHex.sharedGameController.pointsScored.ToString ();
			// SendMessage runs at once, so this copies the text already refreshed above.
			textBestScore.text = GameControllerHex.sharedGameController.textBestScore.text;
		} else {
			textScore.text = GameController.sharedGameController.pointsScored.ToString ();
			textBestScore.text = GameController.sharedGameController.textBestScore.text;
		}
		textBombExploded.SetActive (isBombExplode);
	}

	public void ButtonPlayAgain() {
		GameObject.Find ("GameController").SendMessage ("RestartGame");
		HidePanelMain ();
	}
}
