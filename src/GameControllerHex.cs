/*
 * Runs one hex-board game session in Unity. Start sizes the block list, menu panel and board from
 * the orthographic camera height, restores any saved progress for the current mode, and publishes
 * the instance through the static sharedGameController. Update runs an idle hint timer and a
 * single-touch drag sequence: a touch on a block lifts it, moves it with the finger while the
 * board previews placement, and on release either spends a magic hat on it, places it for points,
 * or sends it back. After a placement or a hat use, progress is snapshotted and saved in the slot
 * chosen by the static gameMode. After a release, the board is asked whether any block still fits.
 * gameState gates input, since Pause and GameOver make Update return early.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameControllerHex : MonoBehaviour {
	private GameData gameData;
	/// <summary>
	/// Shared through a static field; Update does nothing while it is Pause or GameOver, and Start
	/// and RestartGame set it back to Playing.
	/// </summary>
	public static GameController.GameState gameState = GameController.GameState.Playing;
	Bounds cameraBounds;
	
	float admobHeight;

	/// <summary>
	/// Fractions of the camera height reserved for the bottom banner strip, the block list and the
	/// menu panel. Start turns them into world heights and first overwrites ratioAdmob by mode:
	/// 0.15 for CanRotate, otherwise 0.1.
	/// </summary>
	public static float ratioAdmob = 0.1f;
	public static float ratioBlockList = 0.2f;
	public static float ratioPanelMenu = 0.1f;
	/// <summary>
	/// Selects the progress slot and best-score field; Start reads it for layout and loading, so it
	/// has to be set before Start runs.
	/// </summary>
	public static GameController.GameMode gameMode = GameController.GameMode.Bomb;

	/// <summary>
	/// Refers to the live instance from Start until OnDestroy clears it.
	/// </summary>
	public static GameControllerHex sharedGameController;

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
	public GameObject canvasGameOver;

	/// <summary>
	/// Vertical lift added above the finger while dragging; each pickup recomputes it as half the
	/// block's real height plus one board tile height.
	/// </summary>
	private Vector3 deltaVector = new Vector3 (0, 1, 0);
	private Vector3 blockHintScale = new Vector3(0,0,0);
	public int pointsScored = 0;
	private int lastPointsScored = 0;
	private float pointsAnimDuration = 0;
	/// <summary>
	/// Count of 1000-point milestones already rewarded, so each milestone grants one hat; Start
	/// derives it from the restored score.
	/// </summary>
	private int currentNumHatAdded = 0;


	private GameObject gameObjectToDrag;
	private bool draggingMode;

	/// <summary>
	/// Distance from the block's position to the touch point at pickup, subtracted on every move so
	/// the block keeps its grip point instead of jumping to the finger.
	/// </summary>
	private Vector3 offset;
	private Vector3 v3Target;
	private Vector3 touchWorldPos;

	/// <summary>
	/// Pickup snapshot used to return a rejected block: world position, original scale and its slot
	/// in the block list; dragToPoint is the lifted target.
	/// </summary>
	private Vector3 dragObjectOriginal;
	private Vector3 localScaleOriginal;
	private Vector3 localPosOriginal;
	private Vector3 dragToPoint;
	/// <summary>
	/// Seconds accumulated while neither a drag nor a hint is active; DisableBlockHint resets it.
	/// </summary>
	private float hintTime = 0;
	/// <summary>
	/// Block the board reports as still placeable; after a release, null means no legal move and
	/// ends the game.
	/// </summary>
	private GameObject blockHint = null;
	private bool isShowHint = false;


	//Use this for initialization
	void Start () {

		GlobalServices.googleAnalytics.LogScreen ("Game");
		// The rotate mode reserves a taller bottom strip, which leaves less height for the board.
		if (gameMode == GameController.GameMode.CanRotate) {
			ratioAdmob = 0.15f;
		} else {
			ratioAdmob = 0.1f;
		}
		HexBlockRandomData.RandomShapeColors();

		gameData = GameData.getSharedGamedata();
		gameState = GameController.GameState.Playing;

		sharedGameController = this;
		
		UpdateBestScoreText();
		UpdateNumMagicHatText();


		//Define sizes
		cameraBounds = Utilities.OrthographicBounds();
		float cameraWidth = cameraBounds.size.x;
		float cameraHeight = cameraBounds.size.y;
		float cameraHalfHeight = cameraHeight / 2;
		
		// Heights stack upward from the bottom edge of the view at -cameraHalfHeight. For example,
		// with camera height 10 outside rotate mode, the banner is 1 and the list is 2, so the
		// list centre sits at 1 + 1 - 5 = -3.
		admobHeight = cameraBounds.size.y * ratioAdmob;
		float blockListHeight = cameraHeight * ratioBlockList;
		blockList.GetComponent<BlockListHex>().blockListHeight = blockListHeight;
		Vector3 blockListPosition = blockList.transform.position;
		blockListPosition.y = admobHeight + blockListHeight/2 - cameraHalfHeight;
		blockList.transform.position = blockListPosition;

		AspectRatioFitter aspectFitter = menuPanel.GetComponent<AspectRatioFitter>();
		float panelMenuHeight = cameraHeight * ratioPanelMenu;
		// The fitter keeps the panel's width-to-height ratio equal to the camera width over 10% of
		// the camera height, so the panel's height follows the screen.
		aspectFitter.aspectRatio = cameraWidth/panelMenuHeight;
		//Update position of magicHat
		Vector3 pos = buttonMagicHat.transform.position;
		// The button position is in screen pixels. It is nudged 10 pixels up, converted to world
		// space, and z is zeroed so the hat sits on the 2D plane.
		pos.y += 10;
		Vector3 hatPosInWorld = Camera.main.ScreenToWorldPoint(pos);
		hatPosInWorld.z = 0;
		magicHat.transform.position = hatPosInWorld;

		// Board height is what remains of 95% of the view after the banner, list and menu, scaled
		// by 0.85. With height 10: (9.5 - 1 - 2 - 1) * 0.85 = 4.675.
		float heightForDisplayBoard = (cameraHeight*0.95f - admobHeight - blockListHeight - panelMenuHeight)*0.85f;
		BoardHex boardScript = board.GetComponent<BoardHex>();
		boardScript.gameMode = gameMode;
		// A saved game restores the board cells, bomb counter, pending blocks and score. The
		// milestone count comes from the score, so earlier milestones are not rewarded again.
		// Without a save, the board and list start fresh.
		GameProgressHex savedProgress = GetGameProgress();
		if (savedProgress != null) {
			boardScript.InitBoard (heightForDisplayBoard, savedProgress.matrix);
			boardScript.bombGenerateCount = savedProgress.bombGenerateCount;
			blockList.GetComponent<BlockListHex>().RandomBlocks(savedProgress.blockList);
			pointsScored = savedProgress.pointsScored;
			currentNumHatAdded = pointsScored / 1000;
			UpdatePointsScoredText();
		} else {
			boardScript.InitBoard (heightForDisplayBoard, null);
			blockList.GetComponent<BlockListHex>().RandomBlocks(null);
		}

		Vector3 boardPosition = board.transform.position;
		// Places the board centre in the band above the block list; dividing by 1.7 rather than 2
		// lifts it past the band's midpoint. With the numbers above: 1 + 2 + 2.75 - 5 = 0.75.
		boardPosition.y = admobHeight + blockListHeight + heightForDisplayBoard/1.7f - cameraHalfHeight;
		board.transform.position = boardPosition;
	}

	/// <summary>
	/// Maps the current mode to its progress slot, and any mode other than Bomb, Hard or CanRotate
	/// falls to the classic slot. Start treats a null result as no saved game.
	/// </summary>
	public GameProgressHex GetGameProgress() {
		ProgressData progressData = ProgressData.getSharedProgressData ();
		if(gameMode == GameController.GameMode.Bomb) {
			return progressData.progressBombHex;
		}else if(gameMode == GameController.GameMode.Hard) {
			return progressData.progressHardHex;
		} else if(gameMode == GameController.GameMode.CanRotate) {
			return progressData.progressRotateHex;
		} else {
			return progressData.progressClassicHex;
		}
	}

	/// <summary>
	/// Writes to the same slot that GetGameProgress reads, then persists all progress. Passing null
	/// clears this mode's saved game, which RestartGame and GameOver both do.
	/// </summary>
	void SaveGameProgress(GameProgressHex savedProgress) {
		ProgressData progressData = ProgressData.getSharedProgressData ();
		if(gameMode == GameController.GameMode.Bomb) {
			progressData.progressBombHex = savedProgress;
		}else if(gameMode == GameController.GameMode.Hard) {
			progressData.progressHardHex = savedProgress;
		} else if(gameMode == GameController.GameMode.CanRotate) {
			progressData.progressRotateHex = savedProgress;
		} else {
			progressData.progressClassicHex = savedProgress;
		}
		SaveLoadProgress.SaveGame();
	}

	public void ShowCanvasBuyMagicHat () {
		GlobalServices.googleAnalytics.LogEvent ("Game", "Click", "Magic Hat Menu", 0);
		var canvasBuyMagicHat = Resources.Load ("Prefab/CanvasBuyMagicHat") as GameObject;
		Instantiate(canvasBuyMagicHat);
	}

	/// <summary>
	/// Each call grants three hats in the shared game data and refreshes the counter.
	/// </summary>
	public void BuyMagicHat() {
		gameData.numMagicHat += 3;
		UpdateNumMagicHatText();
	}

	/// <summary>
	/// Clears this mode's save first, then resets the score, milestone count, board and block list,
	/// and returns to Playing.
	/// </summary>
	public void RestartGame() {
		SaveGameProgress (null);
		currentNumHatAdded = 0;
		pointsScored = 0;
		UpdateNumMagicHatText();
		UpdatePointsScoredText();
		UpdateBestScoreText();
		board.GetComponent<BoardHex> ().Reset();
		blockList.GetComponent<BlockListHex> ().Reset();
		gameState = GameController.GameState.Playing;
	}

	//Handle pause
	public void PauseGame() {
		GlobalServices.googleAnalytics.LogEvent ("Game", "Click", "Pause", 0);
		gameState = GameController.GameState.Pause;
		var canvasPause = Resources.Load ("Prefab/CanvasPause") as GameObject;
		Instantiate(canvasPause);
	}

	//Handle point
	void UpdateNumMagicHatText() {
		textNumMagicHat.text = gameData.numMagicHat.ToString();
	}

	void UpdatePointsScoredText() {
		textPointsScored.text = pointsScored.ToString();
	}

	/// <summary>
	/// Only Bomb and CanRotate have their own best-score fields; every other mode, Hard included,
	/// shows the classic one.
	/// </summary>
	void UpdateBestScoreText() {
		if (gameMode == GameController.GameMode.Bomb) {
			textBestScore.text = gameData.bestScoredBombHex.ToString();
		} else if(gameMode == GameController.GameMode.CanRotate) {
			textBestScore.text = gameData.bestScoredRotateHex.ToString();
		} else {
			textBestScore.text = gameData.bestScoredHex.ToString();
		}
	}

	/// <summary>
	/// Clears the save, raises the mode's best score if it was beaten, reports the score when a
	/// player is signed in, then switches to GameOver and shows the game-over canvas. bombExploded
	/// only flags the canvas in Bomb mode.
	/// </summary>
	public void GameOver(bool bombExploded) {
		SaveGameProgress (null);

		string leaderboardId = "";
		if(gameMode == GameController.GameMode.Bomb) {
			if(pointsScored > gameData.bestScoredBombHex) {
				gameData.bestScoredBombHex = pointsScored;
			}
		} else if(gameMode == GameController.GameMode.CanRotate) {
			if(pointsScored > gameData.bestScoredRotateHex) {
				gameData.bestScoredRotateHex = pointsScored;
			}
		} else {
			if(pointsScored > gameData.bestScoredHex) {
				gameData.bestScoredHex = pointsScored;
			}
		}

		if (Social.localUser.authenticated) {
			Social.ReportScore (pointsScored, leaderboardId, (bool success) => {
				if(success){
					Debug.Log("Success");
				};	
			});
		}
		
		gameState = GameController.GameState.GameOver;
		var objectCanvasGameOver = Resources.Load ("Prefab/CanvasGameOver") as GameObject;
		canvasGameOver = Instantiate(objectCanvasGameOver);

		// Show something on game over
		if (gameMode == GameController.GameMode.Bomb && bombExploded) {
			canvasGameOver.GetComponent<CanvasGameOver>().isBombExplode = true;
		}
	}

	//Skin stuff
	public void ChangeToNextSkin() {
		ThemeModeController.ToNextSkin();
		UpdateSkin();
	}

	public void UpdateSkin() {
		board.GetComponent<BoardHex>().UpdateSkin();
		blockList.GetComponent<BlockListHex>().UpdateSkin();
	}

	/// <summary>
	/// Reused output slot for the pickup raycast in Update.
	/// </summary>
	RaycastHit hit = new RaycastHit ();
	void Update () {

		if (gameState == GameController.GameState.GameOver || gameState == GameController.GameState.Pause) {
			return;
		}

		// After 10 seconds without a drag, the board is asked for a placeable block unless one is
		// already known, and that block plays its hint animation. isShowHint then stops the timer
		// until DisableBlockHint resets it.
		if (!draggingMode && !isShowHint) {
			hintTime += Time.deltaTime;
			if(hintTime >= 10) {
				if(!blockHint) {
					blockHint = board.GetComponent<BoardHex>().CheckGameOver();
				}
				if(blockHint) {
					blockHintScale = blockHint.transform.localScale;
					blockHint.GetComponent<BlockHex>().RunHintAnimation(blockHintScale);
				}
				isShowHint = true;
			}
		}


		//Handle dragging
		if (Input.touches.Length > 1) {
			return;
		}
		foreach (Touch t in Input.touches) {

			switch (t.phase) 
			{
			case TouchPhase.Began:

				// Pickup uses a 3D physics raycast, and only a hit carrying BlockHex starts a
				// drag.
				Ray ray = Camera.main.ScreenPointToRay(t.position);

				if (Physics.Raycast(ray, out hit)) {

					gameObjectToDrag = hit.collider.gameObject;
					if(gameObjectToDrag.GetComponent<BlockHex>()) {

						DisableBlockHint();
						AudioManager.PlaySound(AudioManager.Instance().fingerMove);

						localScaleOriginal = gameObjectToDrag.transform.localScale;
						localPosOriginal = gameObjectToDrag.GetComponent<BlockHex>().posInBlockList;
						
						dragObjectOriginal = gameObjectToDrag.transform.position;

						// The same lift is added again on every move, so the block stays the same
						// height above the finger for the whole drag.
						deltaVector = new Vector3(0,gameObjectToDrag.GetComponent<BlockHex>().realBlockHeight * 0.5f + BoardHex.tileHeight);
						dragToPoint = gameObjectToDrag.transform.position + deltaVector;

						//Makes the block larger a little bit
						iTween.ScaleTo(gameObjectToDrag, Vector3.one, 0.5f);
						//Lifts the block up the the finger
						iTween.MoveTo(gameObjectToDrag, dragToPoint, 0.5f);

						touchWorldPos = Camera.main.ScreenToWorldPoint (new Vector3(t.position.x, t.position.y));
						// Both points are world positions taken at the moment of pickup.
						offset = touchWorldPos - dragObjectOriginal;
						
						draggingMode = true;
					}
				}
				break;
			
			// Each move cancels the lift tween and places the block directly, so the lift only
			// animates while the finger holds still.
			case TouchPhase.Moved:
				
				//Check if we still have a valid gameObject to drag
				if(gameObjectToDrag && gameObjectToDrag.GetComponent<BlockHex>() != null) {
					
					if(draggingMode) {

						//Stop the lifting animation
						iTween.Stop(gameObjectToDrag);

						//Make the block return to original size
						gameObjectToDrag.transform.localScale = Vector3.one;



						touchWorldPos = Camera.main.ScreenToWorldPoint (new Vector3(t.position.x, t.position.y));

						
						// The block follows the finger minus the pickup offset, raised by the lift
						// with z dropped to 0, and the board then previews placement at that spot.
						v3Target = touchWorldPos - offset;


						gameObjectToDrag.transform.position = new Vector3(v3Target.x, v3Target.y) + deltaVector;

						board.GetComponent<BoardHex>().CheckBlockIsValid(gameObjectToDrag, true);

						// Over the hat area, a block larger than the hat is shrunk so its larger
						// side is 80% of the hat width. For example, a block 3 wide over a hat 2
						// wide gets scale 2 * 0.8 / 3 ≈ 0.53. The wand tilts to 25 degrees while
						// hovering and back to 0 outside.
						Bounds hatBoundsBound = hatBounds.GetComponent<BoxCollider2D>().bounds;
						if(hatBoundsBound.Contains(gameObjectToDrag.transform.position)) {
							Debug.Log("CONTAIN");

							BlockHex gameObjectToDragScript = gameObjectToDrag.GetComponent<BlockHex>();
							float width = gameObjectToDragScript.blockWidth * gameObjectToDrag.transform.localScale.x;
							float height = gameObjectToDragScript.blockHeight * gameObjectToDrag.transform.localScale.y;

							float maxSize = Mathf.Max(width, height);
							if(maxSize > hatBoundsBound.size.x) {
								gameObjectToDrag.transform.localScale = hatBoundsBound.size.x * 0.8f / maxSize * Vector3.one;
							}
							iTween.RotateTo(magicWandParent, new Vector3(0,0,25), 0.5f);
						} else {
							gameObjectToDrag.transform.localScale = Vector3.one;
							iTween.RotateTo(magicWandParent, new Vector3(0,0,0), 0.5f);
						}
					}
					
				}
				break;
				
			// On release over the hat, a hat is spent if any remain; otherwise the block goes back
			// and the buy canvas opens. On any other release the board tries to place the block,
			// and a result of 0 points means it was rejected.
			case TouchPhase.Canceled:
			case TouchPhase.Ended:

				//Check if we still have a valid gameObject to drag
				if(gameObjectToDrag) {

					if(gameObjectToDrag.GetComponent<BlockHex>() != null) {
						
						//Check if we should apply magic hat for this block
						Bounds hatBoundsBound = hatBounds.GetComponent<BoxCollider2D>().bounds;
						if(hatBoundsBound.Contains(gameObjectToDrag.transform.position)) {
							if(gameData.numMagicHat > 0) {
								AudioManager.PlaySound(AudioManager.Instance().newMagicHat);
								//Decrease number of magic hat
								gameData.numMagicHat--;
								if(gameData.numMagicHat < 0) {
									gameData.numMagicHat = 0;
								}
								UpdateNumMagicHatText();
								//Play hat particle
								particleMagicHatApply.GetComponent<ParticleSystem>().Play();
								//Apply smalles magic hat
								blockList.GetComponent<BlockListHex>().ReplaceBlockWithSmallBlock(gameObjectToDrag);

								// The snapshot is taken after the list is changed, so the save
								// reflects the replacement.
								GameProgressHex savedProgress = GameProgressHex.GetGameProgress(this);
								SaveGameProgress(savedProgress);
							} else {
								//Block return to it's position and original size
								gameObjectToDrag.transform.localScale = localScaleOriginal;
								iTween.MoveTo(gameObjectToDrag, localPosOriginal, 0.2f);
								//Offer to buy more magic hats
								ShowCanvasBuyMagicHat();
							}
						} else {
							//Check if we can put the block in the board
							int numPoints = board.GetComponent<BoardHex>().SetSelectedBlock(gameObjectToDrag);

							//Block Invalid
							if(numPoints == 0) {
								AudioManager.PlaySound(AudioManager.Instance().returned);
								//Stop the lifting animation
								iTween.Stop(gameObjectToDrag);
								//Block return to it's position and original size
								gameObjectToDrag.transform.localScale = localScaleOriginal;
								iTween.MoveTo(gameObjectToDrag, localPosOriginal, 0.5f);
							} 
							//Block valid 
							else {
								AudioManager.PlaySound(AudioManager.Instance().drop);
								//Animate point
								lastPointsScored = pointsScored;
								pointsScored += numPoints;
								//Add a magic hat for every 1000 points
								int numHatShouldAdd = pointsScored/1000;
								if(numHatShouldAdd > 0 && numHatShouldAdd > currentNumHatAdded) {
									currentNumHatAdded = numHatShouldAdd;
									RunAnimationAddMagicHat();
								}


								pointsAnimDuration = 0.5f;
								StartCoroutine(Utilities.CoroutineIncreasePoint(textPointsScored, pointsAnimDuration, lastPointsScored, pointsScored));

								//Increase point animation
								textPointsAdd.text = "+" + numPoints;
								textPointsAdd.gameObject.SetActive(true);
								textPointsAdd.transform.position = Camera.main.WorldToScreenPoint(gameObjectToDrag.transform.position);
								iTween.MoveBy(textPointsAdd.gameObject, 
								              iTween.Hash("amount", new Vector3(0,100,0),
								            "time", 1.0f,
								            "easeType", iTween.EaseType.easeOutExpo));
								iTween.MoveBy(textPointsAdd.gameObject, 
								              iTween.Hash("amount", new Vector3(0,-100,0),
								            "delay", 0.3f,
								            "time", 0.4f,
								            "easeType", iTween.EaseType.easeOutBack,
								            "onComplete","HideTextPoint",
								            "onCompleteTarget", gameObject));

								//Remove the block in the list
								blockList.GetComponent<BlockListHex>().RemoveBlock(gameObjectToDrag);

								// The block has already left the list, so the saved snapshot no
								// longer holds it.
								GameProgressHex savedProgress = GameProgressHex.GetGameProgress(this);
								SaveGameProgress(savedProgress);
							}
						}

						// The drag state is cleared only for objects carrying BlockHex.
						gameObjectToDrag = null;
						iTween.RotateTo(magicWandParent, new Vector3(0,0,0), 0.5f);
						draggingMode = false;
					}

					//Check game over
					if(gameState == GameController.GameState.Playing) {
						// The result also becomes the next hint target, and a null result ends the
						// game with no bomb flag.
						blockHint = board.GetComponent<BoardHex>().CheckGameOver();
						if(!blockHint) {
							GameOver(false);
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// The second points tween calls this by name when it finishes.
	/// </summary>
	void HideTextPoint() {
		textPointsAdd.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called at every pickup. It resets the idle timer and, if a hint is showing, stops it and
	/// restores the scale saved when the hint started.
	/// </summary>
	public void DisableBlockHint() {
		hintTime = 0;
		if(blockHint && isShowHint) {
			blockHint.GetComponent<BlockHex>().StopRunHintAnimation(blockHintScale);
			isShowHint = false;
		}
	}
	/// <summary>
	/// Pops a hat panel 0.6 of the score text's height above it. The panel grows from half to full
	/// scale with an elastic ease while its text fades over 1 s, then after 0.9 s flies to the hat
	/// icon's screen position and shrinks to zero over 0.7 s.
	/// </summary>
	void RunAnimationAddMagicHat() {
		panelNumHatAdd.gameObject.SetActive(true);
		Color alphaColor = textNumHatAdd.color;
		alphaColor.a = 1;
		textNumHatAdd.color = alphaColor;
		panelNumHatAdd.transform.localScale = Vector3.one;

		Rect rect = textPointsScored.GetComponent<RectTransform>().rect;
		Vector3 pointPanelHatAdd = textPointsScored.transform.position;
		pointPanelHatAdd.y = pointPanelHatAdd.y + rect.height * 0.6f;
		panelNumHatAdd.transform.position = pointPanelHatAdd;
		panelNumHatAdd.transform.localScale = Vector3.one * 0.5f;

		iTween.ScaleTo(panelNumHatAdd.gameObject, iTween.Hash("scale", Vector3.one, 
		              "time", 1.0f,
		              "easeType", iTween.EaseType.easeOutElastic));
		
		StartCoroutine(Utilities.CoroutineFadeOutText(textNumHatAdd, 1.0f));

		iTween.MoveTo(panelNumHatAdd.gameObject, iTween.Hash("position", Camera.main.WorldToScreenPoint(magicHat.transform.position), 
		                                                    "delay", 0.9f,
		              "time", 0.7f,
		              "onComplete", "DidRunAnimationAddMagicHat", 
		              "onCompleteTarget", gameObject));
		
		iTween.ScaleTo(panelNumHatAdd.gameObject, iTween.Hash("scale", new Vector3(0,0,0), 
		                                                     "delay", 0.9f,
		              "time", 0.7f));
	}

	/// <summary>
	/// Completion callback of the fly-to-hat tween; the earned hat is counted here, with a bounce
	/// on the counter and the hat particle.
	/// </summary>
	void DidRunAnimationAddMagicHat() {
		AudioManager.PlaySound(AudioManager.Instance().newMagicHat);
		iTween.ScaleFrom(textNumMagicHat.gameObject, iTween.Hash("scale", new Vector3(1.5f,1.5f,1.5f), 
		                                                    "delay", 0,
		              "time", 1.5f,
		              "easeType", iTween.EaseType.easeOutElastic));

		panelNumHatAdd.gameObject.SetActive(false);
		gameData.numMagicHat ++;
		UpdateNumMagicHatText();
		particleMagicHatApply.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Refreshes the hint target from the board without ending the game.
	/// </summary>
	public void CheckGameOver() {
		blockHint = board.GetComponent<BoardHex>().CheckGameOver();
	}

	/// <summary>
	/// When ads are enabled, quitting shows an interstitial through the scene object named Admob.
	/// </summary>
	void OnApplicationQuit() {
		GameData gameData = GameData.getSharedGamedata();
		if (gameData.isAdmobEnable) {
			GameObject admobObject = GameObject.Find("Admob");
			GoogleMobileAdsDemoScript admobScript = admobObject.GetComponent<GoogleMobileAdsDemoScript>();
			admobScript.ShowInterstitial();
		}
	}

	/// <summary>
	/// Only acts on resume. A drag cut off by the pause is dropped, and the block snaps back to its
	/// list slot and original scale without animation.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			
		} else {
			if (draggingMode) {
				//Stop the lifting animation
				iTween.Stop(gameObjectToDrag);
				//Make the block return to original size
				gameObjectToDrag.transform.localScale = localScaleOriginal;
				gameObjectToDrag.transform.position = localPosOriginal;
				draggingMode = false;
			}
		}
	}

	void OnDestroy() {
		sharedGameController = null;
	}
}
