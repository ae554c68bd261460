/*
 * Builds one playable piece from a shape grid whose cells are 0, 1 or 2. RandomBlock takes the
 * grid or draws a random one, then spawns a child tile for each nonzero cell, tints it with the
 * shape's color and skin sprite, and sizes a box collider. renderMatrix and matrix share one
 * layout, so RotateBy90 rearranges both together and leaves the visual turn to the caller. The
 * other methods read that grid to count tiles, refresh sprites, run a hint scale animation or
 * locate the top-left cell.
 */
using UnityEngine;

// This class represent for a block
public class Block : MonoBehaviour {

    // Color of the block
    public Color color;
    /// <summary>
    /// Index of the shape; it selects both the tile color and the skin sprite.
    /// </summary>
    public int shapeIndex;

    // Grid of tile identities, value of each tile is 0 or 1 or 2
    // 1: normal, 2: selected
    public int[,] renderMatrix;

    // Grid of tiles, value of each tile is null or a GameObject
    public GameObject[,] matrix;

    // Width and height of the block
    public float blockWidth;
    public float blockHeight;
    /// <summary>
    /// World position of this block's slot in the list, set by BlockList and used as the target of
    /// its move tweens.
    /// </summary>
    public Vector3 posInBlockList;

    public UnityEngine.UI.Button rotateButtonPrefab;
    public UnityEngine.UI.Button rotateButton;
    public UnityEngine.Events.UnityAction rotateButtonAction;

    // The tile prefab of block
    public GameObject tilePrefab;

    // Rotate degree of a block. Default to 0.
    public int rotateDegree;

    public Vector2 getMatrixSize() {
        return new Vector2(matrix.GetLength(0), matrix.GetLength(1));
    }

	void Start () {
    }

    // Random generate a block
    public void RandomBlock(bool isSmall, int[,] shapeMatrix, int shapeIdx) {
        int[,] render = null;
        // A non-null shapeMatrix is used as given, together with shapeIdx; otherwise isSmall
        // selects the random pool and shapeIndex is filled through the out parameter.
        if (shapeMatrix != null)
        {
            shapeIndex = shapeIdx;
            render = shapeMatrix;
        }
        else
        {
            render = BlockRandomData.getRandomShapeData(isSmall, out shapeIndex);
        }
        color = BlockRandomData.GetColorWithIndex(shapeIndex);
        renderMatrix = render;
        matrix = new GameObject[render.GetLength(0), render.GetLength(1)];
        blockWidth = matrix.GetLength(0) * Board.tileWidth;
        blockHeight = matrix.GetLength(1) * Board.tileHeight;

        // Tiles are laid out around the block's origin: for a 3-wide grid with tileWidth 1, x
        // starts at -1.5 and the column centers fall at -1, 0 and 1, with rows running downward
        // from the top edge.
        float x = -blockWidth / 2;
        float y = blockHeight / 2;

        for (int i = 0; i < matrix.GetLength(0); i++) {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                if (render[i, j] >= 1)
                {
                    Vector3 tilePos = new Vector3(x + Board.tileWidth / 2 + Board.tileWidth*i, y - Board.tileHeight / 2 - Board.tileWidth * j);
                    GameObject tile = Instantiate(tilePrefab, tilePos, base.gameObject.transform.rotation);
                    tile.name = "Block Tile " + i + " - " + j;
                    SpriteRenderer tileRenderer = tile.GetComponent<SpriteRenderer>();
                    tileRenderer.sprite = ThemeModeController.currentSkin.GetBlockSprite(shapeIndex);
                    tileRenderer.color = color;
                    tile.transform.parent = base.gameObject.transform;
                    tile.transform.localPosition = tilePos;
                    // Scales the sprite so its rendered width is 95% of a tile, leaving a small
                    // gap between neighbours.
                    float scaleRatio = Board.tileWidth * 0.95f / tile.GetComponent<Renderer>().bounds.size.x;
                    tile.transform.localScale = Vector3.one * scaleRatio;
                    tile.GetComponent<Tile>().shapeIndex = shapeIndex;
                    matrix[i, j] = tile;
                }
            }
        }
        // The collider is at least 5 tiles wide and 5 high, so a 1x1 block still gets a 5x5 touch
        // area.
        base.GetComponent<BoxCollider>().size = new Vector3(Mathf.Max(blockWidth, Board.tileWidth*5), Mathf.Max(blockHeight, Board.tileWidth*5), 0);
    }

    // Rotate block by 90 degree clockwise
    public int RotateBy90()
    {
        rotateDegree += 90;
        // rotateDegree moves only in steps of 90 from 0, so it cycles through 0, 90, 180 and 270.
        if (rotateDegree == 360)
        {
            rotateDegree = 0;
        }
        int matrixWidth = matrix.GetLength(0);
        int matrixHeight = matrix.GetLength(1);
        GameObject[,] result = new GameObject[matrixHeight, matrixWidth];
        int[,] resultRender = new int[matrixHeight, matrixWidth];
        blockWidth = result.GetLength(0) * Board.tileWidth;
        blockHeight = result.GetLength(1) * Board.tileHeight;
        for (int i = 0; i < result.GetLength(0); i++)
        {
            for (int j = 0; j < result.GetLength(1); j++)
            {
                // Clockwise turn of a W x H grid into an H x W grid: for W=2 and H=3, result[0,0]
                // takes matrix[0,2], the old bottom of the first column. Only the arrays change;
                // the tile objects stay where they are until the caller rotates the block.
                result[i, j] = matrix[j, matrixHeight - 1 - i];
                resultRender[i, j] = renderMatrix[j, matrixHeight - 1 - i];
            }
        }
        matrix = result;
        renderMatrix = resultRender;
        base.GetComponent<BoxCollider>().size = new Vector3(Mathf.Max(blockWidth, Board.tileWidth * 5), Mathf.Max(blockHeight, Board.tileWidth * 5), 0);
        return rotateDegree;
    }
    public int getPointScored()
    {
        int ret = 0;
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                // Counts the tiles that exist; Unity's bool test also treats destroyed tiles as
                // absent.
                if (matrix[i, j])
                {
                    ret++;
                }
            }
        }
        return ret;
    }

    public void UpdateSkin()
    {
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                GameObject tile = matrix[i, j];
                if (tile)
                {
                    SpriteRenderer tileRenderer = tile.GetComponent<SpriteRenderer>();
                    // Only the sprite changes; the color set in RandomBlock is kept.
                    tileRenderer.sprite = ThemeModeController.currentSkin.GetBlockSprite(shapeIndex);
                }
            }
        }
    }

    public void RunHintAnimation(Vector3 blockHintScale) {
        // Ping-pongs between the current scale and 1.2 times blockHintScale, and keeps looping
        // until StopRunHintAnimation stops it and restores that scale.
        iTween.ScaleTo(base.gameObject, iTween.Hash("scale", blockHintScale * 1.2f, "delay", 0.2f, "time", 0.3f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.easeInOutBack));
    }

    public void StopRunHintAnimation(Vector3 blockHintScale) {
        iTween.Stop(base.gameObject);
        base.gameObject.transform.localScale = blockHintScale;
    }

	public Rect getTopLeftTileRect() {
		// Takes the transform position as the block center and uses the unscaled block sizes; the
		// rect's y is the bottom edge of the top row.
		return new Rect(transform.position.x - blockWidth/2, transform.position.y + blockHeight/2 - Board.tileHeight, Board.tileWidth, Board.tileHeight);
	}
    
    // Update is called once per frame
	void Update () {

	}
}
