using UnityEngine;

/// <summary>
/// Serializable data record. Unity stores the public fields by name, so renaming one loses values
/// already set in the inspector.
/// </summary>
[System.Serializable]
public class InventoryItem 
{


	// identifica o item no inventario
	public int itemID;
	public string spriteName = string.Empty;	
	public string itemName = string.Empty;	
	public string itemDescription = string.Empty;
	
    public string sayAfterItemUsed = string.Empty;
    public string outfitName = string.Empty;
	
	//verifica distancia minima do mouse para usar o item
	public float minDistanceToUse = 150.0f;
	
	//verifica se o item pode ser combinado com outro item	
	public int combinesWithID;
	public bool isUsedForCombination;
	
	
	//requer que outro(s) item(s) tenha(m) sido utilizado antes
	public string requiredItemName = string.Empty;
	
	//TEXT SAID IN CASO OF WRONG ITEM ORDER
	public string textForWrongItemOrder = string.Empty;
	
	public string usableAt;
	
	//item can be drag and dropped somewhere?
	public bool pickOnUp = true;
	
	//caso seja aplicado em si mesmo, se existe uma ação especifica
	public bool canUseInSelf;
	
	//apos ser usado, item nao pode mais ser movido
	public bool lockAfterItemUsage;
	//depois de ser usado destroi-se o obj
	public bool destroyOnUse;
	
	//OBJ CAN ANIMATE
	public bool canAnimate = true;
	public float maxAnimationTime = 1.0f;
	
	//STORE IF OBJECT BEENM USED IN HIERARCHY SHOULD EXECUTE OTHER STATES ANIMATION THAN ORIGINAL
	public bool requiresOutfit;
	
	public bool dettachbleItem;
	public string itemToGive;
	
	
	//store animation base scale
	public Vector2 originalScale = Vector2.zero; 
	
	//WHEN CHANGED, FIRST SAVE THE OBJECT, AFTER THAT MODIFY THE LOGIC
	public bool requiresPriorItemUsage;
	
	public bool hasInteractiveStateToOpen;
	public string objectToCallState;
	/// <summary>
	/// animationState and animationTimer are used together with hasInteractiveStateToOpen and
	/// objectToCallState.
	/// </summary>
	public ItemAnimationState animationState;	
	public float animationTimer;	
	public string tagOnUsed;
	public bool appendDay_tag;

}
