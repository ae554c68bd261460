/*
 * Builds one playable block from a BlockInfo: RandomBlock creates a sprite tile per hex offset,
 * files each in hexMatrix, and sizes the RectTransform, pivot and collider around them. RotateBy90
 * turns the shape one 60-degree step, moves the same tile objects to their new cells and returns
 * the total angle for the caller to animate. The skin, center and score methods read the state
 * RandomBlock sets, so it must run first.
 */
using UnityEngine;
using System.Collections;

public class BlockHex : MonoBehaviour
{
    public int shapeIndex;
    public int[,] renderMatrix;
    /// <summary>
    /// Accessed only through Utilities with the block's N and a hex offset; RandomBlock sizes it
    /// 2N+1 per side.
    /// </summary>
    public GameObject[,] hexMatrix;
    /// <summary>
    /// Nominal box for radius N in layout units, whatever cells are filled; the real sizes below
    /// measure the placed tiles.
    /// </summary>
    public float blockWidth;
    public float blockHeight;
    public float realBlockWidth;
    public float realBlockHeight;
    /// <summary>
    /// World slot position set by the block list and used as its tween target.
    /// </summary>
    public Vector3 posInBlockList;
    public GameObject tilePrefab;
    public BlockInfo blockInfo;
    private Layout hexLayout;
    public GameObject testTile;

    private GameObject tileCenter;

    /// <summary>
    /// Total turn in degrees, a multiple of 60 from 0 to 300.
    /// </summary>
    private int rotateDegree;
    public UnityEngine.UI.Button rotateButtonPrefab;
    public UnityEngine.UI.Button rotateButton;
    public UnityEngine.Events.UnityAction rotateButtonAction;

    public Vector2 getMatrixSize()
    {
        return Vector2.zero;
    }

    void Start()
    {
    }

    /// <summary>
    /// Keeps the given info by reference, or asks HexBlockRandomData for one when it is null;
    /// RotateBy90 later rotates that same object.
    /// </summary>
    public void RandomBlock(bool isSmall, BlockInfo info)
    {
        if (info != null)
        {
            blockInfo = info;
        }
        else
        {
            blockInfo = HexBlockRandomData.GetRandomBlockInfo(isSmall);
        }
        shapeIndex = blockInfo.shapeIndex;
        int N = blockInfo.N;
        hexMatrix = new GameObject[2 * N + 1, 2 * N + 1];
        float size = BoardHex.size;
        hexLayout = new Layout(Layout.pointy, new Vector3(size, size), new Vector3(0, 0));

        float scaleTile = 1;
        float tileHeight = BoardHex.tileHeight;
        float tileWidth = tileHeight * Mathf.Sqrt(3) / 2;
        // Rows overlap by a quarter tile, so for N = 1 and height 1 this gives 3 * 0.75 + 0.25 =
        // 2.5.
        blockHeight = (2 * N + 1) * tileHeight * 3 / 4 + tileHeight / 4;
        blockWidth = (2 * N + 1) * tileWidth;

        var blockMaxX = float.MinValue;
        var blockMaxY = float.MinValue;
        var blockMinX = float.MaxValue;
        var blockMinY = float.MaxValue;
        foreach (Hex point in blockInfo.points)
        {
            //Calc tile position
            Vector3 hexPointCenter = Layout.HexToPixel(hexLayout, point);
            GameObject tile = Instantiate(tilePrefab, hexPointCenter, gameObject.transform.rotation);
            tile.name = "Block Tile " + point.q + "\t" + point.r + "\t" + point.s;
            tile.GetComponent<SpriteRenderer>().sprite = ThemeModeController.currentSkin.GetBlockSprite(shapeIndex);


            tile.transform.parent = gameObject.transform;
            // Each tile is drawn 10 percent wider than a board tile.
            scaleTile = BoardHex.tileWidth * 1.1f / tile.GetComponent<Renderer>().bounds.size.x;
            tile.GetComponent<TileHex>().shapeIndex = shapeIndex;
            tile.transform.localScale = Vector3.one * scaleTile;
            Utilities.SetHexMatrixValue(hexMatrix, N, point, tile);
            // The bounds use the nominal tile size, not the sprite's bounds.
            Vector3 tileBottomLeft = new Vector3(hexPointCenter.x - tileWidth / 2, hexPointCenter.y - tileHeight / 2),
             tileTopRight = new Vector3(hexPointCenter.x + tileWidth / 2, hexPointCenter.y + tileHeight / 2);
            if (tileBottomLeft.x < blockMinX)
            {
                blockMinX = tileBottomLeft.x;
            }
            if (tileBottomLeft.y < blockMinY)
            {
                blockMinY = tileBottomLeft.y;
            }
            if (tileTopRight.x > blockMaxX)
            {
                blockMaxX = tileTopRight.x;
            }
            if (tileTopRight.y > blockMaxY)
            {
                blockMaxY = tileTopRight.y;
            }
        }
        //Calc block size
        float blockCenterX = blockMinX + Mathf.Abs(blockMinX - blockMaxX) / 2;
        float blockCenterY = blockMinY + Mathf.Abs(blockMinY - blockMaxY) / 2;
        realBlockWidth = Mathf.Abs(blockMaxX - blockMinX);
        realBlockHeight = Mathf.Abs(blockMaxY - blockMinY);

        //Tile center
        GameObject tileFake = Instantiate(tilePrefab, Vector3.zero, gameObject.transform.rotation);
        tileFake.transform.parent = gameObject.transform;
        tileFake.GetComponent<SpriteRenderer>().sortingOrder = 99;
        tileFake.GetComponent<SpriteRenderer>().sprite = ThemeModeController.currentSkin.GetBlockSprite(shapeIndex);
        tileFake.GetComponent<SpriteRenderer>().color = Color.clear;
        scaleTile = BoardHex.tileWidth / tileFake.GetComponent<Renderer>().bounds.size.x;
        tileFake.transform.localScale = Vector3.one * scaleTile;
        tileCenter = tileFake;

        // Fractions of the nominal box where the tiles' center lies, used as the pivot; a shape
        // centred on the origin gives 0.5.
        float midPerX = (blockCenterX - (-blockWidth / 2)) / blockWidth;
        float midPerY = (blockCenterY - (-blockHeight / 2)) / blockHeight;

        //Block box
        RectTransform thisRectTransform = GetComponent<RectTransform>();
        thisRectTransform.offsetMin = new Vector2((thisRectTransform.rect.center.x - blockWidth / 2),
            (thisRectTransform.rect.center.y - blockHeight / 2));
        thisRectTransform.offsetMax = new Vector2((thisRectTransform.rect.center.x + blockWidth / 2),
            (thisRectTransform.rect.center.y + blockHeight / 2));
        thisRectTransform.pivot = new Vector2(midPerX, midPerY);
        // The collider never shrinks below a radius-1 box, so a one-tile block still gets a
        // three-tile-wide hit area.
        float N2 = 1;
        float blockHeight2 = (2 * N2 + 1) * tileHeight * 3 / 4 + tileHeight / 4;
        float blockWidth2 = (2 * N2 + 1) * tileWidth;
        GetComponent<BoxCollider>().size = new Vector3(Mathf.Max(realBlockWidth, blockWidth2), Mathf.Max(realBlockHeight, blockHeight2), 0);
    }

