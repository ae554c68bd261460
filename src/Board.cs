/*
 * Builds and runs a 10 by 10 grid for a block-placing puzzle: InitBoard lays out background tiles
 * in matrix and any saved pieces in matrixFill, where a null cell means empty. A dragged block is
 * mapped to a top-left grid index, checked for fit, tinted as a preview, then placed by
 * SetSelectedBlock. After placement, full lines are cleared with iTween animations and scored. In
 * Bomb mode a bomb is added every fifth placement. Start must run before any lines are cleared,
 * because the sound code uses the two AudioSources it creates.
 */
using UnityEngine;
using System.Collections;

public class Board : MonoBehaviour {
	public static int matrixWidth = 10;
	public static int matrixHeight = 10;

	public GameController.GameMode gameMode;

	/// <summary>
	/// Background tiles indexed [i, j], where i is the column counted from the left and j is the
	/// row counted from the top. The reskin and highlight code reads these.
	/// </summary>
	public GameObject[,] matrix;
	/// <summary>
	/// Placed tiles on the same [i, j] grid. A null cell is what CheckTileIsEmpty treats as empty.
	/// </summary>
	public GameObject[,] matrixFill;
	public float boardWidth;
	public float boardHeight;

	public RectTransform rectBoardBgr;

	private Bounds cameraBounds;

	public int bombGenerateCount;

	#region Shared tile info
	/// <summary>
	/// Static and written by InitBoard, so every piece of code reading it gets the size of the most
	/// recently built board.
	/// </summary>
	public static float tileWidth;
	public static float tileHeight;
	public static float padding;
	public GameObject tilePrefab;

	/// <summary>
	/// Use for debug only
	/// </summary>
	public GameObject testTile;
	#endregion

	/// <summary>
	/// Background tiles currently tinted as a placement preview, kept so ClearHighlightedTiles can
	/// restore their skin color.
	/// </summary>
	public ArrayList highlightedTiles;

	void Start () {
		audioSourceFill1 = gameObject.AddComponent<AudioSource>();
		audioSourceFill1.playOnAwake = false;
		audioSourceFill2 = gameObject.AddComponent<AudioSource>();
		audioSourceFill2.playOnAwake = false;
	}


	/// <summary>
	/// InitBoard must be called before any other board method, since the arrays are created here.
	/// Every cell gets a background tile. A fill tile is created only where initMatrix is non-null
	/// and has a non-null entry.
	/// </summary>
	public void InitBoard(float expectedBoardHeight, TileData[,] initMatrix) {
		Debug.Log("width height :" + Screen.width + " " + Screen.height);

		matrix = new GameObject[matrixWidth, matrixHeight];
		matrixFill = new GameObject[matrixWidth, matrixHeight];
		highlightedTiles = new ArrayList();

		cameraBounds = Utilities.OrthographicBounds();
		boardHeight = expectedBoardHeight;
		float tempWidth = cameraBounds.size.x * 0.95f; // width != height
		// The board is square. Its side is the smaller of 95% of the camera width and the
		// requested height; for example, a camera width of 10 and a requested height of 12 give
		// 9.5.
		boardWidth = boardHeight = Mathf.Min(tempWidth, expectedBoardHeight);
		tempWidth = boardWidth;
		// The playable area is shrunk from that side (9.5 becomes about 8.54, so tiles are about
		// 0.854 wide). tempWidth keeps the unshrunk side for sizing the background frame.
		boardWidth *= 0.89915967f;
		boardHeight = boardWidth;

		tileWidth = boardWidth / matrixWidth;
		tileHeight = tileWidth;

		// Scales the background rect to the unshrunk side plus 20% of a tile, so the frame extends
		// slightly past the outer tiles.
		float scale = (tempWidth + tileWidth * 0.2f) / rectBoardBgr.rect.size.x;
		rectBoardBgr.transform.localScale = Vector3.one * scale;

		// Rows start at the top edge and move down, so j = 0 is the top row. Each tile is centred
		// half a tile in from the corner of its cell.
		float posY = boardHeight / 2;
		for(int j=0; j<matrixHeight; j++) {
			float posX = -boardWidth / 2;
			for(int i=0; i<matrixWidth; i++) {
				Vector3 pos = new Vector3(posX + tileWidth/2, posY - tileHeight/2);
				GameObject tileObj = Instantiate(tilePrefab, pos, gameObject.transform.rotation);
				SpriteRenderer renderer = tileObj.GetComponent<SpriteRenderer>();
				tileObj.name = "Tile Bgr " + i + " - " + j;
				renderer.sortingLayerName = "Board";
				renderer.sprite = ThemeModeController.currentSkin.GetBgrSprite();
				renderer.color = ThemeModeController.currentSkin.GetBgrColor();
				tileObj.transform.parent = gameObject.transform;
				// Scales the sprite to 95% of a cell width, which leaves a small gap between
				// neighbouring tiles.
				float scaleSize = tileWidth * 0.95f / tileObj.GetComponent<Renderer>().bounds.size.x;
				tileObj.transform.localScale = Vector3.one * scaleSize;
				matrix[i, j] = tileObj;

				if (initMatrix != null) {
					TileData tileData = initMatrix[i, j];
					if (tileData != null) {
						tileObj = Instantiate(tilePrefab, pos, gameObject.transform.rotation);
						renderer = tileObj.GetComponent<SpriteRenderer>();
						tileObj.name = "Tile Fill " + i + " - " + j;
						renderer.sortingLayerName = "BoardFill";
						tileObj.transform.parent = gameObject.transform;
						tileObj.transform.localScale = Vector3.one * scaleSize;
						renderer.sprite = ThemeModeController.currentSkin.GetBlockSprite(tileData.shapeIndex);
						Tile tile = tileObj.GetComponent<Tile>();
						tile.shapeIndex = tileData.shapeIndex;
						tile.color = renderer.color;

						if (GameController.gameMode == GameController.GameMode.Bomb) {
							// Restores the saved bomb count for the tile.
							tile.SetHaveBomb(tileData.bombCount, false);
						}

						matrixFill[i, j] = tileObj;
					} 
				}

				posX += tileWidth;
			}
			posY -= tileHeight;
		}
	}

