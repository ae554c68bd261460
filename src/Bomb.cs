/*
 * Holds the UI text that TileHex uses to show a bomb's countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bomb : MonoBehaviour {
  public Text textBombCount;

	void Start () {
	  
	}
	
	void Update () {
	
	}
}