    /// <summary>
    /// Despite the name, turns one 60-degree step; for example 300 + 60 wraps to 0.
    /// </summary>
    public int RotateBy90()
    {
        //Transforming matrix

        rotateDegree += 60;
        if (rotateDegree == 360)
        {
            rotateDegree = 0;
        }
        //Needs to get out gameObjects, rotate, put back real gameObjects
        //Read "get out"
        var tempGameObjects = new System.Collections.ArrayList();
        // Cells are emptied first so that cells the shape leaves end up null instead of still
        // pointing at a tile.
        foreach (var hexPoint in blockInfo.points)
        {
            tempGameObjects.Add(Utilities.GetHexMatrixValue(hexMatrix, blockInfo.N, hexPoint));
            //Set its location as null
            Utilities.SetHexMatrixValue(hexMatrix, blockInfo.N, hexPoint, null);
        }
        //Rotate
        blockInfo.Rotate60();

        //Read "put back"
        var index = 0;
        // Rotate60 keeps array order, so tile i lands in rotated cell i.
        foreach (var hexPoint in blockInfo.points)
        {
            var tempObj = (GameObject)tempGameObjects[index];
            Utilities.SetHexMatrixValue(hexMatrix, blockInfo.N, hexPoint, tempObj);
            index++;
        }

        return rotateDegree;
    }

    public Vector3 getCenter()
    {
        return tileCenter.transform.position;
    }

    public int getPointScored()
    {
        return blockInfo.points.Length;
    }

    public void UpdateSkin()
    {
        foreach (Hex point in blockInfo.points)
        {
            GameObject tile = Utilities.GetHexMatrixValue(hexMatrix, blockInfo.N, point);

            if (tile)
            {
                tile.GetComponent<SpriteRenderer>().sprite = ThemeModeController.currentSkin.GetBlockSprite(shapeIndex);
            }
        }
    }
    public void RunHintAnimation(Vector3 blockHintScale)
    {
        // Pulses toward 1.2 times the given scale after 0.2 s, looping until StopRunHintAnimation.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", blockHintScale * 1.2f, "delay", 0.2f, "time", 0.3f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutBack));
    }
    public void StopRunHintAnimation(Vector3 blockHintScale)
    {
        // Stops every iTween on this object, then restores the given scale.
        iTween.Stop(gameObject);
        gameObject.transform.localScale = blockHintScale;
    }

    public Rect getTopLeftTileRect()
    {
        // Treats the position as the nominal box's center and returns one board tile's rect at its
        // top-left; y is that tile's bottom edge.
        return new Rect(transform.position.x - blockWidth / 2, transform.position.y + blockHeight / 2 - BoardHex.tileHeight,
            BoardHex.tileWidth, BoardHex.tileHeight);
    }
    void Update()
    {
    }
}
