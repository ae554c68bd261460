/*
 * Pause screen. Resume sets the current board's game state back to Playing, and Restart asks the
 * controller to restart. Each then hides the main panel.
 */
using UnityEngine;

public class CanvasPause : CanvasGame {

	public void ButtonResume() {
		if (GameData.getSharedGamedata ().isHex) {
			GameControllerHex.gameState = GameController.GameState.Playing;
		} else {
			GameController.gameState = GameController.GameState.Playing;
		}
		HidePanelMain ();
	}

	public void ButtonRestart() {
		GameObject.Find ("GameController").SendMessage ("RestartGame");
		HidePanelMain ();
	}
}
