using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The saved game, kept across scene loads and in PlayerPrefs under one key, like everything else
/// the game saves, so PlayerPrefs.DeleteAll wipes it too. It is read back when the inventory loads.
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

	private const string saveKey = "GameSateData";
	// The saved text that myData last came from or went to.
	private string savedText;

	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	void Awake () {
		if(instance){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Reads the saved game back only when it changed since it was last read or written, so what
	/// changed in memory since then stays.
	/// </summary>
	public void LoadData(){
		string saved = PlayerPrefs.GetString(saveKey);
		if(saved != savedText){
			myData = saved == string.Empty ? new GameData() : JsonSerializer.Deserialize<GameData>(saved, options);
			savedText = saved;
		}
	}

	public void SaveInventory(){
		if(InventoryController.instance){
			myData.manage.iventory = InventoryController.instance.heldItems;
		}
	}

	public void SaveData(){
		SaveInventory();
		savedText = JsonSerializer.Serialize(myData, options);
		PlayerPrefs.SetString(saveKey, savedText);
	}
}
