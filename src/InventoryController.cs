using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The held items, shown in order in the HUD slots. An item removed is marked used: the PlayerPrefs
/// int named after it becomes 1.
/// </summary>
public class InventoryController : MonoBehaviour {

	public static InventoryController instance;

	public List<InventoryItem> heldItems = new List<InventoryItem>();

	// Items that other items give: combinations and detached parts.
	public List<InventoryItem> dettachbleItems = new List<InventoryItem>();

	public List<InventoryButton> slots = new List<InventoryButton>();

	void Awake () {
		instance = this;
		if(GameSateData.instance){
			LoadData();
		}
	}

	// The slots show the held items from the next frame on, so a slot's item stays as it was for
	// the rest of the frame that changed it.
	void Update () {
		UpdateSlots();
	}

	public bool ContainsItem(string itemName){
		return ItemIndex(itemName) != -1;
	}

	public int ItemIndex(string itemName){
		for(int i = 0; i < heldItems.Count; i++){
			if(heldItems[i].itemName == itemName){
				return i;
			}
		}
		return -1;
	}

	public void AddItem(InventoryItem item){
		heldItems.Add(item);
	}

	public void RemoveItem(string itemName){
		int index = ItemIndex(itemName);
		if(index != -1){
			heldItems.RemoveAt(index);
		}
		PlayerPrefs.SetInt(itemName, 1);
	}

	public InventoryItem GetDettachbleItemByName(string itemName){
		foreach(InventoryItem item in dettachbleItems){
			if(item.itemName == itemName){
				return item;
			}
		}
		return null;
	}

	public bool IsDragingItem(){
		foreach(InventoryButton slot in slots){
			if(slot.isDraging){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The saved inventory becomes the held one, so saving the game saves it as it is then.
	/// </summary>
	public void LoadData(){
		GameSateData.instance.LoadData();
		heldItems = GameSateData.instance.myData.manage.iventory;
	}

	void UpdateSlots(){
		for(int i = 0; i < slots.Count; i++){
			InventoryItem item = i < heldItems.Count ? heldItems[i] : new InventoryItem();
			slots[i].currentItem = item;
			if(item.itemName != string.Empty){
				slots[i].GetComponent<tk2dSprite>().SetSprite(item.spriteName);
			}
			slots[i].GetComponent<Renderer>().enabled = item.itemName != string.Empty;
		}
	}
}
