using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The saved game, kept across scene loads and in a file under Application.persistentDataPath,
/// read back when the game starts.
/// </summary>
public class GameSateData : MonoBehaviour {

	[System.Serializable]
	public class Manage {
		public List<InventoryItem> iventory = new List<InventoryItem>();
	}

	[System.Serializable]
	public class GameData {
		public Manage manage = new Manage();
	}

	public static GameSateData instance;
	public GameData myData = new GameData();

	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	private string FilePath {
		get { return Path.Combine(Application.persistentDataPath, "savegame.json"); }
	}

	void Awake () {
		if(instance){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		if(File.Exists(FilePath)){
			myData = JsonSerializer.Deserialize<GameData>(File.ReadAllText(FilePath), options);
		}
	}

	public void SaveInventory(){
		if(InventoryController.instance){
			myData.manage.iventory = InventoryController.instance.heldItems;
		}
	}

	public void SaveData(){
		SaveInventory();
		File.WriteAllText(FilePath, JsonSerializer.Serialize(myData, options));
	}
}
