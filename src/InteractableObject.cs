/*
 * Handles clicks on a scene object the player can walk to and interact with. With a
 * PlayerBehaviour present, a mouse release over this collider interacts at once if the player is
 * within minDistance, or else queues a walk that Update completes on arrival. Without one, any hit
 * interacts immediately. CheckIfLoadScene either loads levelToLoad or calls HandleClick, which
 * checks the outfit, gives the item, sends messages, shows text with analytics tags, triggers
 * events and advances the rotating response index. Start disables or removes the object when saved
 * state shows its item was already taken.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class InteractableObject : MonoBehaviour
{
    /// <summary>
    /// Lines shown in turn, one per interaction, picked by currentResponsePosition.
    /// </summary>
    public List<string> objectResponses;
    public bool changePhraseIfGotItem;
    public bool changePhraseIfDressedAs;
    public string itemToChangePhrase = string.Empty;
    public string outfitToChangePhrase = "BadHair";
    public string newPhrase = string.Empty;
    /// <summary>
    /// Shared index into objectResponses and objectResponses_tags; CycleResponses wraps it to 0
    /// after the last response.
    /// </summary>
    public int currentResponsePosition;
    public bool giveItem;
    public InventoryItem itemToGive;
    public float minDistance = 40;
    /// <summary>
    /// Set when a walk toward this object is queued; cleared on arrival or when a later click on it
    /// is blocked.
    /// </summary>
    public bool wasClicked;
    public bool triggerEvent;
    public bool destroyOnPick;
    public bool requiresOutfit;
    public string outfitName;
    public string wrongOutfitMessage;
    public bool sendMessageOnReach;
    public bool sendMessageOnTextEnd;
    public GameObject target;
    public string message;
    public bool talkAfterSendMessage = true;
    public bool unlockOnInteractionEnd = true;
    public string levelToLoad = "StaticAdventureMap";
    public bool lockPlayer;
    public bool loadSceneOnReach;
    public bool requiresConfirmation;
    public tk2dSpriteAnimator talksDuringAnimation;
    public GameObject[] objectToDestroyOnPick;
    /// <summary>
    /// Bitmask built in Start from IOlayerMask, used to find other interactables lying in front of
    /// this one on the click ray.
    /// </summary>
    protected LayerMask layerMask;
    public string IOlayerMask = "InteractbleObject";

    /// <summary>
    /// Analytics tag matched by index to objectResponses; its type chooses which tracker call
    /// HandleClick makes for that response.
    /// </summary>
    [System.Serializable]
	public class ObjectsInteractTagData
    {
        public enum Type {
            SCEN,
            TAKE,
            USE,
			USE_FAIL
        }
        public Type type;
		public string tag;
		public bool appendDays = false;

    }
	/// <summary>
	/// May be shorter than objectResponses; responses past its end send no analytics.
	/// </summary>
	public List<ObjectsInteractTagData> objectResponses_tags = new List<ObjectsInteractTagData>();
 
    void Start()
    {        
        // E.g. a layer at index 9 gives 1 << 9 = 512, a mask with only that layer. An unknown name
        // returns -1, and C# masks the shift count, so the mask becomes bit 31.
        int layer = LayerMask.NameToLayer(IOlayerMask);
        layerMask = 1 << layer;

        // Item already in the inventory: this script stops updating, but the object stays in the
        // scene.
        if (giveItem && InventoryController.instance && InventoryController.instance.ContainsItem(itemToGive.itemName))
        {
            this.enabled = false;
        }

        // A saved value of 1 under the item's name marks it as taken in an earlier session, so the
        // object is removed.
        if (PlayerPrefs.GetInt(itemToGive.itemName) == 1 && giveItem)
        {
            Destroy(this.gameObject);
        }

        if (destroyOnPick && InventoryController.instance.ContainsItem(itemToGive.itemName))
        {
            Destroy(this.gameObject);
        }

        // Holding the item named by itemToGive.itemToGive also removes a combination item's source
        // object.
        if (itemToGive.isUsedForCombination && InventoryController.instance.ContainsItem(itemToGive.itemToGive))
        {
            Destroy(gameObject);
        }
    }

    public void Update()
    {
        //if using mouse controls
        if (PlayerBehaviour.instance)
        {
            // Increased this range because sometimes, depending on the rig placement, this raytrace fails for some reason..
            // This was happening a lot with InteractableObjects on the bottom border of Screen

            if (Input.GetMouseButtonUp(0) && PlayerBehaviour.instance.inputEnabled && !InventoryController.instance.IsDragingItem() && !InstructionsManager.instance.infoScreen.activeSelf && !OnHudButton())
            {
                // Clicks count only on button release, and only while input is enabled, no item is
                // being dragged, the info screen is hidden and the pointer is not over a HUD
                // collider.
                Ray rray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rHit;

                // Tests the ray against this collider alone, to get the distance where it is hit.
                if (this.GetComponent<Collider>().Raycast(rray, out rHit, 100000000))
                {
                    // A second ray against the interactable layer, stopped 0.01 short of that hit,
                    // finds another interactable in front; only an unobstructed click counts. E.g.
                    // a hit at distance 12 is checked from 0 to 11.99.
                    if (!Physics.Raycast(rray, rHit.distance - 0.01f, layerMask))
                    {
                        // Within reach the interaction runs now; otherwise the player walks there
                        // and the wasClicked block below finishes it on arrival.
                        if (Vector3.Distance(PlayerBehaviour.instance.transform.position, this.transform.position) < minDistance)
                        {
                            CheckIfLoadScene();

                            PlayClickSound();
                        }
                        else
                        {
                            SetDestiantionToPlayer();

                            PlayClickSound();
                        }
                    }
                    else
                    {
                        // A blocked click cancels a pending walk to this object. headingTowards is
                        // cleared only if it still points here, so another object's walk is kept.
                        wasClicked = false;

                        if (PlayerBehaviour.instance.headingTowards == this.gameObject)
                        {
                            PlayerBehaviour.instance.headingTowards = null;
                        }
                    }
                }
            }



            if (wasClicked)
            {
                // After the walk, the interaction fires once on arrival, only while this object is
                // still the one being walked toward.
                if (Vector3.Distance(PlayerBehaviour.instance.transform.position, this.transform.position) < minDistance && PlayerBehaviour.instance.headingTowards == this.gameObject)
                {
                    CheckIfLoadScene();

                    wasClicked = false;
                    if (PlayerBehaviour.instance.headingTowards == this.gameObject)
                    {
                        PlayerBehaviour.instance.StopMovement();
                    }
                }
            }
        }
        else
        {
            // Without a player, every release over the collider interacts straight away, with none
            // of the input, HUD or obstruction checks.
            if (Input.GetMouseButtonUp(0))
            {
                Ray rray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit rHit;

                if (this.GetComponent<Collider>().Raycast(rray, out rHit, 100000000))
                {
                    HandleClick();
                    PlayClickSound();
                }
            }
        }
    }

    /// <summary>
    /// True when a ray from the camera named HUDCamera hits a collider; without that camera it is
    /// false. Update uses it to ignore world clicks that land on HUD elements.
    /// </summary>
    bool OnHudButton()
    {
        Camera cam = null;

        if (GameObject.Find("HUDCamera"))
        {
            cam = GameObject.Find("HUDCamera").GetComponent<Camera>();
        }

        if (cam)
        {
           
            Ray rray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(rray, Mathf.Infinity))
            {
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Loads levelToLoad only when loadSceneOnReach is set and the outfit check passes; a failed
    /// outfit check falls through to HandleClick, which shows wrongOutfitMessage.
    /// </summary>
    void CheckIfLoadScene()
    {
        if (loadSceneOnReach)
        {
            // Contains is a substring test, so the saved outfit passes if it appears anywhere
            // inside outfitName.
            if (requiresOutfit && !outfitName.Contains(PlayerPrefs.GetString("gaby_suit")))
            {
                HandleClick();
            }
            else
            {
                SceneTransition.instance.LoadScene(levelToLoad);
            }
        }
        else
        {
            HandleClick();
        }
    }

    /// <summary>
    /// Queues a walk to this object and marks it pending; the arrival check in Update also requires
    /// headingTowards to be this object.
    /// </summary>
    public void SetDestiantionToPlayer()
    {
        PlayerBehaviour.instance.InsertDestination(this.transform.position, this.gameObject);
        wasClicked = true;
    }

    /// <summary>
    /// Runs one interaction. The player turns toward the collider's horizontal center. If the
    /// outfit check passes, the steps run in order: lock input, schedule destruction, send the
    /// message, destroy linked objects, give the item, show text with its analytics tag, trigger
    /// the event, and advance the response index. A failed check only shows wrongOutfitMessage.
    /// </summary>
    public void HandleClick()
    {
        //track interact with
        PlayerPrefs.SetInt("HasInteractedWith" + this.name, 1);

        if (PlayerBehaviour.instance)
        {
            PlayerBehaviour.instance.LookTowardDirection(this.GetComponent<Collider>().bounds.center.x);
        }
        
        
        if ((requiresOutfit && outfitName.Contains(PlayerPrefs.GetString("gaby_suit"))) || !requiresOutfit)
        {
            if (lockPlayer && PlayerBehaviour.instance)
            {
                PlayerBehaviour.instance.inputEnabled = false;
            }

            if (destroyOnPick)
            {
                // The object stays for 0.5 s; disabling the script at once stops Update from
                // taking more clicks during that time.
                Destroy(this.gameObject, 0.5f);
                this.enabled = false;
            }

            if (sendMessageOnReach)
            {
                // With no target set, the message goes to the player object instead.
                if (!target)
                {
                    if (PlayerBehaviour.instance)
                    {
                        PlayerBehaviour.instance.SendMessage(message);
                    }
                }
                else
                {
                    target.SendMessage(message);
                }
            }

            if (objectToDestroyOnPick != null && objectToDestroyOnPick.Length > 0)
            {
                for (int i = 0, maxI = objectToDestroyOnPick.Length; i < maxI; i++)
                {
                    Destroy(objectToDestroyOnPick[i]);
                }
                // Nulling the array limits these destructions to the first interaction.
                objectToDestroyOnPick = null;
            }

            // Giving happens once: the flag is cleared and the collider disabled, so Update's
            // raycasts no longer hit it. A Rigidbody, if present, is made kinematic so physics
            // stops moving it.
            if (giveItem && !InventoryController.instance.ContainsItem(itemToGive.itemName))
            {
                PlayerBehaviour.instance.Pick(itemToGive.pickOnUp);

                InventoryController.instance.AddItem(itemToGive);
                giveItem = false;

                GetComponent<Collider>().enabled = false;
                if (GetComponent<Rigidbody>())
                    GetComponent<Rigidbody>().isKinematic = true;
            }

            // Text is shown when no message was sent, or when one was sent and
            // talkAfterSendMessage is also set.
            if (talkAfterSendMessage && sendMessageOnReach || !sendMessageOnReach)
            {
                // The alternate phrase replaces the rotating responses when the player holds
                // itemToChangePhrase (in the inventory or saved as 1), or is wearing
                // outfitToChangePhrase.
                if (changePhraseIfGotItem && (InventoryController.instance.ContainsItem(itemToChangePhrase) || PlayerPrefs.GetInt(itemToChangePhrase) == 1)
                    || changePhraseIfDressedAs && PlayerPrefs.GetString("gaby_suit") == outfitToChangePhrase)
                {
                    InteractionTextController.instance.DisplayTextAndUnlockPlayer(newPhrase, talksDuringAnimation);
                }
                else if (objectResponses.Count > 0)
                {
                    //handle message sending
                    if (sendMessageOnTextEnd)
                    {
                        // Branch order picks the display call: sendMessageOnTextEnd comes first
                        // and passes message with the text; lockPlayer without
                        // unlockOnInteractionEnd uses plain DisplayText; every other case uses
                        // DisplayTextAndUnlockPlayer.
                        InteractionTextController.instance.DisplayTextAndSendMessage(objectResponses[currentResponsePosition], talksDuringAnimation, message);
                    }
                    else if (lockPlayer && !unlockOnInteractionEnd)
                    {
                        InteractionTextController.instance.DisplayText(objectResponses[currentResponsePosition], talksDuringAnimation);
                    }
                    else
                    {
                        InteractionTextController.instance.DisplayTextAndUnlockPlayer(objectResponses[currentResponsePosition], talksDuringAnimation);
                    }

					// The bounds check lets the tag list be shorter than the responses. The index
					// is still the one just displayed, because CycleResponses runs later.
					if(currentResponsePosition < objectResponses_tags.Count)
					{
                        switch (objectResponses_tags[currentResponsePosition].type)
                        {
                            case ObjectsInteractTagData.Type.SCEN: 
                            {
                                AnaltyicsAutoTracker.ScenarioEvent(objectResponses_tags[currentResponsePosition].tag, objectResponses_tags[currentResponsePosition].appendDays, true);
                            }
                            break;
                            case ObjectsInteractTagData.Type.TAKE: 
                            {
                                AnaltyicsAutoTracker.TakeItemEvent(objectResponses_tags[currentResponsePosition].tag, objectResponses_tags[currentResponsePosition].appendDays, true);
                            }
                            break;
                            case ObjectsInteractTagData.Type.USE: 
                            {
                                AnaltyicsAutoTracker.UseItemEvent(objectResponses_tags[currentResponsePosition].tag, objectResponses_tags[currentResponsePosition].appendDays, true);
                            }
                            break;
							case ObjectsInteractTagData.Type.USE_FAIL: 
                            {
                                AnaltyicsAutoTracker.UseItemEvent(objectResponses_tags[currentResponsePosition].tag, objectResponses_tags[currentResponsePosition].appendDays, true);
                            }
                            break;
                        }
                    }
				}
            }

            if (triggerEvent)
            {
                // With confirmation required, this object and the method name go to
                // ConfirmationManager, and triggerEvent is left set here. Otherwise the event is
                // sent directly and the flag is cleared.
                if (requiresConfirmation)
                {
                    ConfirmationManager.instance.SetParametersAndShowConfirmation(this.gameObject, "TriggerSpecialEvent");
                }
                else
                {
                    this.gameObject.SendMessage("TriggerSpecialEvent");
                    triggerEvent = false;
                }
            }

            // Runs last, so the text and tag above both used the current index.
            CycleResponses();
        }
        else
        {
            InteractionTextController.instance.DisplayTextAndUnlockPlayer(wrongOutfitMessage, talksDuringAnimation);
        }
    }

    
    public void PlayClickSound()
    {
        if (HelperSoundController.instance)
        {
            HelperSoundController.PlaySound(HelperSoundController.ClibLib.ClipID.CLICK);
        }
    }

    /// <summary>
    /// Advances the index and wraps to 0 after the last response, e.g. with 3 responses: 0, 1, 2,
    /// 0. With no responses Count - 1 is -1, so the index resets to 0.
    /// </summary>
    protected void CycleResponses()
    {
        if (currentResponsePosition < objectResponses.Count - 1)
        {
            currentResponsePosition++;
        }
        else
        {
            currentResponsePosition = 0;
        }
    }
}
