/*
 * Handles one inventory slot on the HUD. Holding the mouse on the slot past a short delay starts a
 * drag that follows the cursor, a quick click shows the item's description, and releasing a drag
 * tests where the item was dropped. A drop onto the item's usableAt object in the world is checked
 * for distance, outfit and prior item use before the item is applied and removed. A drop onto
 * another slot can combine the two items into a new one through InventoryController. The release
 * checks run before the press handling in the same Update, so the previous frame's isDraging
 * decides which path a mouse-up takes.
 */
using UnityEngine;

public class InventoryButton : MonoBehaviour
{
    public InventoryItem currentItem;
    public Camera hudCamera;
    private Vector3 initialPosition;
    /// <summary>
    /// Time the button has been held over this slot. On release, a value above zero also shows that
    /// the press started here.
    /// </summary>
    public float currentTimeToDrag;
    public bool isDraging;
    public GameObject iventoryImagePrefab;
    /// <summary>
    /// Hold time in seconds before a press becomes a drag; shorter presses count as clicks.
    /// </summary>
    private float timeToDrag = 0.13f;

    public string sayIfWrongOutfit = "Preciso me vestir primeiro.";

	// Use this for initialization
	void Start ()
    {
        hudCamera = GameObject.Find("HUDCamera").GetComponent<Camera>();
        // The slot position is captured once here. Every finished or failed drag snaps back to it.
        initialPosition = transform.position;
	}

