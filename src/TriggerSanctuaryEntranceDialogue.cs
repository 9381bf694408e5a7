/*
 * Removes itself at start once both saved sanctuary flags are 1. Otherwise, when the player stands
 * in the trigger holding itemName with the door flag set, it locks and stops the player, enables
 * the target's script, and destroys itself so this happens once.
 */
using UnityEngine;

public class TriggerSanctuaryEntranceDialogue : MonoBehaviour
{

    public SpeakingClikableEvents target;
    public string itemName = "lamparina_acesa";

    void Start()
    {
        if (PlayerPrefs.GetInt("SanctuaryEntrance") == 1 && PlayerPrefs.GetInt("SanctuaryDoorOpened") == 1)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerBehaviour>() && InventoryController.instance.ContainsItem(itemName) && PlayerPrefs.GetInt("SanctuaryDoorOpened") == 1)
        {
            PlayerBehaviour.instance.inputEnabled = false;
            PlayerBehaviour.instance.StopMovement();
            target.enabled = true;
            Destroy(this.gameObject);
        }
    }
}
