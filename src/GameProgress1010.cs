/*
 * Snapshots a square game for saving. GetGameProgress first takes the block list and score from
 * GetGameProgressBlockListOnly. It then copies each filled board cell's shape index and bomb
 * count, and the board's bomb counter. Empty cells stay null in the saved matrix, and used block
 * slots are dropped, so blockList can be shorter than the offered list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A square game in play: the filled tiles, the offered blocks and the score.
/// </summary>
[System.Serializable]
public class GameProgress1010 {
	public TileData[,] matrix;
	public BlockData[] blockList;
	public int pointsScored;
	public int bombGenerateCount;

	public static GameProgress1010 GetGameProgress (GameController gc) {
		GameProgress1010 gp = GetGameProgressBlockListOnly (gc);
		Board board = gc.board.GetComponent<Board> ();
		// The matrix takes the board's own dimensions, so [i, j] matches matrixFill[i, j].
		gp.matrix = new TileData[board.matrixFill.GetLength (0), board.matrixFill.GetLength (1)];
		for (int i = 0; i < board.matrixFill.GetLength (0); i++) {
			for (int j = 0; j < board.matrixFill.GetLength (1); j++) {
				GameObject tileObj = board.matrixFill[i, j];
				if (tileObj) {
					Tile tile = tileObj.GetComponent<Tile> ();
					TileData tileData = new TileData ();
					tileData.shapeIndex = tile.shapeIndex;
					tileData.bombCount = tile.bombCount;
					gp.matrix[i, j] = tileData;
				}
			}
		}
		gp.bombGenerateCount = board.bombGenerateCount;
		return gp;
	}

	public static GameProgress1010 GetGameProgressBlockListOnly (GameController gc) {
		GameProgress1010 gp = new GameProgress1010 ();
		List<BlockData> blocks = new List<BlockData> ();
		foreach (GameObject blockObj in gc.blockList.GetComponent<BlockList> ().listBlocks) {
			if (blockObj) {
				Block block = blockObj.GetComponent<Block> ();
				BlockData blockData = new BlockData ();
				blockData.matrix = block.renderMatrix;
				blockData.shapeIndex = block.shapeIndex;
				blocks.Add (blockData);
			}
		}
		gp.blockList = blocks.ToArray ();
		// The score comes from the controller, so even a blocks-only snapshot carries it.
		gp.pointsScored = gc.pointsScored;
		return gp;
	}
}
