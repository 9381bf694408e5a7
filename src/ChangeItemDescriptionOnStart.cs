/*
 * At start, rewrites the description of one held inventory item, looked up by name, when an
 * inventory controller instance exists.
 */
using UnityEngine;

public class ChangeItemDescriptionOnStart : MonoBehaviour {

	public string itemToChange = "caderno";
	public string newDescription = "o Coronel guarda as chaves para o santuário";
	
	// Use this for initialization
	void Start () {
	
		if(InventoryController.instance){
			int itemIndex = InventoryController.instance.ItemIndex(itemToChange);
			// An index of -1 is treated as item not held, so nothing is changed.
			if(itemIndex != -1){
				InventoryController.instance.heldItems[itemIndex].itemDescription = newDescription;		
			}		
		}
	}
	
	
}
