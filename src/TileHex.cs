/*
 * Holds one cell's shape index and bomb state. SetHaveBomb hides the sprite, adds a Bomb prefab
 * showing a countdown and subscribes to the DecreaseBombCount notice that BoardHex posts after
 * each placement. Each notice lowers the count, warns at 3, and at zero sets the game state to
 * GameOver and starts the explosion animation. SetRemoved stops the countdown once the tile is
 * being cleared, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileHex : MonoBehaviour {
  public int shapeIndex;
  public bool isSelected;

  public bool isHaveBomb;
  public int bombCount;

  public bool isRemoved;
  private Text textBomb;
  private GameObject bombObject;

	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	}

  /// <summary>
  /// New bombs start at 9 with the sound and rotation effect.
  /// </summary>
  public void SetHaveBomb() {
    SetHaveBomb(9, true);
  }

  public void SetHaveBomb(int bombCountVal, bool effect) {
    // A zero count adds no bomb, so saved tiles without one stay plain.
    if (bombCountVal == 0) {
      return;
    }
    isHaveBomb = true;
    bombCount = bombCountVal;
    GetComponent<SpriteRenderer>().enabled = false;

    GameObject prefab = Resources.Load<GameObject>("Bomb");
    bombObject = Instantiate (prefab);
    bombObject.transform.parent = transform;
    bombObject.transform.localScale = Vector3.one;
    bombObject.transform.localPosition = new Vector3(0,0);
    textBomb = bombObject.GetComponent<Bomb>().textBombCount;
    textBomb.text = bombCount.ToString();

    if (effect) {
      AudioManager.PlaySound(AudioManager.Instance().bombOpen);
      iTween.RotateTo(bombObject, new Vector3(0, 0), 2);
    } else {
      bombObject.transform.Rotate(new Vector3(0,-90,0));
    }
    // Bombs restored at 3 or below show the warning at once, since the countdown shows it only on
    // reaching exactly 3.
    if (bombCount <= 3) {
      ShowWarning();
    }
    NotificationCenter.DefaultCenter.AddObserver (this, "DecreaseBombCount");
  }

  /// <summary>
  /// After this, DecreaseBombCount returns at once, so the destroyed text is never touched again.
  /// </summary>
  public void SetRemoved() {
    isRemoved = true;
    if (isHaveBomb && textBomb) {
      Destroy(textBomb);
      textBomb = null;
    }
  }

  public void DecreaseBombCount() {
    if (isRemoved) {
      return;
    }

    bombCount--;
    textBomb.text = bombCount.ToString();

    if (bombCount == 3) {
      ShowWarning();
    } else if (bombCount == 0) {
      GameControllerHex.gameState = GameController.GameState.GameOver;
      GameObject bombWarning = bombObject.transform.Find("BombWarning").gameObject;
      bombWarning.GetComponent<Animator>().SetBool("isExploded", true);
    }
  }

  private void ShowWarning() {
    textBomb.color = Color.red;
    GameObject bombWarning = bombObject.transform.Find("BombWarning").gameObject;
    bombWarning.SetActive(true);
  }

  void OnDestroy() {
    if (isHaveBomb) {
      // Skips unsubscribing when the notification center object no longer exists.
      if (NotificationCenter.DefaultCenter) {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "DecreaseBombCount");
      }
      if (textBomb) {
        Destroy(textBomb);
      }
    }
  }
}