    public void Update()
    {
        // Empty slots ignore all input.
        if (currentItem.itemName != string.Empty)
        {
            if (isDraging)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    //Verify targeted item on scenery
                    if (currentItem.usableAt != string.Empty && GameObject.Find(currentItem.usableAt))
                    {
                        // Casts from the main camera, because the target lives in the scene rather
                        // than on the HUD.
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit; 
                        // The drop counts if the ray hits usableAt's collider or, for items that
                        // can be used on oneself, the SelfUsageItemCollider object. The range of
                        // 1E8 is effectively unlimited.
                        if (GameObject.Find(currentItem.usableAt).GetComponent<Collider>().Raycast(ray, out hit, 1E8f) || 
                            (currentItem.canUseInSelf && GameObject.Find("SelfUsageItemCollider").GetComponent<Collider>().Raycast(ray, out hit, 1E8f)))
                        {
                            // Distance is measured between usableAt and the player, not from the
                            // drop point: a minDistanceToUse of 2 rejects a target 2.5 units from
                            // the player.
                            if (Vector3.Distance(GameObject.Find(currentItem.usableAt).transform.position, PlayerBehaviour.instance.transform.position) <= currentItem.minDistanceToUse)
                            {
                                //Verify if outfit is required and correct
                                if (currentItem.requiresOutfit && PlayerBehaviour.instance.currentOutifit != currentItem.outfitName)
                                {
                                    // For the wrong outfit, the item returns to its slot, the
                                    // player stops, and nothing is consumed.
                                    InteractionTextController.instance.DisplayTextAndUnlockPlayer(sayIfWrongOutfit);
                                    transform.position = initialPosition;
                                    isDraging = false;
                                    if(PlayerBehaviour.instance)
                                    {
                                        PlayerBehaviour.instance.StopMovement();
                                    }
                                }
                                //Verify if a certain item should be used before
                                else if(currentItem.requiresPriorItemUsage && PlayerPrefs.GetInt(currentItem.requiredItemName) != 1)
                                {
                                    // The order check needs the PlayerPrefs int under
                                    // requiredItemName to be 1. A failed attempt is recorded under
                                    // "HasUsedWrongItem" plus the item name, and the item stays in
                                    // the inventory.
                                    transform.position = initialPosition;
                                    isDraging = false;
                                    InteractionTextController.instance.DisplayTextAndUnlockPlayer(currentItem.textForWrongItemOrder);
                                    PlayerPrefs.SetInt("HasUsedWrongItem"+currentItem.itemName, 1);
                                }

                                else
                                {
                                    //If used on an unlockable object
                                    if (GameObject.Find(currentItem.usableAt).GetComponent<UnlockableBehaviour>())
                                    {
                                        // Enables every UnlockableBehaviour on the target and its
                                        // children, then locks player input.
                                        foreach (UnlockableBehaviour component in GameObject.Find(currentItem.usableAt).GetComponentsInChildren<UnlockableBehaviour>())
                                        {
                                            component.enabled = true;
                                        }
                                        PlayerBehaviour.instance.inputEnabled = false;
                                    }

                                    if (currentItem.sayAfterItemUsed != string.Empty)
                                    {
                                        // Manager tracker support
                                        if (!string.IsNullOrEmpty(currentItem.tagOnUsed))
                                        {
											AnaltyicsAutoTracker.UseItemEvent(currentItem.tagOnUsed, currentItem.appendDay_tag);
                                        }

                                        // When lockAfterItemUsage is set, the plain DisplayText
                                        // call is used instead of this class's unlocking helper.
                                        if (!currentItem.lockAfterItemUsage)
                                        {
                                            DisplayText(currentItem.sayAfterItemUsed);
                                        }
                                        else
                                        {
                                            InteractionTextController.instance.DisplayText(currentItem.sayAfterItemUsed);
                                        }
                                    }

                                    //Called if the a certain item should call an extra state (the interactable beahviour on not the one selected)
                                    if(currentItem.hasInteractiveStateToOpen && GameObject.Find(currentItem.objectToCallState).GetComponent<InteractableStateObject>())
                                    {
                                        // The state is opened on objectToCallState, which can be a
                                        // different object from usableAt.
                                        GameObject.Find(currentItem.objectToCallState).GetComponent<InteractableStateObject>().isOpen = true;
                                    }

                                    //Places the newly used usable item prefab on stage
                                    if (!currentItem.destroyOnUse)
                                    {
                                        // An item that is not consumed leaves a copy at the
                                        // target's position, named and drawn with spriteName.
                                        GameObject placedItem = (GameObject)Instantiate(iventoryImagePrefab, GameObject.Find(currentItem.usableAt).transform.position, Quaternion.identity);
                                        placedItem.name = currentItem.spriteName;
                                        placedItem.GetComponent<tk2dSprite>().SetSprite(currentItem.spriteName);
                                        isDraging = false;
                                    }

                                    // The item leaves the inventory on every successful use,
                                    // whether or not a copy was placed.
                                    InventoryController.instance.RemoveItem(currentItem.itemName);
                                    transform.position = initialPosition;
                                    isDraging = false;
                                }
                            }
                            else
                            {
                                // Too-far drops are tracked under the item's tag with a "-longe"
                                // suffix.
                                AnaltyicsAutoTracker.UseItemEvent(currentItem.tagOnUsed + "-longe");
                                // When the player is too far, the text is shown, the item returns
                                // and movement stops, with nothing consumed.
                                InteractionTextController.instance.DisplayTextAndUnlockPlayer("Estou muito longe pra poder fazer isso.");
                                transform.position = initialPosition;
                                isDraging = false;
                                if(PlayerBehaviour.instance)
                                {
                                    PlayerBehaviour.instance.StopMovement();
                                }
                            }
                        }
                    }

                    //Verify if the item should be combined with others
                    if (currentItem.isUsedForCombination)
                    {
                        // This runs after the world check, whatever its result. Moving this slot
                        // to Ignore Raycast lets the HUD ray below hit the slot underneath instead
                        // of the dragged one. The layer is restored to Hud afterwards.
                        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

                        //Verify targeted item in hud
                        Ray ray = hudCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                        {
                            InventoryButton otherItemButton = hit.collider.gameObject.GetComponent<InventoryButton>();

                            // A combination needs the other slot's itemID to equal combinesWithID.
                            // Both items are then removed, and the item named by itemToGive is
                            // added in their place.
                            if (otherItemButton && otherItemButton.currentItem.itemID == currentItem.combinesWithID)
                            {
                                transform.position = initialPosition;
                                isDraging = false;
                                DisplayText(currentItem.sayAfterItemUsed);
                                InventoryController.instance.RemoveItem(currentItem.itemName);
                                InventoryController.instance.RemoveItem(otherItemButton.currentItem.itemName);

                                InventoryController.instance.AddItem(InventoryController.instance.GetDettachbleItemByName(currentItem.itemToGive));
								// Manager tracker support
								if (!string.IsNullOrEmpty(currentItem.tagOnUsed))
								{
									AnaltyicsAutoTracker.UseItemEvent(currentItem.tagOnUsed, currentItem.appendDay_tag);
								}
                            }
                        }

                        gameObject.layer = LayerMask.NameToLayer("Hud");
                    }
                }
            }

