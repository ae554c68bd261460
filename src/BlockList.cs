/*
 * Keeps a row of three pieces under the board and refills it. RandomBlocks creates blocks, either
 * from saved BlockData or at random, starts each new one off screen to the right and tweens every
 * block to an evenly spaced slot. RemoveBlock and Reset destroy blocks and then call RandomBlocks
 * again, and its refill rule depends on the game mode. In CanRotate mode each slot's UI button is
 * bound to the block in that slot, and the paths that remove, move or replace a block unhook the
 * old listener first. ReplaceBlockWithSmallBlock swaps one block for a small random one in the
 * same slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

// This class represent for block list. A block list contains new 3 blocks.
public class BlockList : MonoBehaviour {

    // List of blocks in block list
    public ArrayList listBlocks;

    /// <summary>
    /// maxHeight is 8 tiles; scale maps that height onto blockListHeight, so a block 8 tiles tall
    /// fills the list's height.
    /// </summary>
    private float maxHeight;
    private float scale;
    public float blockListHeight;

    public GameObject blockPrefab;

    public GameObject tilePrefab;

    private bool renderedButton;
    public UnityEngine.UI.Button[] buttonRotates;

    /// <summary>
    /// Number of slots in the list, which is also how many rotate buttons are indexed by slot.
    /// </summary>
    private int numRandomBlocks = 3;

	// Use this for initialization
	void Start () {
        if (listBlocks == null)
        {
            listBlocks = new ArrayList();
        }
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void UpdateSkin()
    {
        foreach (GameObject block in listBlocks)
        {
            if (block)
            {
                block.GetComponent<Block>().UpdateSkin();
            }
        }
    }

    public void RandomBlocks(BlockData[] listBlockData)
    {
        // Outside Hard mode the list refills only once all three blocks are used; in Hard mode it
        // tops up whenever any slot is empty.
        if (GameController.gameMode != GameController.GameMode.Hard)
        {
            if (listBlocks.Count > 0)
            {
                return;
            }
        }
        else if (listBlocks.Count == numRandomBlocks)
        {
            return;
        }
        AudioManager.PlaySound(AudioManager.Instance().newBlocks);
        maxHeight = Board.tileHeight * 8;
        scale = blockListHeight / maxHeight;
        Bounds bounds = Utilities.OrthographicBounds();
        float screenWidth = bounds.size.x;

        float width = screenWidth / numRandomBlocks;
        Board board = GameController.sharedGameController.board.GetComponent<Board>();
        // Populate the block list
        int currentBlockCount = listBlocks.Count;
        int numNewBlocks = numRandomBlocks - currentBlockCount;
        // Picks which new block gets a fit check. Outside Hard mode the list is empty by this
        // point, so numNewBlocks is 3 and the loop always reaches this index.
        int numSmallBlock = Random.Range(0, numRandomBlocks);

        if (listBlockData != null)
        {
            // Saved blocks are recreated one per entry, whatever the current count.
            for (int i = 0; i < listBlockData.Length; i++)
            {
                Vector3 newPosition = new Vector3();
                // Starts off screen to the right; the layout loop below tweens it into its slot.
                newPosition.x = screenWidth * 1.5f;
                GameObject newBlock = Instantiate(blockPrefab);
                Block block = newBlock.GetComponent<Block>();
                block.RandomBlock(false, listBlockData[i].matrix, listBlockData[i].shapeIndex);
                newBlock.transform.parent = base.gameObject.transform;
                newPosition.y = 0;
                newBlock.transform.localPosition = newPosition;
                listBlocks.Add(newBlock);
            }
        }
        else
        {
            for (int i = 0; i < numNewBlocks; i++)
            {
                Vector3 newPosition = new Vector3();
                newPosition.x = screenWidth * 1.5f;
                GameObject newBlock = Instantiate(blockPrefab);
                Block block = newBlock.GetComponent<Block>();
                // The picked block tries for a shape the board can take, and does so only outside
                // Hard mode and while board.CheckGameOver() returns null.
                if (GameController.gameMode != GameController.GameMode.Hard && i == numSmallBlock && board.CheckGameOver() == null)
                {
                    int ct = 0;
                    int[,] randomBlockMatrix = null;
                    int shapeIndex;
                    do
                    {
                        // After 10 normal shapes that do not fit, a small shape is taken without a
                        // fit check.
                        if (ct == 10)
                        {
                            randomBlockMatrix = BlockRandomData.getRandomShapeData(true, out shapeIndex);
                            break;
                        }
                        randomBlockMatrix = BlockRandomData.getRandomShapeData(false, out shapeIndex);
                        ct++;
                    } while (board.CheckMatrixCanFillInBoard(randomBlockMatrix) == false);
                    block.RandomBlock(false, randomBlockMatrix, shapeIndex);
                }
                else
                {
                    block.RandomBlock(false, null, 0);
                }
                newBlock.transform.parent = base.gameObject.transform;
                newPosition.y = 0;
                newBlock.transform.localPosition = newPosition;
                listBlocks.Add(newBlock);
            }
        }
        int ind = 0;
        foreach(GameObject blockItem in listBlocks)
        {
            Block block = blockItem.GetComponent<Block>();
            Vector3 blockPosition = new Vector3();
            // Slot centers sit around the list's origin: with screenWidth 6, width is 2 and the
            // three centers are at -2, 0 and 2.
            blockPosition.x = width * (ind + 0.5f) - screenWidth / 2;
            blockPosition.y = 0;
            if (GameController.gameMode == GameController.GameMode.CanRotate)
            {
                Vector3 btnRotatePos = blockPosition;
                btnRotatePos.y = -blockListHeight / 2;
                // The button lives in the UI, so the world point on the list's bottom edge under
                // the slot is converted to screen space.
                btnRotatePos = Camera.main.WorldToScreenPoint(transform.TransformPoint(btnRotatePos));
                var btnRotate = GameController.sharedGameController.buttonRotates[ind];
                btnRotate.gameObject.SetActive(true);
                btnRotate.enabled = true;
                btnRotate.transform.position = btnRotatePos;
                // In Hard mode a surviving block can move to a lower slot, so its listener is
                // removed from the button it held before; without that, the old button would also
                // rotate this block.
                if (block.rotateButtonAction != null)
                {
                    block.rotateButton.onClick.RemoveListener(block.rotateButtonAction);
                    block.rotateButtonAction = null;
                }

                GameObject blockParam = blockItem;
                UnityAction act = () =>
                {
                    RotateBlock(blockParam);
                };
                btnRotate.onClick.AddListener(act);
                block.rotateButtonAction = act;
                block.rotateButton = btnRotate;
            }
            // Stored in world space; ReplaceBlockWithSmallBlock passes it on to the replacement
            // block.
            block.posInBlockList = transform.TransformPoint(blockPosition);
            blockItem.transform.localScale = Vector3.one * scale;
            iTween.MoveTo(blockItem, block.posInBlockList, 0.5f);
            ind++;
        }
        if (!renderedButton)
        {
            renderedButton = true;
        }
    }

    private void RotateBlock(GameObject block)
    {
        GameController.sharedGameController.DisableBlockHint();
        // RotateBy90 turns the grid data at once, and the tween only turns the visuals to match.
        // The angle is negated on z so that positive degrees turn the block clockwise.
        float rotateDeg = block.GetComponent<Block>().RotateBy90();
        iTween.RotateTo(block, iTween.Hash("rotation", new Vector3(0, 0, -rotateDeg), "time", 0.25f, "onComplete", "RotateBlockReal", "onCompleteParams", block, "onCompleteTarget", base.gameObject));
    }

    private void RotateBlockReal(GameObject block)
    {

    }

    public void RemoveBlock(GameObject block)
    {
        // In Hard mode the refill below lays out the remaining blocks again; in the other modes
        // they stay where they are until the list is empty.
        listBlocks.Remove(block);
        if (GameController.gameMode == GameController.GameMode.CanRotate)
        {
            Block blk = block.GetComponent<Block>();
            if (blk.rotateButton)
            {
                blk.rotateButton.enabled = false;
                blk.rotateButton.onClick.RemoveListener(blk.rotateButtonAction);
                blk.rotateButtonAction = null;
            }
        }
        Destroy(block);
        RandomBlocks(null);
    }

    public void ReplaceBlockWithSmallBlock(GameObject block)
    {
        Vector3 blockPos = block.transform.position;
        // block must be in listBlocks; an index of -1 makes the indexer below throw.
        int ind = listBlocks.IndexOf(block);
        GameObject newBlock = Instantiate(blockPrefab, blockPos, base.gameObject.transform.rotation);
        Block newBlk = newBlock.GetComponent<Block>();
        newBlk.RandomBlock(true, null, 0);
        newBlock.transform.parent = base.gameObject.transform;
        newBlock.transform.localScale = Vector3.one * scale;
        listBlocks[ind] = newBlock;
        Block blk = block.GetComponent<Block>();
        Vector3 posInBlockList = blk.posInBlockList;
        // Destroy takes effect at the end of the frame, so blk can still be read below.
        Destroy(block);
        newBlk.posInBlockList = posInBlockList;
        // The rotate button passes to the new block in the same slot; that block is created with
        // the list's own rotation.
        if (blk.rotateButtonAction != null)
        {
            blk.rotateButton.onClick.RemoveListener(blk.rotateButtonAction);
            newBlk.rotateButton = blk.rotateButton;
            UnityAction act = () =>
            {
                RotateBlock(newBlock);
            };
            newBlk.rotateButtonAction = act;
            newBlk.rotateButton.onClick.AddListener(act);
            blk.rotateButtonAction = null;
        }
        
        iTween.MoveTo(newBlock, posInBlockList, 1f);
    }

    public void Reset()
    {
        // Each listener is removed before its block is destroyed, and RemoveAllListeners below
        // clears this component's buttons. The emptied list makes RandomBlocks build three new
        // blocks in any mode.
        for (int i = 0; i < listBlocks.Count; i++)
        {
            GameObject block = (GameObject)listBlocks[i];
            Block blk = block.GetComponent<Block>();
            if (blk.rotateButton != null && blk.rotateButtonAction != null)
            {
                blk.rotateButton.onClick.RemoveListener(blk.rotateButtonAction);
            }
            Destroy(block);
        }
        listBlocks.Clear();
        foreach (var btn in buttonRotates)
        {
            btn.onClick.RemoveAllListeners();
        }
        RandomBlocks(null);
    }
}
