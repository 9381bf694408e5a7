/*
 * Draws an on-screen button that deletes all PlayerPrefs, empties the game-state inventory list
 * and saves both inventory and data again.
 */
using UnityEngine;

public class CleanPrefs : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(GUI.Button(new Rect(20, 20, 150, 30), "Limpar PlayerPrefs")){
			PlayerPrefs.DeleteAll();
			GameSateData.instance.myData.manage.iventory.Clear();
			GameSateData.instance.SaveInventory();
			GameSateData.instance.SaveData();
		}
	}
}
