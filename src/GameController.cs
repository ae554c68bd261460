/*
 * Runs one round of the block-placement game. Start lays out the block list, board and hat for the
 * camera, then restores or starts progress for the current mode and board size. Update turns
 * single-finger touches into drags of Block objects. A released block either goes into the magic
 * hat, which spends a hat and swaps it for a small block, or goes to Board.SetSelectedBlock, whose
 * returned points feed the score and the hat awards. After each change, progress is saved to a
 * slot per mode and size, and Board.CheckGameOver supplies both the idle hint block and the
 * end-of-round test.
 */
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameController : MonoBehaviour 
{
	public enum GameMode {
		None,
		CanRotate,
		Classic,
		Bomb,
		Hard,
	}

	public enum GameState {
		Playing,
		Pause,
		GameOver,
	}

	/// <summary>
	/// Read by Start and by every progress, best-score and leaderboard lookup, so it selects which
	/// per-mode arrays are used.
	/// </summary>
	public static GameMode gameMode = GameMode.Classic;
	/// <summary>
	/// Fractions of the camera height reserved for the bottom strip, the block list and the menu
	/// panel. Start overwrites ratioAdmob for each mode.
	/// </summary>
	public static float ratioAdmob = 0.1f;
	public static float ratioBlockList = 0.2f;
	public static float ratioPanelMenu = 0.1f;

	private GameData gameData;

	/// <summary>
	/// Static so other scripts can change it; Tile sets it to GameOver when a bomb count reaches 0.
	/// Update ignores all input while it is Pause or GameOver.
	/// </summary>
	public static GameState gameState;

	private Bounds cameraBounds;
	private float admobHeight;

	public static GameController sharedGameController;
	
	public GameObject board;
	public GameObject blockList;
	public GameObject blockPrefab;
	public GameObject menuPanel;
	public GameObject magicHat;
	public GameObject hatBounds;
	public GameObject hatPosition;
	public GameObject magicWandParent;
	public GameObject particleMagicHatApply;
	public Button[] buttonRotates;
	public Button buttonMagicHat;

	public GameObject panelNumHatAdd;
	public Text textNumHatAdd;
	public Text textNumMagicHat;

	public Text textPointsAdd;
	public Text textPointsScored;
	public Text textBestScore;

	public Canvas mainCanvas;
	public Canvas bombCanvas;

	public GameObject canvasGameOver;

	public int pointsScored;
	private int lastPointsScored;
	private float pointsAnimDuration;

	/// <summary>
	/// Number of 1000-point thresholds already rewarded this round, so each threshold awards a hat
	/// once.
	/// </summary>
	private int currentNumHatAdded;
	/// <summary>
	/// Slot index into the per-mode progress, best-score and leaderboard arrays.
	/// </summary>
	private int bestScoreIndex;

	private GameObject gameObjectToDrag;
	private bool draggingMode;

	private Vector3 offset;
	private Vector3 v3Target;
	private Vector3 touchWorldPos;
	private Vector3 dragObjectOriginal;
	
	private Vector3 localScaleOriginal;
	private Vector3 localPosOriginal;

	private Vector3 dragToPoint;

	/// <summary>
	/// Vertical lift kept above the finger while dragging; it is recomputed on each touch begin.
	/// </summary>
	private Vector3 deltaVector = new Vector3 (0f, 1f, 0f);
	
	// Wait for hint
	private float hintTime;
	private GameObject blockHint;
	/// <summary>
	/// Scale the hint block had before its hint animation, passed back when the animation is
	/// stopped.
	/// </summary>
	private Vector3 blockHintScale = new Vector3 (0, 0, 0);
	private bool isShowHint;
	
	RaycastHit hit;

	void Start () {
		GlobalServices.googleAnalytics.LogScreen ("Game");

		// Maps board width to a zero-based slot: width 9 gives 0 and width 10 gives 1.
		bestScoreIndex = BestScoreIndex (Board.matrixWidth);
		if (gameMode == GameMode.CanRotate) {
			GameController.ratioAdmob = 0.15f;
		} else {
			GameController.ratioAdmob = 0.1f;
		}

		BlockRandomData.RandomShapeColors();
		gameData = GameData.getSharedGamedata ();
		gameState = GameState.Playing;
		
		// Set shared gameController
		GameController.sharedGameController = this;

		// Both labels read gameData and bestScoreIndex, so they must run after those are set.
		UpdateBestScoreText ();
		UpdateNumMagicHatText ();

		// Layout

		cameraBounds = Utilities.OrthographicBounds();
		float cameraHeight = cameraBounds.size.y;
		float cameraBoundsHalfH = cameraHeight / 2.0f;

		//Resize Admob
		admobHeight = cameraBounds.size.y * ratioAdmob;

		// Resize blocklist
		float blockListHeight = cameraHeight * ratioBlockList;
		blockList.GetComponent<BlockList>().blockListHeight = blockListHeight;
		Vector3 posBlockList = blockList.transform.position;
		// Layout stacks upward from -cameraBoundsHalfH: bottom strip, block list, board. Example
		// in Classic with camera height 10: strip 1 and list 2 put the list centre at 1 + 1 - 5 =
		// -3.
		posBlockList.y = admobHeight + blockListHeight / 2f - cameraBoundsHalfH;
		blockList.transform.position = posBlockList;

		// Resize menu panel
		float menuPanelHeight = cameraHeight * ratioPanelMenu;

		// Move magic hat to panel menu
		Vector3 posMagicHat = buttonMagicHat.transform.position;
		// The button position is treated as a screen point, raised 10 pixels and flattened to z 0,
		// so the world-space hat sits over the button.
		posMagicHat.y += 10;
		Vector3 hatPosInWorld = Camera.main.ScreenToWorldPoint (posMagicHat);
		hatPosInWorld.z = 0;
		magicHat.transform.position = hatPosInWorld;

		// Resize board
		float boardHeight = cameraHeight * 0.95f - admobHeight - blockListHeight - menuPanelHeight;

		Board b = board.GetComponent<Board> ();
		b.gameMode = GameController.gameMode;

		// Initiate game
		GameProgress1010 gp = GetGameProgress ();
		// A null slot means no saved round. Otherwise the board matrix, bomb counter, block list
		// and score are all restored.
		if (gp != null) {
			// Init board with savedBlockId
			b.InitBoard (boardHeight, gp.matrix);

			// Init blocklist with savedBlockId
			b.bombGenerateCount = gp.bombGenerateCount;
			blockList.GetComponent<BlockList> ().RandomBlocks (gp.blockList);
			pointsScored = gp.pointsScored;
			// Marks thresholds already passed, so a resumed round does not award them again; 2350
			// points gives 2.
			currentNumHatAdded = pointsScored / 1000;
			UpdatePointsScoredText ();
		} 
		else {
			// Init board with empty
			b.InitBoard (boardHeight, null);

			// Init blocklist with empty
			blockList.GetComponent<BlockList> ().RandomBlocks (null);
		}
		
		// Move board
		Vector3 boardPos = board.transform.position;
		// The board is centred above the strip and the list. With the numbers above and a menu
		// height of 1, boardHeight is 9.5 - 1 - 2 - 1 = 5.5, so the centre is 1 + 2 + 2.75 - 5 =
		// 0.75.
		boardPos.y = admobHeight + blockListHeight + boardHeight / 2 - cameraBoundsHalfH;
		board.transform.position = boardPos;
	}

	void Layout ()
	{
	}
	
	/// <summary>
	/// Returns the saved round for the current mode and size slot, or null if none is stored. None
	/// and Classic both read the classic array.
	/// </summary>
	public GameProgress1010 GetGameProgress() {
		ProgressData progress = ProgressData.getSharedProgressData ();
		if (gameMode == GameMode.Bomb) {
			return progress.progressBomb [bestScoreIndex];
		}
		if (gameMode == GameMode.Hard) {
			return progress.progressHard [bestScoreIndex];
		}
		if (gameMode == GameMode.CanRotate) {
			return progress.progressRotate [bestScoreIndex];
		}
		return progress.progressClassic [bestScoreIndex];
	}

	/// <summary>
	/// Writes the same slot that GetGameProgress reads; passing null clears it. Every call persists
	/// through SaveLoadProgress.SaveGame.
	/// </summary>
	private void SaveGameProgress(GameProgress1010 savedProgress) {
		ProgressData progress = ProgressData.getSharedProgressData ();
		if (gameMode == GameMode.Bomb) {
			progress.progressBomb [bestScoreIndex] = savedProgress;
		} else if (gameMode == GameMode.Hard) {
			progress.progressHard [bestScoreIndex] = savedProgress;
		} else if (gameMode == GameMode.CanRotate) {
			progress.progressRotate [bestScoreIndex] = savedProgress;
		} else {
			progress.progressClassic [bestScoreIndex] = savedProgress;
		}
		SaveLoadProgress.SaveGame ();
	}

	private int BestScoreIndex(int size) {
		return size - 9;
	}
	
	/// <summary>
	/// Replaces the slot with a record built by GetGameProgressBlockListOnly.
	/// </summary>
	public void SaveBlockList() {
		GameProgress1010 gp = GameProgress1010.GetGameProgressBlockListOnly (this);
		SaveGameProgress(gp);
	}

	public void ShowCanvasBuyMagicHat() {
		GlobalServices.googleAnalytics.LogEvent ("Game", "Click", "Magic Hat Menu", 0);
		GameObject canvasBuyMagicHat = Resources.Load ("Prefab/CanvasBuyMagicHat") as GameObject;
		GameObject.Instantiate (canvasBuyMagicHat);
	}
	
	/// <summary>
	/// Adds three hats to the shared GameData count and refreshes the label.
	/// </summary>
	public void BuyMagicHat() {
		gameData.numMagicHat += 3;
		UpdateNumMagicHatText ();
	}

	/// <summary>
	/// Clears the saved slot first, then zeroes the score and the rewarded thresholds. The hat
	/// count in GameData is kept.
	/// </summary>
	public void RestartGame() {
		// Remove saved game progress
		SaveGameProgress (null);

		currentNumHatAdded = 0;
		pointsScored = 0;
		UpdateNumMagicHatText ();
		UpdatePointsScoredText ();
		UpdateBestScoreText ();

		bombCanvas.gameObject.SetActive (true);

		board.GetComponent<Board> ().Reset ();
		blockList.GetComponent<BlockList> ().Reset ();

		gameState = GameState.Playing;
	}

	/// <summary>
	/// Only sets Pause, which makes Update skip input; nothing in this class sets Playing again
	/// except RestartGame.
	/// </summary>
	public void PauseGame() {
		GlobalServices.googleAnalytics.LogEvent ("Game", "Click", "Pause", 0);

		// Prepare to pause game
		GameController.gameState = GameState.Pause;

		// Show menu panel
		GameObject canvasPrefab = Resources.Load ("Prefab/CanvasPause") as GameObject;
		GameObject.Instantiate (canvasPrefab);
	}

	private void UpdateNumMagicHatText() {
		textNumMagicHat.text = gameData.numMagicHat.ToString();
	}
	
	private void UpdatePointsScoredText() {
		textPointsScored.text = pointsScored.ToString ();
	}

	private void UpdateBestScoreText() {
		if (gameMode == GameMode.Hard) {
			textBestScore.text = gameData.bestScoredHard [bestScoreIndex].ToString ();
		} else if (gameMode == GameMode.CanRotate) {
			textBestScore.text = gameData.bestScoredRotate [bestScoreIndex].ToString ();
		} else if (gameMode == GameMode.Bomb) {
			textBestScore.text = gameData.bestScoredBomb [bestScoreIndex].ToString ();
		} else {
			textBestScore.text = gameData.bestScoredClassic[bestScoreIndex].ToString ();
		} 
	}

	/// <summary>
	/// Clears the slot so the ended round is never resumed, stores a new best for this mode and
	/// size, reports the score, then spawns the game-over canvas.
	/// </summary>
	public void GameOver(bool bombExploded) {
		// Remove saved game progress
		SaveGameProgress (null);

		// Save high score
		string leaderboardId = string.Empty;
		if (gameMode == GameMode.CanRotate) {
			if (pointsScored > gameData.bestScoredRotate [bestScoreIndex]) {
				gameData.bestScoredRotate [bestScoreIndex] = pointsScored;
			}
			leaderboardId = GlobalServices.leaderboards_rotate_mode [bestScoreIndex];
		} else if (gameMode == GameMode.Hard) {
			if (pointsScored > gameData.bestScoredHard [bestScoreIndex]) {
				gameData.bestScoredHard [bestScoreIndex] = pointsScored;
			}
			leaderboardId = GlobalServices.leaderboards_hard_mode [bestScoreIndex];
		} else if (gameMode == GameMode.Bomb) {
			if (pointsScored > gameData.bestScoredBomb [bestScoreIndex]) {
				gameData.bestScoredBomb [bestScoreIndex] = pointsScored;
			}
			leaderboardId = GlobalServices.leaderboards_bomb_mode [bestScoreIndex];
		} else {
			if (pointsScored > gameData.bestScoredClassic [bestScoreIndex]) {
				gameData.bestScoredClassic [bestScoreIndex] = pointsScored;
			}
			leaderboardId = GlobalServices.leaderboards_classic_mode [bestScoreIndex];
		}

		// Reporting is skipped when the player is not signed in, and the callback only logs a
		// success.
		if (Social.localUser.authenticated) {
			Social.ReportScore(pointsScored, leaderboardId, (bool success) => {
				if (success) Debug.Log ("Success");
			} );
		}

		gameState = GameState.GameOver;
		
		// Show canvas final score
		GameObject canvasGameOver = Resources.Load ("Prefab/CanvasGameOver") as GameObject;
		this.canvasGameOver = GameObject.Instantiate (canvasGameOver);
		
		// bombExploded reaches the canvas only in Bomb mode.
		if (gameMode == GameMode.Bomb && bombExploded) {
			this.canvasGameOver.GetComponent<CanvasGameOver>().isBombExplode = true;
		}
	}

	public void ChangeToNextSkin() {
		ThemeModeController.ToNextSkin ();
		UpdateSkin ();
	}

	public void UpdateSkin() {
		board.GetComponent<Board> ().UpdateSkin ();
		blockList.GetComponent<BlockList>().UpdateSkin();
	}

	void Update () {
		if (gameState == GameState.GameOver || gameState == GameState.Pause) {
			return;
		}

		// Check should show hint
		if (!draggingMode && !isShowHint) {
			hintTime += Time.deltaTime;
			// Needs 10 idle seconds. After that, isShowHint stops the counting until
			// DisableBlockHint resets both.
			if (hintTime >= 10) {

				if (!blockHint) {
					// CheckGameOver returns a block that still fits, or null. A block found by an
					// earlier check is reused.
					blockHint = board.GetComponent<Board>().CheckGameOver();
				}
				
				// Show hint
				if (blockHint) {
					blockHintScale = blockHint.transform.localScale;
					blockHint.GetComponent<Block>().RunHintAnimation(blockHintScale);
				}

				// Set even when no block was found, so the hint is tried once per idle period.
				isShowHint = true;
			}
		}

		// Frames with several fingers are ignored entirely, including any releases in them.
		if (Input.touches.Length > 1) {
			return;
		}

		foreach(Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				// The ray needs a 3D collider. Any hit object is stored, but only a Block starts a
				// drag.
				if (Physics.Raycast(ray, out hit)) {
					gameObjectToDrag = hit.collider.gameObject;
					if (gameObjectToDrag.GetComponent<Block>()) {
						DisableBlockHint();

						// Play sound
						AudioManager.PlaySound(AudioManager.Instance().fingerMove);
						
						// Store original size
						localScaleOriginal = gameObjectToDrag.transform.localScale;
						localPosOriginal = gameObjectToDrag.GetComponent<Block>().posInBlockList;

						// Store original pos
						dragObjectOriginal = gameObjectToDrag.transform.position;

						// Calculate delta vector from block height
						deltaVector = new Vector3(0, Mathf.Max( (gameObjectToDrag.GetComponent<Block>().blockHeight * 0.5f) , Board.tileHeight * 1.5f) + Board.tileHeight);

						// Calculate locationToDrag
						dragToPoint = gameObjectToDrag.transform.position + deltaVector;
						// The lift is max(half the block height, 1.5 tiles) plus one tile.
						// Example: tile 1 and block height 2 give max(1, 1.5) + 1 = 2.5. The block
						// grows to full scale and rises over 0.5 s.
						iTween.ScaleTo (gameObjectToDrag, Vector3.one, 0.5f);
						iTween.MoveTo(gameObjectToDrag, dragToPoint, 0.5f);

						// Calculate offset
						touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
						// offset keeps the grab point, so the block follows the finger without its
						// origin jumping to the touch.
						offset = touchWorldPos - dragObjectOriginal;

						// Enable draggingMode
						draggingMode = true;
					}
				}
			} 
			else if (touch.phase == TouchPhase.Moved) {
				if (gameObjectToDrag && gameObjectToDrag.GetComponent<Block>() != null && draggingMode) {
					// Continue to scale
					iTween.Stop(gameObjectToDrag);
					gameObjectToDrag.transform.localScale = Vector3.one;

					// Update offset
					touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
					v3Target = touchWorldPos - offset;

					// Building the vector from x and y alone sets z to 0.
					gameObjectToDrag.transform.position = new Vector3(v3Target.x, v3Target.y) + deltaVector;

					board.GetComponent<Board>().CheckBlockIsValid(gameObjectToDrag, true);

					Bounds boundsTarget = hatBounds.GetComponent<BoxCollider2D>().bounds;
					// Over the hat, a block too big for it is shrunk so its larger side is 80% of
					// the hat width. Example: a 3 by 2 block against width 2 gets scale 2 * 0.8 /
					// 3 ≈ 0.53. The wand tilts to 25 degrees while the block is over the hat.
					if (boundsTarget.Contains(gameObjectToDrag.transform.position)) {
						Debug.Log ("CONTAIN");
						Block currentBlock = gameObjectToDrag.GetComponent<Block>();
						float calWidth = currentBlock.blockWidth * gameObjectToDrag.transform.localScale.x;
						float calHeight = currentBlock.blockHeight * gameObjectToDrag.transform.localScale.y;
						float calAcceptTop = Mathf.Max(calWidth, calHeight);
						if (calAcceptTop > boundsTarget.size.x) {
							gameObjectToDrag.transform.localScale = boundsTarget.size.x * 0.8f / calAcceptTop * Vector3.one;
						}
						iTween.RotateTo(magicWandParent, new Vector3(0, 0, 25), 0.5f);
					} 
					else {
						gameObjectToDrag.transform.localScale = Vector3.one;
						iTween.RotateTo(magicWandParent, new Vector3(0, 0, 0), 0.5f);
					}

				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				// Runs for any object hit at touch begin. The game-over check below therefore also
				// runs after a non-Block touch.
				if (gameObjectToDrag) {
					if (gameObjectToDrag.GetComponent<Block>() != null) {
						// Check dragged into magic hat
						Bounds boundsTarget = hatBounds.GetComponent<BoxCollider2D>().bounds;
						if (boundsTarget.Contains(gameObjectToDrag.transform.position)) {
							// With no hats left, the block returns to its slot and the buy canvas
							// opens.
							if (gameData.numMagicHat > 0) {
								// Play sound
								AudioManager.PlaySound(AudioManager.Instance().newMagicHat);

								// Decrease num of magic hat
								gameData.numMagicHat -- ;
								if (gameData.numMagicHat < 0) {
									gameData.numMagicHat = 0;
								}
								UpdateNumMagicHatText();

								// Active apllied particle
								particleMagicHatApply.GetComponent<ParticleSystem>().Play();

								// Replace with small block
								blockList.GetComponent<BlockList>().ReplaceBlockWithSmallBlock(gameObjectToDrag);
								// Saved after the swap so the new small block is kept across
								// restarts.
								GameProgress1010 gp = GameProgress1010.GetGameProgress(this);
								SaveGameProgress(gp);

							} else { 
								// Move block to original
								gameObjectToDrag.transform.localScale = localScaleOriginal;
								iTween.MoveTo(gameObjectToDrag, localPosOriginal, 0.2f);

								// Show canvas buy magic hat
								ShowCanvasBuyMagicHat();
							}
						} else {

							// Returns the points earned for the drop; 0 means the block was not
							// placed.
							int addPoint = board.GetComponent<Board>().SetSelectedBlock(gameObjectToDrag);

							if (addPoint == 0) {
								// Play sound
								AudioManager.PlaySound(AudioManager.Instance().returned);
								
								// Stops the drag tweens before the block tweens back to its
								// block-list slot.
								iTween.Stop (gameObjectToDrag);
								
								// Move block to original
								gameObjectToDrag.transform.localScale = localScaleOriginal;
								iTween.MoveTo(gameObjectToDrag, localPosOriginal, 0.5f);
							} else {
								// Play sound
								AudioManager.PlaySound(AudioManager.Instance().drop);
								
								// Increase point
								lastPointsScored = pointsScored;
								pointsScored += addPoint;

								// Example: going from 950 to 1070 points gives hatCount 1 against
								// 0 rewarded, so one award animation runs. currentNumHatAdded
								// jumps straight to hatCount, and each animation adds a single
								// hat.
								int hatCount = pointsScored / 1000;
								if (hatCount > 0) {
									if (hatCount > currentNumHatAdded) {
										// Update numMagicHat when hats >= 1
										currentNumHatAdded = hatCount;
										RunAnimationAddMagicHat();
									}
								}

								// Update text
								pointsAnimDuration = 0.5f;
								// The label counts up from the previous total over 0.5 s.
								StartCoroutine(Utilities.CoroutineIncreasePoint(textPointsScored, pointsAnimDuration, lastPointsScored, pointsScored));

								// Show + points what receive
								textPointsAdd.text = "+" + addPoint;
								textPointsAdd.gameObject.SetActive(true);
								// Places the +N text at the drop spot, converted to screen space.
								textPointsAdd.transform.position = Camera.main.WorldToScreenPoint(gameObjectToDrag.transform.position);
								iTween.MoveBy(textPointsAdd.gameObject, iTween.Hash("amount", new Vector3(0, 100, 0), "time", 1f, "easeType", iTween.EaseType.easeOutExpo));
								// The two tweens overlap: a 100-pixel rise, then after 0.3 s a
								// 100-pixel fall back to the start. HideTextPoint hides the text
								// on completion.
								iTween.MoveBy(textPointsAdd.gameObject, iTween.Hash("amount", new Vector3(0, -100, 0), "delay", 0.3f,"time", 0.4f, "easeType", iTween.EaseType.easeOutBack, "onComplete", "HideTextPoint", "onCompleteTarget", gameObject));
								
								// Remove block if add point successful
								blockList.GetComponent<BlockList>().RemoveBlock(gameObjectToDrag);	
								// Built after RemoveBlock so the saved list matches the screen.
								GameProgress1010 gp = GameProgress1010.GetGameProgress(this);
								SaveGameProgress(gp);
							}
						}
						gameObjectToDrag = null;

						// Return magic wand
						iTween.RotateTo(magicWandParent, new Vector3(0, 0, 0), 0.5f);

						draggingMode = false;
					}

					// Skipped once GameOver is set, for example by a bomb. Otherwise one board
					// query both refreshes the hint block and ends the round when nothing fits.
					if (gameState == GameState.Playing) {
						// Show hint if no move
						blockHint = board.GetComponent<Board>().CheckGameOver();
						if (!blockHint) {
							GameOver(false);
						}
					}
				}
			}
		}
	}

	private void HideTextPoint() {
		textPointsAdd.gameObject.SetActive (false);
	}

	/// <summary>
	/// Restarts the idle timer on every call, and stops the animation only when one is running.
	/// </summary>
	public void DisableBlockHint() {
		hintTime = 0.0f;
		if (blockHint && isShowHint) {
			blockHint.GetComponent<Block>().StopRunHintAnimation(blockHintScale);
			isShowHint = false;
		}
	}

	/// <summary>
	/// Shows the +hat badge 60% of the score label's height above it, pops it from half to full
	/// size and fades its text over 1 s. After 0.9 s it flies to the hat's screen position while
	/// shrinking to zero over 0.7 s.
	/// </summary>
	private void RunAnimationAddMagicHat() {
		panelNumHatAdd.gameObject.SetActive (true);
		Color colAlpha = textNumHatAdd.color;
		colAlpha.a = 1.0f;
		textNumHatAdd.color = colAlpha;

		panelNumHatAdd.transform.localScale = new Vector3 (1, 1, 1);

		Rect recScore = textPointsScored.GetComponent<RectTransform> ().rect;
		Vector3 pointPanelHatAdd = textPointsScored.transform.position;
		pointPanelHatAdd.y += recScore.height * 0.6f;
		panelNumHatAdd.transform.position = pointPanelHatAdd;
		
		panelNumHatAdd.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		iTween.ScaleTo (panelNumHatAdd.gameObject, iTween.Hash ("scale", new Vector3(1, 1, 1), "time", 1f, "easeType", iTween.EaseType.easeOutElastic));

		StartCoroutine (Utilities.CoroutineFadeOutText (textNumHatAdd, 1.0f));
		
		// The hat is credited only when this tween completes, about 1.6 s after the award.
		iTween.MoveTo (panelNumHatAdd.gameObject, iTween.Hash("position", Camera.main.WorldToScreenPoint (magicHat.transform.position), "delay", 0.9f, "time", 0.7f, "onComplete", "DidRunAnimationAddMagicHat", "onCompleteTarget", gameObject));
		iTween.ScaleTo(panelNumHatAdd.gameObject, iTween.Hash("scale", new Vector3(0,0,0), "delay", 0.9f, "time", 0.7f));
	}

	private void DidRunAnimationAddMagicHat() {
		// Play sound
		AudioManager.PlaySound(AudioManager.Instance().newMagicHat);

		iTween.ScaleFrom (textNumMagicHat.gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "delay", 0f, "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic));
		panelNumHatAdd.gameObject.SetActive (false);
		// Each completed award animation credits one hat here.
		gameData.numMagicHat += 1;
		UpdateNumMagicHatText ();
		particleMagicHatApply.GetComponent<ParticleSystem> ().Play ();
	}

	/// <summary>
	/// Only refreshes blockHint; unlike the release path, it never calls GameOver.
	/// </summary>
	public void CheckGameOver() {
	
		blockHint = board.GetComponent<Board>().CheckGameOver();

	}
	
	void OnApplicationQuit() {
		// SaveLoad is a different class from SaveLoadProgress, which saves the round slots.
		SaveLoad.SaveGame();
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			// Save game progress
			SaveLoad.SaveGame ();
		} else if (draggingMode) {
			// On resume during a drag, the block snaps back to its slot at its original scale, so
			// no drag carries over the pause.
			iTween.Stop (gameObjectToDrag);
			gameObjectToDrag.transform.localScale = localScaleOriginal;
			gameObjectToDrag.transform.position = localPosOriginal;
			draggingMode = false;
		}
	}
	
	/// <summary>
	/// Clears the static reference so other scripts do not reach a destroyed controller.
	/// </summary>
	void OnDestroy() {
		// Remove sharedGameController
		GameController.sharedGameController = null;
	}
}