            if (PlayerBehaviour.instance && PlayerBehaviour.instance.inputEnabled)
            {
                if (Input.GetMouseButton(0))
                {
                    //Verify if its dragin another item
                    if (!InventoryController.instance.IsDragingItem())
                    {
                        // The press must be over this slot's collider. Each frame held adds to the
                        // timer; past 0.13 s, the drag starts and the timer resets.
                        Ray ray = hudCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (GetComponent<Collider>().Raycast(ray, out hit, 1E8f))
                        {
                            currentTimeToDrag += Time.deltaTime;
                            if (currentTimeToDrag > timeToDrag)
                            {
                                isDraging = true;
                                currentTimeToDrag = 0;
                            }
                        }
                    }

                    //Drag item
                    if (isDraging)
                    {
                        // Follows the cursor in HUD world space while keeping the slot's own z.
                        Vector3 mousePosition = hudCamera.ScreenToWorldPoint(Input.mousePosition);
                        transform.position = new Vector3(mousePosition.x, mousePosition.y, transform.position.z);
                    }
                }

                else if (Input.GetMouseButtonUp(0))
                {
                    // Catches drags that no drop check above ended, such as a drop that hit
                    // nothing, and returns the slot to its place.
                    if (isDraging)
                    {
                        transform.position = initialPosition;
                        isDraging = false;
                    }
                    else
                    {
                        Ray ray = hudCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        // Only a press that began on this slot counts. The second ray, shortened by
                        // 0.01, rejects clicks where another collider sits in front of this slot.
                        if (currentTimeToDrag > 0 && GetComponent<Collider>().Raycast(ray, out hit, 1E8f) && !Physics.Raycast(ray, hit.distance - .01f))
                        {
                            // Manager tracker support
                            if (currentItem.itemDescription != "An Item")
                            {
								// Items whose description is the literal "An Item" show no text
								// and send no event.
								AnaltyicsAutoTracker.TipEvent("/" + currentItem.itemName);
                                DisplayText(currentItem.itemDescription);
                                PlayClickSound();
                            }

                            // Clicking "lamparina_acesa" lights the lamp only in the sanctuary
                            // scene.
                            CheckIfLightLamp();

                            // Detachable items are swapped on click: the slot's item is removed
                            // and replaced by the one named itemToGive.
                            if (currentItem.dettachbleItem)
                            {
                                PlayClickSound();
                                InventoryController.instance.RemoveItem(currentItem.itemName);
                                InventoryController.instance.AddItem(InventoryController.instance.GetDettachbleItemByName(currentItem.itemToGive));    
                            }
                        }

                        // Cleared on every release that is not a drag, so the next click needs a
                        // fresh press on this slot.
                        currentTimeToDrag = 0;
                    }
                }
            }
        }
    }

    private void CheckIfLightLamp()
    {
        //Lighting lamparina item
        if (currentItem.itemName == "lamparina_acesa" && Application.loadedLevelName == "Game5-StaticAdventureSanctuary")
        {
            PlayerBehaviour.instance.LightLamp();
        }
    }

    public void PlayClickSound()
    {
        // A sound plays only when a HelperSoundController instance exists.
        if (HelperSoundController.instance)
        {
            HelperSoundController.PlaySound(HelperSoundController.ClibLib.ClipID.CLICK);
        }
    }

    /// <summary>
    /// This helper also unlocks the player. It is used for descriptions and for the results of use
    /// or combination.
    /// </summary>
    public void DisplayText(string text)
    {
        InteractionTextController.instance.DisplayTextAndUnlockPlayer(text);
    }
}
