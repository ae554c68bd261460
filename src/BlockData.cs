/// <summary>
/// One square block as saved: its tile matrix and its shape index.
/// </summary>
[System.Serializable]
public class BlockData {
	public int[,] matrix;
	public int shapeIndex;
}
