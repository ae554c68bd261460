/// <summary>
/// A serializable record of one tile: its shape index and its bomb count.
/// </summary>
[System.Serializable]
public class TileData {
	public int shapeIndex;
	public int bombCount;
}
