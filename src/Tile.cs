/*
 * Board cell that can carry a bomb. SetHaveBomb hides the tile sprite, spawns a bomb prefab scaled
 * to the tile that shows the countdown, and subscribes to the "DecreaseBombCount" notification.
 * Each notification lowers the count. At 3 the count turns red and the warning effect starts; at 0
 * the global state becomes GameOver and the explosion animation starts. Removed tiles ignore the
 * notification, and the subscription is dropped on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour {

	public Color color;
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



	public void SetHaveBomb() {
		// Default new bomb: count 9, with sound and a spin-in.
		SetHaveBomb (9, true);
	}

	public void SetHaveBomb(int bombCountVal, bool effect) {

		// A count of 0 leaves the tile as a plain tile.
		if (bombCountVal == 0) {
			return;
		}

		isHaveBomb = true;
		bombCount = bombCountVal;

		GetComponent<SpriteRenderer> ().enabled = false;

		// Bomb.1
		GameObject bombBoard = Resources.Load<GameObject>("Bomb 1");
		bombObject = GameObject.Instantiate(bombBoard);
		
		GameObject bomb = bombObject.transform.Find("Bomb").gameObject;
		// Scales the bomb to the tile height: a tile of 1.0 and a bomb of 2.0 give 0.5.
		float scaleFit = GetComponent<Renderer>().bounds.size.y / bomb.GetComponent<Renderer>().bounds.size.y;
		bombObject.transform.parent = this.transform;
		bombObject.transform.localScale = Vector3.one * scaleFit;
		bombObject.transform.localPosition = new Vector3(0, 0); 
		
		textBomb = bombObject.transform.FindChild ("Canvas").GetChild(0).GetComponent<Text>();
		textBomb.text = bombCount.ToString();

		if (effect) {
			AudioManager.PlaySound(AudioManager.Instance().bombOpen);
			// Rotate
			iTween.RotateTo(bombObject, new Vector3 (0, 0), 2f);
		} else {
			bombObject.transform.Rotate(new Vector3 (0, -90, 0));
		}

		// Bombs set up with 3 or less start straight in the warning look.
		if (bombCount <= 3) {
			textBomb.color = Color.red;
			
			// Play bomb visual effect
			GameObject bombEffect = bombObject.transform.Find ("BombWarning").gameObject;
			bombEffect.SetActive(true);
		}

		NotificationCenter.DefaultCenter.AddObserver (this, "DecreaseBombCount");
	}

	public void SetRemoved() {
		isRemoved = true;
	}

	public void DecreaseBombCount() {
		// Removed tiles stay subscribed but stop counting.
		if (isRemoved) {
			return;
		}

		bombCount --;
		textBomb.text = bombCount.ToString ();
		// The warning starts exactly when the count drops to 3; lower starting counts were handled
		// in SetHaveBomb.
		if (bombCount == 3) {
			textBomb.color = Color.red;


			// Play bomb visual effect
			GameObject bombEffect = bombObject.transform.Find("BombWarning").gameObject;
			bombEffect.SetActive(true);
		} else if (bombCount == 0) {

			// Game over
			GameController.gameState = GameController.GameState.GameOver;

			// Play bomb exploded animation
			GameObject bombEffect = bombObject.transform.Find ("BombWarning").gameObject;
			bombEffect.GetComponent<Animator> ().SetBool ("isExploded", true);
		}
	}

	void OnDestroy() {
		if (isHaveBomb && NotificationCenter.DefaultCenter) {
			NotificationCenter.DefaultCenter.RemoveObserver (this, "DecreaseBombCount");
		}
	}
}
