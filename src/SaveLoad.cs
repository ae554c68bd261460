using UnityEngine;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Saves GameData in Application.persistentDataPath. WriteFile and ReadFile serve SaveLoadProgress too.
/// </summary>
public class SaveLoad {
	const string fileName = "gameData.json";

	public static void SaveGame () {
		WriteFile (fileName, GameData.getSharedGamedata ());
	}

	/// <summary>
	/// Reads the saved GameData afresh (a new one when there is none) and makes it the shared one.
	/// </summary>
	public static GameData LoadGame () {
		GameData.sharedGameData = ReadFile<GameData> (fileName);
		return GameData.sharedGameData;
	}

	public static void WriteFile (string name, object data) {
		File.WriteAllText (Path.Combine (Application.persistentDataPath, name), JsonConvert.SerializeObject (data));
	}

	public static T ReadFile<T> (string name) where T : new() {
		string path = Path.Combine (Application.persistentDataPath, name);
		if (!File.Exists (path)) {
			return new T ();
		}
		return JsonConvert.DeserializeObject<T> (File.ReadAllText (path));
	}
}
