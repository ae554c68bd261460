/// <summary>
/// The game in play of each mode, null when there is none to resume. Saved by SaveLoadProgress.
/// </summary>
[System.Serializable]
public class ProgressData {
	public static ProgressData sharedProgressData;

	// Indexed by board size - 9.
	public GameProgress1010[] progressClassic = new GameProgress1010[2];
	public GameProgress1010[] progressHard = new GameProgress1010[2];
	public GameProgress1010[] progressRotate = new GameProgress1010[2];
	public GameProgress1010[] progressBomb = new GameProgress1010[2];

	public GameProgressHex progressClassicHex;
	public GameProgressHex progressHardHex;
	public GameProgressHex progressRotateHex;
	public GameProgressHex progressBombHex;

	public static ProgressData getSharedProgressData () {
		if (sharedProgressData == null) {
			return SaveLoadProgress.LoadGame ();
		}
		return sharedProgressData;
	}
}
