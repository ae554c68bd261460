/// <summary>
/// One hex block as saved: its N, its cells and its shape index.
/// </summary>
[System.Serializable]
public class BlockDataHex {
	public int N;
	public Hex[] points;
	public int shapeIndex;
}