	/// <summary>
	/// Destroys only the placed tiles; background tiles stay. It then clears highlights,
	/// re-randomises block colors and restarts the bomb counter.
	/// </summary>
	public void Reset() {
		for(int j=0; j<matrixFill.GetLength(1); j++) {
			for(int i=0; i<matrixFill.GetLength(0); i++) {
				GameObject tileObj = matrixFill[i, j];
				GameObject.Destroy(tileObj);
				matrixFill[i, j] = null;
			}
		}
		highlightedTiles.Clear();
		BlockRandomData.RandomShapeColors();

		bombGenerateCount = 0;
	}

	/// <summary>
	/// Background tiles get the new sprite and color. Placed tiles get only a new sprite, chosen by
	/// their stored shapeIndex.
	/// </summary>
	public void UpdateSkin() {
		for(int i=0; i<matrix.GetLength(0); i++) {
			for(int j=0; j<matrix.GetLength(1); j++) {
				GameObject tileObj = matrix[i, j];
				if (tileObj)  {
					tileObj.GetComponent<SpriteRenderer>().sprite = ThemeModeController.currentSkin.GetBgrSprite();
					tileObj.GetComponent<SpriteRenderer>().color = ThemeModeController.currentSkin.GetBgrColor();
				}
			}
		}

		for(int i=0; i<matrixFill.GetLength(0); i++) {
			for(int j=0; j<matrixFill.GetLength(1); j++) {
				GameObject tileObj = matrixFill[i, j];
				if (tileObj)  {
					tileObj.GetComponent<SpriteRenderer>().sprite = ThemeModeController.currentSkin.GetBlockSprite(tileObj.GetComponent<Tile>().shapeIndex);
				}
			}
		}
	}


