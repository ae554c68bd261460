/*
 * Builds and runs the hexagonal play board, a radius-4 hexagon of 61 cells in cube coordinates (q,
 * r, s with q+r+s = 0). InitBoard sizes the board from a target height and fills two shared grids:
 * background tiles in hexMatrix and placed tiles in hexMatrixFill. A dragged block is mapped to a
 * center cell, checked against the bounds and the occupied cells, and then placed by
 * SetSelectedBlock. Placing clears full lines along any of the three axes, scores them and
 * advances the bomb countdowns. CheckGameOver tests whether any waiting block still fits anywhere,
 * and Explode ends the game after a bomb shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoardHex : MonoBehaviour {
  /// <summary>
  /// Selects bomb behaviour in InitBoard and SetSelectedBlock; CheckGameOver reads
  /// GameControllerHex's static mode instead.
  /// </summary>
  public GameController.GameMode gameMode;
	public float boardWidth;
	public float boardHeight;
	Bounds cameraBounds;
  /// <summary>
  /// Board radius in cells; each loop walks q from -N to N and limits r so that s = -q-r also stays
  /// within ±N, giving 2N+1 = 9 cells along the r = 0 line.
  /// </summary>
  int N = 4;

  // bomb
  public int bombGenerateCount;

	/// <summary>
	/// Set by InitBoard and read through static access, so they hold the sizes of the last board
	/// initialised.
	/// </summary>
	public static float tileWidth;
	public static float tileHeight;
	public static float padding;

	public GameObject tilePrefab;
	public GameObject testTile;

  /// <summary>
  /// Background tiles tinted by HighlightForSelectedBlock, kept so ClearHighlightedTiles can
  /// restore exactly those tiles.
  /// </summary>
  public ArrayList highlightedTiles;

  public RectTransform rtBgr;
  /// <summary>
  /// Two sources, created in Start, so the two clips picked for a line clear play at once, one on
  /// each.
  /// </summary>
  AudioSource audioSourceFill1;
  AudioSource audioSourceFill2;

  // hex 
  public Layout hexLayout;
  /// <summary>
  /// Background tile per cell, filled by InitBoard and only read afterwards.
  /// </summary>
  public GameObject[,] hexMatrix;
  /// <summary>
  /// Placed tile per cell, null where the cell is empty; the occupancy checks and line detection
  /// read only this grid.
  /// </summary>
  public GameObject[,] hexMatrixFill;
  public static float size;

  void Start () {
    audioSourceFill1 = gameObject.AddComponent<AudioSource>();
    audioSourceFill1.playOnAwake = false;
    audioSourceFill2 = gameObject.AddComponent<AudioSource>();
    audioSourceFill2.playOnAwake = false;
  }

	public void InitBoard(float expectedBoardHeight, TileData[,] initMatrix) {
  	Debug.Log("width height :" + Screen.width + " " + Screen.height);
    highlightedTiles = new ArrayList();
  	cameraBounds = Utilities.OrthographicBounds();
  	boardHeight = expectedBoardHeight;

  	// Divides the target height by 7.5 tile heights for N = 4; a target of 750 gives tileHeight
  	// 100, tileWidth about 86.6 and size 50.
  	tileHeight = expectedBoardHeight / ( (2*N+1) * 0.75f + 0.75f);
  	tileWidth = Mathf.Sqrt(3) * tileHeight / 2;
  	RectTransform rec = GetComponent<RectTransform>();
    size = tileHeight/2;

  	// Recomputing boardHeight from tileHeight returns the target height again; the RectTransform
  	// is then resized around its current center to about 779 × 750 in that example.
  	boardWidth = (2*N+1) * tileWidth;
  	boardHeight = ((2*N+1)*0.75f + 0.75f) * tileHeight;
  	rec.offsetMin = new Vector2(rec.rect.center.x - boardWidth / 2, rec.rect.center.y - boardHeight / 2);
  	rec.offsetMax = new Vector2(rec.rect.center.x + boardWidth / 2, rec.rect.center.y + boardHeight / 2);

    hexMatrix = new GameObject[2*N+1, 2*N+1];
    hexMatrixFill = new GameObject[2*N+1, 2*N+1];
    // Pointy-top layout with hex radius size and its origin at the board's local origin;
    // GetCenterHexOfBlock uses the same layout for the reverse mapping.
    hexLayout = new Layout(Layout.pointy, new Vector3(size, size), new Vector3(0,0));

    for (int q = -N; q <= N; q++) {
      // r1 and r2 clamp r so that s = -q-r stays in [-N, N]; for q = 2, r runs from -4 to 2.
      int r1 = Mathf.Max(-N, -q-N);
      int r2 = Mathf.Min(N, -q+N);
      for (int r = r1; r <= r2; r++) {
        int s = -q-r;
        Hex h = new Hex(q,r,s);
        Vector3 pixel = Layout.HexToPixel(hexLayout, h);

        GameObject tile = Instantiate (tilePrefab, pixel, transform.rotation);
        tile.name = "Tile Bgr " + h.q + "\t" + h.r + "\t" + h.s;
        SpriteRenderer spriteRenderer = tile.GetComponent<SpriteRenderer> ();
        spriteRenderer.sortingLayerName = "Board";
        spriteRenderer.sprite = ThemeModeController.currentSkin.GetBgrSprite();
        tile.transform.parent = gameObject.transform;
        // Scales the sprite so its rendered width is 1.1 times the cell width, letting
        // neighbouring tiles overlap; the fill tile below reuses this factor because it comes from
        // the same prefab.
        float factor = tileWidth * 1.1f / (tile.GetComponent<Renderer>().bounds.size.x);
        tile.transform.localScale = Vector3.one * factor;

        Utilities.SetHexMatrixValue(hexMatrix, N, h, tile);

        // initMatrix restores a saved layout; a null matrix or a null entry leaves the cell empty.
        if (initMatrix != null) {
          TileData tdata = Utilities.GetHexMatrixValue(initMatrix, N, h);
          if (tdata != null) {
            tile = Instantiate (tilePrefab, pixel, transform.rotation);
            tile.name = "Tile Fill " + h.q + "\t" + h.r + "\t" + h.s;
            spriteRenderer = tile.GetComponent<SpriteRenderer> ();
            spriteRenderer.sortingLayerName = "BoardFill";
            spriteRenderer.sprite = ThemeModeController.currentSkin.GetBlockSprite(tdata.shapeIndex);
            tile.transform.parent = gameObject.transform;
            tile.transform.localScale = Vector3.one * factor;
            tile.GetComponent<TileHex>().shapeIndex = tdata.shapeIndex;

            // Saved bombs come back with their stored count and without the appear effect; a
            // stored count of 0 adds no bomb.
            if (gameMode == GameController.GameMode.Bomb) {
              tile.GetComponent<TileHex>().SetHaveBomb(tdata.bombCount, false);
            }

            Utilities.SetHexMatrixValue(hexMatrixFill, N, h, tile);
          }
        }
      } // r
    } // q

    // The backdrop image is scaled to 1.15 times the board width.
    float scale = boardWidth * 1.15f / rtBgr.rect.size.x;
    rtBgr.transform.localScale = Vector3.one * scale;
	}

  /// <summary>
  /// Empties the board for a new game: destroys each placed tile and nulls its cell, empties the
  /// highlight list, reshuffles the shape colors and restarts the bomb counter; background tiles
  /// stay.
  /// </summary>
  public void Reset() {
    for (int q = -N; q <= N; q++) {
      int r1 = Mathf.Max(-N, -q-N);
      int r2 = Mathf.Min(N, -q+N);
      for (int r = r1; r <= r2; r++) {
        int s = -q-r;
        Hex h = new Hex(q,r,s);
        GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, h);
        Destroy(tile);
        Utilities.SetHexMatrixValue(hexMatrixFill, N, h, null);
      } // r
    } // q
    highlightedTiles.Clear();
    HexBlockRandomData.RandomShapeColors();
    bombGenerateCount = 0;
  }

  /// <summary>
  /// Reapplies the current skin: background tiles get a new sprite and color, and placed tiles get
  /// the block sprite for their stored shapeIndex.
  /// </summary>
  public void UpdateSkin() {
    for (int q = -N; q <= N; q++) {
      int r1 = Mathf.Max(-N, -q-N);
      int r2 = Mathf.Min(N, -q+N);
      for (int r = r1; r <= r2; r++) {
        int s = -q-r;
        Hex h = new Hex(q,r,s);
        GameObject tile = Utilities.GetHexMatrixValue(hexMatrix, N, h);
        if (tile) {
          tile.GetComponent<SpriteRenderer> ().sprite = ThemeModeController.currentSkin.GetBgrSprite();
          tile.GetComponent<SpriteRenderer> ().color = ThemeModeController.currentSkin.GetBgrColor();
        }
        GameObject tileFill = Utilities.GetHexMatrixValue(hexMatrixFill, N, h);
        if (tileFill) {
          tileFill.GetComponent<SpriteRenderer> ().sprite = ThemeModeController.currentSkin.GetBlockSprite(tileFill.GetComponent<TileHex>().shapeIndex);
        }
      } // r
    } // q
  }

  /// <summary>
  /// Moves one tile of a placed block onto the board: records it in hexMatrixFill, reparents it,
  /// moves it to the fill sorting layer and snaps it to the background tile's position, so hex must
  /// be a board cell.
  /// </summary>
  public void SetTileSelected(GameObject tile, Hex hex) {
    Utilities.SetHexMatrixValue(hexMatrixFill, N, hex, tile);
    tile.transform.parent = this.transform;
    tile.GetComponent<SpriteRenderer>().sortingLayerName = "BoardFill";
    tile.name = "Tile Fill " + hex.q + " - " + hex.r + " - " + hex.s;
    GameObject tileBgr = Utilities.GetHexMatrixValue(hexMatrix, N, hex);
    tile.transform.position = tileBgr.transform.position;
  }

  /// <summary>
  /// The block's world-space center goes into the board's local space to match hexLayout's origin,
  /// then through PixelToHex and rounding to the nearest whole hex; testTile is moved to the same
  /// point as a marker.
  /// </summary>
  public Hex GetCenterHexOfBlock(GameObject block) {
    Vector3 worldPos = block.GetComponent<BlockHex>().getCenter();
    testTile.transform.position = worldPos;
    Debug.Log(worldPos.x + " " + worldPos.y);

    Vector3 posInMat = transform.InverseTransformPoint(worldPos);
    FractionalHex frachex = Layout.PixelToHex(hexLayout, posInMat);
    return FractionalHex.HexRound(frachex);
  }

  /// <summary>
  /// With highlight set, the old highlights are always cleared first, and new ones are drawn only
  /// when the block fits.
  /// </summary>
  public bool CheckBlockIsValid(GameObject block, bool highlight) {
    bool isValid = CheckBlockCanFillInBoard(block);
    if (highlight) {
      ClearHighlightedTiles();
      if (isValid) {
        HighlightForSelectedBlock(block);
      }
    }
    return isValid;
  }

  public bool CheckBlockCanFillInBoard(GameObject block) {
    if (block == null) {
      return false;
    }
    Hex hexCenter = GetCenterHexOfBlock(block);
    return CheckBlockCanFillInBoardWithIndex(block, hexCenter);
  }

  /// <summary>
  /// Fits only if every block cell, offset from hexCenter, lies within ±N on all three axes and has
  /// no placed tile; center (4,-2,-2) with offset (1,-1,0) gives q = 5 and fails.
  /// </summary>
  public bool CheckBlockCanFillInBoardWithIndex(GameObject block, Hex hexCenter) {
    if (block == null) {
      return false;
    }
    BlockHex blockObj = block.GetComponent<BlockHex>();
    if (blockObj == null) {
      Debug.Log("blockObj null");
    }
    foreach (Hex h in blockObj.blockInfo.points) {
      Hex index = Hex.Add(hexCenter, h);
      if (index.q < -N || index.q > N || index.r < -N || index.r > N || index.s < -N || index.s > N ) {
        return false;
      }
      GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, index);
      if (tile) {
        return false;
      }
    } // h
    Debug.Log("CAN FILL");
    return true;
  }

  /// <summary>
  /// Returns the points earned, or 0 when the block does not fit. Tiles go into hexMatrixFill
  /// before line detection so they count as filled, and the cleared tiles are marked removed before
  /// DecreaseBombCount is posted, so bombs on them do not tick.
  /// </summary>
  public int SetSelectedBlock(GameObject block) {
    int point = 0;
    bool canFitInBoard = CheckBlockCanFillInBoard(block);
    if (canFitInBoard) {
      ClearHighlightedTiles();
      BlockHex blockObj = block.GetComponent<BlockHex>();
      point += blockObj.getPointScored();
      Hex hexCenter = GetCenterHexOfBlock(block);
      int N2 = blockObj.blockInfo.N;
      foreach (Hex h in blockObj.blockInfo.points) {
        Hex index = Hex.Add(hexCenter, h);
        // The tile is looked up in the block's own grid by its offset h (radius N2), then placed
        // at the board cell hexCenter + h.
        GameObject tile = Utilities.GetHexMatrixValue(blockObj.hexMatrix, N2, h);
        if (tile) {
          SetTileSelected(tile, index);
        }
      } // h
      point += CheckFillRowsAndColumns(block);
      NotificationCenter.DefaultCenter.PostNotification (this, "DecreaseBombCount");

      // create bomb
      if (gameMode == GameController.GameMode.Bomb) {
        bombGenerateCount++;
        // Every fifth placement in Bomb mode puts a count-9 bomb on a random bomb-free placed
        // tile; the cleared cells are already null, so they cannot be chosen, and the new bomb is
        // created after this turn's countdown.
        if (bombGenerateCount == 5) {
          bombGenerateCount = 0;
          GameObject tile = RandomOneFilledTile();
          if (tile) {
            tile.GetComponent<TileHex>().SetHaveBomb();
          }
        }
      }
    }
    return point;
  }

  /// <summary>
  /// Returns a random placed tile without a bomb, or null if none exists; the first pass ensures a
  /// candidate exists before the retry loop. Picking q uniformly and then r within that column
  /// favours cells in the shorter outer columns. Random.Range with ints excludes its upper bound,
  /// hence N+1 and r2+1.
  /// </summary>
  public GameObject RandomOneFilledTile() {
    GameObject tile = null;
    bool isHaveTileWithoutBomb = false;
    foreach (GameObject t in hexMatrixFill) {
      if (t && !t.GetComponent<TileHex>().isHaveBomb) {
        isHaveTileWithoutBomb = true;
      }
    }
    if (!isHaveTileWithoutBomb) {
      return null;
    }
    do {
      int q = Random.Range(-N, N+1);
      int r1 = Mathf.Max(-N, -q-N);
      int r2 = Mathf.Min(N, -q+N);
      int r = Random.Range(r1, r2+1);
      int s = -q-r;
      tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, new Hex(q,r,s));
      if (tile && tile.GetComponent<TileHex>().isHaveBomb) {
        tile = null;
      }
    } while (tile == null);
    return tile;
  }

  // Check game over
  public GameObject CheckGameOver() {
    ArrayList blockList = GameControllerHex.sharedGameController.blockList.GetComponent<BlockListHex>().listBlocks;
    foreach (GameObject block in blockList) {
      BlockHex blockObj = block.GetComponent<BlockHex>();
      // Centers are searched over a wider radius because a block whose center lies off the board
      // can still have all its cells on it; with blockInfo.N = 2 the search covers radius 5.
      int N2 = N + blockObj.blockInfo.N / 2;
      for (int q = -N2; q <= N2; q++) {
        int r1 = Mathf.Max(-N2, -q-N2);
        int r2 = Mathf.Min(N2, -q+N2);
        for (int r = r1; r <= r2; r++) {
          int s = -q-r;
          // check block if fits the cell
          Hex hexCenter = new Hex(q,r,s);
          // In CanRotate mode the original points are tried and then five successive
          // GetRotate60Points results, each rotation applied to the previous one.
          int numRotate = (GameControllerHex.gameMode == GameController.GameMode.CanRotate) ? 5 : 0;
          Hex[] pointsCheck = blockObj.blockInfo.points;
          for (int rotateIndex=0; rotateIndex<=numRotate; rotateIndex++) {
            if (rotateIndex > 0) {
              pointsCheck = BlockInfo.GetRotate60Points(pointsCheck);
            }
            bool isValid = true;
            foreach (Hex h2 in pointsCheck) {
              Hex index = Hex.Add(hexCenter, h2);
              if (index.q < -N || index.q > N || index.r < -N || index.r > N || index.s < -N || index.s > N ) {
                isValid = false;
                break;
              }
              GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, index);
              if (tile) {
                isValid = false;
                break;
              }
            } // h
            // the block fits somewhere
            if (isValid) {
              return block;
            }
          } // rotateIndex
        } // r
      } // q
    } // for block

    return null; // game over
  }

  /// <summary>
  /// Finds the full lines of constant q, r or s through each cell of the just-placed block,
  /// animates and marks their tiles, clears them from hexMatrixFill and returns the score. The
  /// Already lists keep a line shared by several block cells from being counted twice.
  /// </summary>
  public int CheckFillRowsAndColumns(GameObject block) {
    BlockHex blockObj = block.GetComponent<BlockHex>();
    int numLinesFilled = 0;

    int point, bombPoint = 0;
    Hex hexCenter = GetCenterHexOfBlock(block);
    ArrayList rowsRemove = new ArrayList();
    ArrayList columnsRemove = new ArrayList();
    ArrayList zRemove = new ArrayList();
    List<int> AlreadyXData = new List<int>();
    List<int> AlreadyYData = new List<int>();
    List<int> AlreadyZData = new List<int>();

    float timeUnit = 0.5f;
    float exposeScale = 1.2f;

    foreach (Hex h in blockObj.blockInfo.points) {
      Hex index = Hex.Add(hexCenter, h);

      bool fillRow = true;
      bool fillColumn = true;
      bool fillZ = true;
      bool IsExist = false;
      ArrayList r = new ArrayList();
      ArrayList c = new ArrayList();
      ArrayList z = new ArrayList();

      // columns ====
      int q = index.q;
      if(!AlreadyXData.Contains(q))
      {
        
        int r1 = Mathf.Max(-N, -q-N);
        int r2 = Mathf.Min(N, -q+N);            
        for (int r_c = r1; r_c <= r2; r_c++) {
          IsExist = true;
          int s = -q-r_c;
          Hex i = new Hex(q, r_c, s);
          GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
          if (tile) {
            c.Add(i);
          } else {
            fillColumn = false;
            break;
          }
        } // r_c
        
        if (fillColumn && IsExist) {
          AlreadyXData.Add(q);
          numLinesFilled++;
          Debug.Log("== X " + q);
          columnsRemove.Add(c);
          foreach(Hex i in c) {
            // Tiles farther along the line from the placed cell shrink for longer, (distance+1) ×
            // 0.5/6 s, so distance 3 takes about 0.33 s after the 0.4 s delay, spreading the
            // removal outward.
            float scaleVal =  Mathf.Abs(index.r - i.r) ;
            Debug.Log("timeScale * "+scaleVal);
            GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
            // A tile already in another full line was marked removed there, so it is neither
            // animated nor counted for bomb points twice, yet it stays in c so its cell is still
            // cleared.
            if (tile.GetComponent<TileHex>().isRemoved) {
              continue;
            }
            Hashtable parameters = new Hashtable();
            parameters.Add("Tile", tile);
            bombPoint += tile.GetComponent<TileHex>().bombCount;
            // Marking the tile removed also stops a bomb on it from counting down;
            // TileScaleToComplete destroys the tile when its shrink ends.
            tile.GetComponent<TileHex> ().SetRemoved ();

            float val = timeUnit/6;
            Debug.Log("timeUnit * "+val);
            iTween.ScaleTo(tile, iTween.Hash ("scale", Vector3.zero, "delay", 0.4f, "time", (scaleVal+1)*(val), "onComplete", "TileScaleToComplete", "onCompleteParams", parameters, "onCompleteTarget",  gameObject, "easeType", iTween.EaseType.easeInOutBounce));
            Color cc = tile.GetComponent<SpriteRenderer>().color;
            // The ping-pong tween flashes the tile at 1.2 times its color while it shrinks.
            iTween.ColorTo(tile, iTween.Hash("color", new Color(cc.r*exposeScale, cc.g*exposeScale, cc.b*exposeScale), "time", 0.05f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.pingPong));
          }
        }
      }
      // rows ====
      IsExist = false;
      // Same scan for the line of constant r, with distance measured along q.
      int lineR = index.r; 
      if(!AlreadyYData.Contains(lineR))
      {
        int q1 = Mathf.Max(-N, -lineR-N);
        int q2 = Mathf.Min(N, -lineR+N);
        for (q = q1; q <= q2; q++) {
          IsExist = true;
          int s = -q-lineR;
          Hex i = new Hex(q, lineR, s);
          GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
          if (tile) {
            r.Add(i);
          } else {
            fillRow = false;
            break;
          }
        } // q
        
        if (fillRow && IsExist) {
          AlreadyYData.Add(lineR);
          numLinesFilled++;
          Debug.Log("== Y " + lineR);
          rowsRemove.Add(r);
          foreach(Hex i in r) {
            float scaleVal =  Mathf.Abs(index.q - i.q) ;
            Debug.Log("timeScale * "+scaleVal);
            GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
            if (tile.GetComponent<TileHex>().isRemoved) {
              continue;
            }
            Hashtable parameters = new Hashtable();
            parameters.Add("Tile", tile);
            bombPoint += tile.GetComponent<TileHex>().bombCount;
            tile.GetComponent<TileHex> ().SetRemoved ();

            float val = timeUnit/6;
            Debug.Log("timeUnit * "+val);
            iTween.ScaleTo(tile, iTween.Hash ("scale", Vector3.zero, "delay", 0.4f, "time", (scaleVal+1)*(val), "onComplete", "TileScaleToComplete", "onCompleteParams", parameters, "onCompleteTarget",  gameObject, "easeType", iTween.EaseType.easeInOutBounce));
            Color cc = tile.GetComponent<SpriteRenderer>().color;
            iTween.ColorTo(tile, iTween.Hash("color", new Color(cc.r*exposeScale, cc.g*exposeScale, cc.b*exposeScale), "time", 0.05f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.pingPong));
          }
        }
      }

      // Z Column
      fillZ = false;
      // Same scan for the line of constant s; fillZ becomes true only once the loop runs, as
      // IsExist does above.
      int lineS = index.s; 
      if(!AlreadyZData.Contains(lineS))
      {
        int q1 = Mathf.Max(-N, -lineS-N);
        int q2 = Mathf.Min(N, -lineS+N);
        for (q = q1; q <= q2; q++) {
          fillZ = true;
          int rZ = -q-lineS;
          Hex i = new Hex(q, rZ, lineS);
          GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
          if (tile) {
            z.Add(i);
          } else {
            fillZ = false;
            break;
          }
        } // q
        
        if (fillZ) {
          AlreadyZData.Add(lineS);
          numLinesFilled++;
          Debug.Log("== Z " + lineS);
          zRemove.Add(z);
          foreach(Hex i in z) {
            float scaleVal =  Mathf.Abs(index.r - i.r) ;
            Debug.Log("timeScale * "+scaleVal);
            GameObject tile = Utilities.GetHexMatrixValue(hexMatrixFill, N, i);
            if (tile.GetComponent<TileHex>().isRemoved) {
              continue;
            }
            Hashtable parameters = new Hashtable();
            parameters.Add("Tile", tile);
            bombPoint+= tile.GetComponent<TileHex>().bombCount;
            tile.GetComponent<TileHex> ().SetRemoved ();

            float val = timeUnit/6;
            Debug.Log("timeUnit * "+val);
            iTween.ScaleTo(tile, iTween.Hash ("scale", Vector3.zero, "delay", 0.4f, "time", (scaleVal+1)*(val), "onComplete", "TileScaleToComplete", "onCompleteParams", parameters, "onCompleteTarget",  gameObject, "easeType", iTween.EaseType.easeInOutBounce));
            Color cc = tile.GetComponent<SpriteRenderer>().color;
            iTween.ColorTo(tile, iTween.Hash("color", new Color(cc.r*exposeScale, cc.g*exposeScale, cc.b*exposeScale), "time", 0.05f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.pingPong));
          }
        }
      }


    } // for h

    // Cells are nulled only after all lines are scanned, so a cell shared by two full lines still
    // reads as filled when the second line is checked.
    foreach (ArrayList rr in rowsRemove) {
      foreach (Hex h in rr) {
        Utilities.SetHexMatrixValue(hexMatrixFill, N, h, null);
      }
    }

    foreach (ArrayList cc in columnsRemove) {
      foreach (Hex h in cc) {
        Utilities.SetHexMatrixValue(hexMatrixFill, N, h, null);
      }
    }
    foreach (ArrayList cc in zRemove) {
      foreach (Hex h in cc) {
        Utilities.SetHexMatrixValue(hexMatrixFill, N, h, null);
      }
    }

    Debug.Log("Num lines: " + numLinesFilled);
    // The bonus rises faster than the line count, and each bomb count left on a cleared tile adds
    // 10; two lines with one bomb at 4 score 30 + 40 = 70.
    switch (numLinesFilled) {
    case 0:
      point = 0;
      break;
    case 1:
      point = 10;
      break;
    case 2:
      point = 30;
      break;
    case 3:
      point = 60;
      break;
    case 4:
      point = 100;
      break;
    case 5:
      point = 150;
      break;
    default:
      point = 210;
      break;
    }

    point += bombPoint*10;

    PlayFillLineSoundWithNumLines(numLinesFilled);

    return point;
  }

  /// <summary>
  /// Chooses clip sets for 1, 2, or 3 or more lines and plays one random clip from each paired set
  /// at once; nothing plays when sound is off or no line was cleared.
  /// </summary>
  private void PlayFillLineSoundWithNumLines(int numLines) {
    if (GameData.getSharedGamedata().isSoundOff) return;
    if (numLines == 0) return;
    AudioClip[] listAudios1 = null;
    AudioClip[] listAudios2 = null;
    switch (numLines) {
    case 0:
      break;
    case 1:
      listAudios1 = AudioManager.Instance().collapseLevel1_1;
      listAudios2 = AudioManager.Instance().collapseLevel1_2;
      break;
    case 2:
      listAudios1 = AudioManager.Instance().collapseLevel2_1;
      listAudios2 = AudioManager.Instance().collapseLevel2_2;
      break;
    default:
      listAudios1 = AudioManager.Instance().collapseLevel3_1;
      listAudios2 = AudioManager.Instance().collapseLevel3_2;
      break;
    }
    AudioClip audioClip1 = listAudios1[Random.Range(0, listAudios1.Length)];
    AudioClip audioClip2 = listAudios2[Random.Range(0, listAudios2.Length)];
    audioSourceFill1.PlayOneShot(audioClip1);
    audioSourceFill2.PlayOneShot(audioClip2);
  } 

	/// <summary>
	/// Called by name by iTween on this board when a tile's shrink finishes; destroys the tile
	/// passed in the parameters.
	/// </summary>
	private void TileScaleToComplete(Hashtable param) {
      Destroy((GameObject)param["Tile"]);
  }


  /// <summary>
  /// Tints the background tiles under the block's cells and records them; CheckBlockIsValid calls
  /// it only after the fit check has passed.
  /// </summary>
  public void HighlightForSelectedBlock(GameObject block) {
    Hex hexCenter = GetCenterHexOfBlock(block);
    BlockHex blockObj = block.GetComponent<BlockHex>();
    Color tileColor = Utilities.getLighterColor(Color.white);
    foreach (Hex h in blockObj.blockInfo.points) {
      Hex index = Hex.Add(hexCenter, h);
      GameObject tile = Utilities.GetHexMatrixValue(hexMatrix, N, index);
      if (tile) {
        tile.GetComponent<SpriteRenderer>().color = tileColor;
        highlightedTiles.Add(tile);
      }
    } // h
  }

  /// <summary>
  /// Restores the skin's background color on each recorded tile, then forgets them.
  /// </summary>
  public void ClearHighlightedTiles() {
    foreach (GameObject tile in highlightedTiles) {
      tile.GetComponent<SpriteRenderer>().color = ThemeModeController.currentSkin.GetBgrColor();
    }
    highlightedTiles.Clear();
  }

  // for bomb mode
  public void Explode() {
    // Shakes the board for 1.5 s after the explode sound, then ends the game through
    // GameOverByBombExplode.
    AudioManager.PlaySound(AudioManager.Instance().bombExploded);
    iTween.ShakePosition(gameObject, iTween.Hash ("amount", new Vector3(1,1), "time", 1.5f, "onComplete", "GameOverByBombExplode", "onCompleteTarget", gameObject));
  }

  public void GameOverByBombExplode() {
    GameControllerHex.sharedGameController.GameOver(true);
  }

	void Update () {
	}
}
