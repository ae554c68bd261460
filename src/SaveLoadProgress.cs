/// <summary>
/// Saves ProgressData in Application.persistentDataPath.
/// </summary>
public class SaveLoadProgress {
	const string fileName = "progressData.json";

	public static void SaveGame () {
		SaveLoad.WriteFile (fileName, ProgressData.getSharedProgressData ());
	}

	/// <summary>
	/// Reads the saved ProgressData afresh (a new one when there is none) and makes it the shared one.
	/// </summary>
	public static ProgressData LoadGame () {
		ProgressData.sharedProgressData = SaveLoad.ReadFile<ProgressData> (fileName);
		return ProgressData.sharedProgressData;
	}
}