	/// <summary>
	/// Indices outside the grid count as not empty, so any check built on this rejects off-board
	/// positions.
	/// </summary>
	public bool CheckTileIsEmpty (int i, int j) {
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength(1)) {
			GameObject tile = matrixFill[i, j];
			return tile == null;
		} 
		return false;
	}

	/// <summary>
	/// Places the tile at the given cell: records it in matrixFill, parents it to the board and
	/// snaps it onto the background tile's position. Out-of-range indices are ignored.
	/// </summary>
	public void SetTileSelected(GameObject tile, int i, int j) {
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength(1)) {
			matrixFill[i, j] = tile;
			GameObject tileMatrix = matrix[i, j];

			tile.transform.parent = transform;
			tile.GetComponent<SpriteRenderer>().sortingLayerName = "BoardFill";
			tile.name = "Tile Fill " + i + " - " + j;
			tile.transform.position = tileMatrix.transform.position;
		}
	}

	/// <summary>
	/// Measures from the top-left corner of tile [0,0] to the centre of the block's top-left tile,
	/// then floor-divides by the tile size. Y is negated because j grows downward. For example,
	/// with a tile size of 1, corner (-5, 5) and centre (-2.5, 3.5), the offset is (2.5, -1.5),
	/// giving index (2, 1). Off-board results can be negative or 10 and above. The call also moves
	/// testTile, so that object must be assigned.
	/// </summary>
	public Vector2 GetTopLeftIndexOfBlock(GameObject block) {
		Block blockObj = block.GetComponent<Block>();
		Rect topLeftRect = blockObj.getTopLeftTileRect();
		testTile.transform.position = topLeftRect.center;

		GameObject tileMatrix00 = matrix[0, 0];
		Vector3 firstTileMatrixPos = new Vector3(tileMatrix00.transform.position.x - tileWidth/2, tileMatrix00.transform.position.y + tileWidth/2);
		Vector3 temDistance = (Vector3)topLeftRect.center - firstTileMatrixPos;
		int indexI = Mathf.FloorToInt(temDistance.x / tileWidth);
		int indexJ = Mathf.FloorToInt(-temDistance.y / tileHeight);

		return new Vector2(indexI, indexJ);
	}

	/// <summary>
	/// Checks the block valid and highlight the fulfilled tile.
	/// </summary>
	/// <returns><c>true</c>, if block valid was checked, <c>false</c> otherwise.</returns>
	/// <param name="block">Block.</param>
	public bool CheckBlockIsValid(GameObject block, bool highlight) {
		// Any earlier preview is cleared even when the block doesn't fit, so a stale tint never
		// stays behind.
		bool isValid = CheckBlockCanFillInBoard(block);

		if (highlight) {
			ClearHighlightedTiles();
			if (isValid) {
				HighlightForSelectedBlock(block);
			}
		} 

		return isValid;
	}

	/// <summary>
	/// Tries every anchor cell in row-major order and returns true at the first one where the shape
	/// fits. It returns false only after all 100 anchors fail.
	/// </summary>
	public bool CheckMatrixCanFillInBoard(int[,] matrix) {
		for(int j=0; j<matrixFill.GetLength(1); j++) {
			for(int i=0; i<matrixFill.GetLength(0); i++) {
				if (CheckMatrixCanFillInBoardWithIndex(matrix, new Vector2(i, j))) {
					return true;
				}
			}
		}

		return false;
	}

	public bool CheckMatrixCanFillInBoardWithIndex(int[,] matrix, Vector2 topLeftIndex) {
		int i = (int)topLeftIndex.x;
		int j = (int)topLeftIndex.y;
		// The shape's whole bounding box must lie inside the grid before any cell is checked. Only
		// nonzero cells then need an empty board tile. The break leaves only the inner loop, but
		// the flag keeps the result false.
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength(1) &&
			(i + matrix.GetLength(0) - 1 < matrixFill.GetLength(0)) &&
			(j + matrix.GetLength(1) - 1 < matrixFill.GetLength(1))) {

			bool isCheckValid = true;	
			for(i=0; i<matrix.GetLength(0); i++) {
				for(j=0; j<matrix.GetLength(1); j++) {
					if (matrix[i, j] != 0) {
						int indexI = (int)topLeftIndex.x + i;
						int indexJ = (int)topLeftIndex.y + j;
						if (!CheckTileIsEmpty(indexI, indexJ)) {
							isCheckValid = false;
							break;
						}					
					}
				}
			}
			return isCheckValid;
		} 

		return false;
	}

	public bool CheckBlockCanFillInBoard(GameObject block) {
		if (block == null) {
			return false;
		}

		Vector2 topLeftIndex = GetTopLeftIndexOfBlock(block);
		return CheckBlockCanFillInBoardWithIndex(block, topLeftIndex);
	}

	/// <summary>
	/// Works like the int-matrix version but reads the Block's matrix, where non-null entries are
	/// the occupied cells.
	/// </summary>
	public bool CheckBlockCanFillInBoardWithIndex(GameObject block, Vector2 topLeftIndex) {
		if (block == null) {
			return false;
		}

		Block blockObj = block.GetComponent<Block>();
		if (blockObj == null) {
			Debug.Log("blockObj null");
		}
		int i = (int)topLeftIndex.x;
		int j = (int)topLeftIndex.y;
		if (i >= 0 && i < matrixFill.GetLength(0) && j >= 0 && j < matrixFill.GetLength(1) &&
			(i + blockObj.matrix.GetLength(0) - 1 < matrixFill.GetLength(0)) &&
			(j + blockObj.matrix.GetLength(1) - 1 < matrixFill.GetLength(1))) {

			bool isCheckValid = true;	
			for(i=0; i<blockObj.matrix.GetLength(0); i++) {
				for(j=0; j<blockObj.matrix.GetLength(1); j++) {
					GameObject tileBlock = blockObj.matrix[i, j];
					if (tileBlock) {
						int indexI = (int)topLeftIndex.x + i;
						int indexJ = (int)topLeftIndex.y + j;
						if (!CheckTileIsEmpty(indexI, indexJ)) {
							isCheckValid = false;
							break;
						}					
					}
				}
			}
			return isCheckValid;
		} 

		return false;
	}


	/// <summary>
	/// Returns 0 and changes nothing when the block doesn't fit. On a fit, the score is the block's
	/// own points plus the line-clear points.
	/// </summary>
	public int SetSelectedBlock(GameObject block) {
		int pointScored = 0;

		bool canFitInBoard = CheckBlockCanFillInBoard(block);
		if (canFitInBoard) {
			ClearHighlightedTiles();
			Block blockObj = block.GetComponent<Block>();
			pointScored += blockObj.getPointScored();
			Vector2 topLeftIndex = GetTopLeftIndexOfBlock(block);

			for(int i=0; i<blockObj.matrix.GetLength(0); i++) {
				for(int j=0; j<blockObj.matrix.GetLength(1); j++) {
					GameObject tileBlock = blockObj.matrix[i, j];
					if (tileBlock) {
						int indexI = (int)topLeftIndex.x + i;
						int indexJ = (int)topLeftIndex.y + j;
						SetTileSelected(tileBlock, indexI, indexJ);
					}
				}
			}

			// Fill row/column
			pointScored += CheckFillRowsAndColumns(block);

			NotificationCenter.DefaultCenter.PostNotification(this, "DecreaseBombCount");

			if (gameMode == GameController.GameMode.Bomb) {
				bombGenerateCount++;
				// In Bomb mode, every fifth successful placement puts a bomb on a random filled
				// tile that doesn't already have one.
				if (bombGenerateCount == 5) {
					bombGenerateCount = 0;
					GameObject tileObj = RandomOneFilledTile();
					if (tileObj) {
						tileObj.GetComponent<Tile>().SetHaveBomb();
					}
				}
			}
		}
		return pointScored;
	}

	/// <summary>
	/// The first pass guarantees that at least one filled, bomb-free tile exists. Without it, the
	/// random retry loop below could never end. The retry loop samples cells until it hits such a
	/// tile.
	/// </summary>
	public GameObject RandomOneFilledTile() {
		int rand_i = 0;
		int rand_j = 0;
		GameObject tileObj = null;
		bool isHaveTileWithoutBomb = false;
		foreach (GameObject tile in matrixFill) {
			if (tile && !tile.GetComponent<Tile>().isHaveBomb) {
				isHaveTileWithoutBomb = true;
			}
		}
		if (!isHaveTileWithoutBomb) {
			return null;
		}
		do {
			rand_i = Random.Range(0, matrixFill.GetLength(0));
			rand_j = Random.Range(0, matrixFill.GetLength(1));
			tileObj = matrixFill[rand_i, rand_j];
			if (tileObj && tileObj.GetComponent<Tile>().isHaveBomb) {
				tileObj = null;
			}
		} while (tileObj == null);

		return tileObj;
	}


	/// <summary>
	/// Returns the first listed block that fits at any anchor. A null result means no remaining
	/// block fits anywhere.
	/// </summary>
	public GameObject CheckGameOver() {
		ArrayList arrChildren = GameController.sharedGameController.blockList.GetComponent<BlockList>().listBlocks;
		foreach(GameObject block in arrChildren) {
			if (block) {
				for(int j=0; j<matrixFill.GetLength(1); j++) {
					for(int i=0; i<matrixFill.GetLength(0); i++) {
						if (CheckBlockCanFillInBoardWithIndex(block, new Vector2(i, j))) {
							return block;
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Only lines through the block's footprint are checked. The first pass walks each i covered by
	/// the block across all j; the second walks each j across all i. Tiles found in the first pass
	/// stay in matrixFill until the end, so the second pass still sees them as filled and can skip
	/// them through isRemoved. Each cleared tile adds its bombCount to the score.
	/// </summary>
	public int CheckFillRowsAndColumns(GameObject block) {	
		Block blockObj = block.GetComponent<Block>();
		Vector2 topLeftIndex = GetTopLeftIndexOfBlock(block);
		int numLinesFull = 0;
		int totalPoint = 0;
		int bombCount = 0;
		float exposeScale = 1.2f;

		ArrayList arrTiles = new ArrayList();

		for(int i=0; i<blockObj.matrix.GetLength(0); i++) {
			bool isRowFull = true;
			int tilePosI = (int)topLeftIndex.x + i;
			for(int j=0; j<matrixFill.GetLength(1); j++) {
				if (CheckTileIsEmpty(tilePosI, j)) {
					isRowFull = false;
					break;
				}
			}
			if (isRowFull) {
				numLinesFull++;
				
				int startJ = (int)topLeftIndex.y;
				for(int j=0; j<matrixFill.GetLength(1); j++) {
					GameObject tile = matrixFill[tilePosI, j];

					float dis = 0f;
					if (j >= startJ) {
						dis = j - startJ;
					} else {
						dis = startJ -j;
					}

					Hashtable param = new Hashtable();
					param.Add("i", tilePosI);
					param.Add("j", j);
					param.Add("Tile", tile);
					bombCount += tile.GetComponent<Tile>().bombCount;
					tile.GetComponent<Tile>().SetRemoved();
					// The shrink time grows with the distance from the block's anchor, so the
					// clear spreads outward. For example, with startJ = 3, cell j = 0 takes 4 ×
					// 0.5 / 10 = 0.2 s and cell j = 9 takes 0.35 s. TileScaleToComplete destroys
					// the tile afterwards.
					iTween.ScaleTo(tile, iTween.Hash("scale", Vector3.zero, "delay", 0.4f, "time", (dis + 1) * 0.5f / matrixFill.GetLength(1), "onComplete", "TileScaleToComplete", "onCompleteParams", param, "onCompleteTarget", gameObject, "easeType", iTween.EaseType.easeInOutBounce));
					Color c = tile.GetComponent<SpriteRenderer>().color;
					iTween.ColorTo(tile, iTween.Hash("color", new Color(c.r * exposeScale, c.g * exposeScale, c.b * exposeScale), "time", 0.05f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.pingPong));

					Vector2 tileIndex = new Vector2(tilePosI, j);
					arrTiles.Add(tileIndex);
				}
			}
		}

		for(int j=0; j<blockObj.matrix.GetLength(1); j++) {
			bool isColumnFull = true;
			int tilePosJ = (int)topLeftIndex.y + j;
			for(int i=0; i<matrixFill.GetLength(0); i++) {
				if (CheckTileIsEmpty(i, tilePosJ)) {
					isColumnFull = false;
					break;
				}
			}
			if (isColumnFull) {
				numLinesFull++;

				int startI = (int)topLeftIndex.x;
				for(int i=0; i<matrixFill.GetLength(0); i++) {
					GameObject tile = matrixFill[i, tilePosJ];
					if (tile.GetComponent<Tile>().isRemoved) {
						continue;
					}

					float dis = 0f;
					if (i >= startI) {
						dis = i - startI;
					} else {
						dis = startI - i;
					}

					Hashtable param = new Hashtable();
					param.Add("i", i);
					param.Add("j", tilePosJ);
					param.Add("Tile", tile);
					bombCount += tile.GetComponent<Tile>().bombCount;
					tile.GetComponent<Tile>().SetRemoved();
					iTween.ScaleTo(tile, iTween.Hash("scale", Vector3.zero, "delay", 0.4f, "time", (dis + 1) * 0.5f / matrixFill.GetLength(0), "onComplete", "TileScaleToComplete", "onCompleteParams", param, "onCompleteTarget", gameObject, "easeType", iTween.EaseType.easeInOutBounce));
					Color c = tile.GetComponent<SpriteRenderer>().color;
					iTween.ColorTo(tile, iTween.Hash("color", new Color(c.r * exposeScale, c.g * exposeScale, c.b * exposeScale), "time", 0.05f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.pingPong));
					matrixFill[i, tilePosJ] = null;
				}

			}
		}

		foreach(Vector2 v in arrTiles) {
			matrixFill[(int)v.x, (int)v.y] = null;
		}

		// Points rise with the number of lines cleared at once: 1 → 10, 2 → 30, 3 → 60, 4 → 100, 5
		// → 150, six or more → 210. Each bomb count adds 10; for example, two lines plus a bomb
		// count of 3 give 60.
		switch (numLinesFull) {
		case 0:
			totalPoint = 0;
			break;
		case 1:
			totalPoint = 10;
			break;
		case 2:
			totalPoint = 30;
			break;
		case 3:
			totalPoint = 60;
			break;
		case 4:
			totalPoint = 100;
			break;
		case 5:
			totalPoint = 150;
			break;
		default:
			totalPoint = 210;
			break;
		}

		totalPoint += bombCount * 10;

		PlayFillLineSoundWithNumLines(numLinesFull);

		return totalPoint;
	}

	/// <summary>
	/// Clears of one, two, or three or more lines pick different clip sets. One random clip from
	/// each of two arrays plays on two separate sources so both layers overlap.
	/// </summary>
	void PlayFillLineSoundWithNumLines(int numLines) {
		if (GameData.getSharedGamedata().isSoundOff) {
			return;
		}

		if (numLines == 0) {
			return;
		}

		AudioClip[] clip1Arr = null;
		AudioClip[] clip2Arr = null;
		switch(numLines) {
		case 0:
			break;
		case 1:
			clip1Arr = AudioManager.Instance().collapseLevel1_1;
			clip2Arr = AudioManager.Instance().collapseLevel1_2;
			break;
		case 2:
			clip1Arr = AudioManager.Instance().collapseLevel2_1;
			clip2Arr = AudioManager.Instance().collapseLevel2_2;
			break;
		default:
			clip1Arr = AudioManager.Instance().collapseLevel3_1;
			clip2Arr = AudioManager.Instance().collapseLevel3_2;
			break;
		}

		AudioClip clip1 = clip1Arr[Random.Range(0, clip1Arr.Length)];
		AudioClip clip2 = clip2Arr[Random.Range(0, clip2Arr.Length)];
		audioSourceFill1.PlayOneShot(clip1);
		audioSourceFill2.PlayOneShot(clip2);
	}

	/// <summary>
	/// iTween calls this by method name when a scale tween finishes, so renaming it stops cleared
	/// tiles from being destroyed.
	/// </summary>
	void TileScaleToComplete(Hashtable param) {
		GameObject tile = (GameObject)param["Tile"];

		GameObject.Destroy(tile);
	}

	/// <summary>
	/// Tints the background tiles under the block's occupied cells with a lighter version of the
	/// block's color. Cells outside the grid are skipped.
	/// </summary>
	public void HighlightForSelectedBlock(GameObject block) {
		Vector2 topLeftIndex = GetTopLeftIndexOfBlock(block);
		Block blockObj = block.GetComponent<Block>();

		Color c = Utilities.getLighterColor(blockObj.color);
		highlightedTiles.Clear();

		for(int i=0; i<blockObj.matrix.GetLength(0); i++) {
			for(int j=0; j<blockObj.matrix.GetLength(1); j++) {
				if (blockObj.matrix[i, j] != null) {
					int indexI = (int)topLeftIndex.x + i;
					int indexJ = (int)topLeftIndex.y + j;
					if (indexI >= 0 && indexI < matrix.GetLength(0) 
						&& indexJ >= 0 && indexJ < matrix.GetLength(1)) {
						GameObject tileObj = matrix[indexI, indexJ];
						tileObj.GetComponent<SpriteRenderer>().color = c;
						highlightedTiles.Add(tileObj);
					}
				}
			}
		}
	}

	/// <summary>
	/// Restores the current skin's background color on every tinted tile and empties the list.
	/// </summary>
	public void ClearHighlightedTiles() {
		foreach(GameObject tileObj in highlightedTiles) {
			tileObj.GetComponent<SpriteRenderer>().color = ThemeModeController.currentSkin.GetBgrColor();
		}
		highlightedTiles.Clear();
	}

	/// <summary>
	/// Plays the explosion, hides the bomb canvas and shakes the board for 1.5 s. iTween then calls
	/// GameOverByBombExplode by name.
	/// </summary>
	public void Explode() {
		AudioManager.PlaySound(AudioManager.Instance().bombExploded);
		GameController.sharedGameController.bombCanvas.gameObject.SetActive(false);
		iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(1, 1), "time", 1.5f, "onComplete", "GameOverByBombExplode", "onCompleteTarget", gameObject));
	}

	public void GameOverByBombExplode() {
		GameController.sharedGameController.GameOver(true);
	}

	private AudioSource audioSourceFill1;
	private AudioSource audioSourceFill2;
	// Update is called once per frame
	void Update () {
	
	}

}
