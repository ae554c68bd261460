/*
 * Snapshots a hex game for saving. Each filled cell of the hex matrix becomes a TileData with its
 * shape index and bomb count, while empty cells stay null. Each offered block that still exists is
 * stored with its N, cells and shape index. The score and the board's bomb counter complete the
 * snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hex game in play: the filled tiles (at [q + 4, r + 4]), the offered blocks and the score.
/// </summary>
[System.Serializable]
public class GameProgressHex {
	public TileData[,] matrix;
	public BlockDataHex[] blockList;
	public int pointsScored;
	public int bombGenerateCount;

	public static GameProgressHex GetGameProgress (GameControllerHex gc) {
		GameProgressHex gp = new GameProgressHex ();
		BoardHex board = gc.board.GetComponent<BoardHex> ();
		gp.matrix = new TileData[board.hexMatrixFill.GetLength (0), board.hexMatrixFill.GetLength (1)];
		for (int i = 0; i < board.hexMatrixFill.GetLength (0); i++) {
			for (int j = 0; j < board.hexMatrixFill.GetLength (1); j++) {
				GameObject tileObj = board.hexMatrixFill[i, j];
				if (tileObj) {
					TileHex tile = tileObj.GetComponent<TileHex> ();
					TileData tileData = new TileData ();
					tileData.shapeIndex = tile.shapeIndex;
					tileData.bombCount = tile.bombCount;
					gp.matrix[i, j] = tileData;
				}
			}
		}

		List<BlockDataHex> blocks = new List<BlockDataHex> ();
		// Used slots hold no object and are skipped, so the saved list can be shorter than the
		// offered one.
		foreach (GameObject blockObj in gc.blockList.GetComponent<BlockListHex> ().listBlocks) {
			if (blockObj) {
				BlockInfo info = blockObj.GetComponent<BlockHex> ().blockInfo;
				BlockDataHex blockData = new BlockDataHex ();
				blockData.N = info.N;
				blockData.points = info.points;
				blockData.shapeIndex = info.shapeIndex;
				blocks.Add (blockData);
			}
		}
		gp.blockList = blocks.ToArray ();
		gp.pointsScored = gc.pointsScored;
		gp.bombGenerateCount = board.bombGenerateCount;
		return gp;
	}
}
