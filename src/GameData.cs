/// <summary>
/// What a player keeps between runs. Saved by SaveLoad.
/// </summary>
[System.Serializable]
public class GameData {
	public static GameData sharedGameData;

	public bool isHex;
	public bool isSoundOff;
	public bool isAdmobEnable = true;
	public int numMagicHat = 3;

	// Indexed by board size - 9.
	public int[] bestScoredClassic = new int[2];
	public int[] bestScoredHard = new int[2];
	public int[] bestScoredRotate = new int[2];
	public int[] bestScoredBomb = new int[2];

	public int bestScoredHex;
	public int bestScoredBombHex;
	public int bestScoredRotateHex;

	public static GameData getSharedGamedata () {
		if (sharedGameData == null) {
			return SaveLoad.LoadGame ();
		}
		return sharedGameData;
	}
}
