using UnityEngine;

public class BombWarning : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void didExploded() {
		if (GameData.getSharedGamedata().isHex) {
			GameControllerHex.sharedGameController.board.GetComponent<BoardHex>().Explode();
		} else {
			GameController.sharedGameController.board.GetComponent<Board>().Explode();
		}
	}
}
