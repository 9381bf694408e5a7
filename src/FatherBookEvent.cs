/*
 * Drives a scripted moment around a book object. TriggerSpecialEvent locks player input and hides
 * the instructions, then TossBook shows the book and pushes it with a physics force. While the
 * event runs, Update keeps input locked. Once the book is no longer falling fast, Update steps
 * currentAction through two stages: showing a line, then enabling the book's InteractableObject
 * and calling SetDestiantionToPlayer. When the book object is destroyed, the event ends, input and
 * instructions are restored, and the component disables itself.
 */
using UnityEngine;

public class FatherBookEvent : MonoBehaviour
{
    public int currentAction;
    public GameObject fatherBook;
    public bool eventTriggered;

    public void TriggerSpecialEvent()
    {
        PlayerBehaviour.instance.inputEnabled = false;
        
        if (InstructionsManager.instance)
        {
            InstructionsManager.instance.DisableAll();
        }

        TossBook();
    }

    public void TossBook()
    {
        fatherBook.GetComponent<Renderer>().enabled = true;
        fatherBook.GetComponent<Rigidbody>().isKinematic = false;
        // Kinematic is cleared first so that physics applies the force along negative x.
        fatherBook.GetComponent<Rigidbody>().AddForce(-3000, 0, 0);

        eventTriggered = true;
    }

    void Update()
    {
        if (eventTriggered)
        {
            // This is set on every frame while the event runs, so input stays off even if other
            // code turns it back on.
            PlayerBehaviour.instance.inputEnabled = false;
            // A destroyed fatherBook compares as false in Unity, which sends control to the ending
            // branch below.
            if (fatherBook)
            {
                // The steps advance only while the vertical velocity is above -1, so nothing
                // happens while the book is still dropping quickly.
                if (fatherBook.GetComponent<Rigidbody>().velocity.y > -1)
                {
                    if (currentAction == 0)
                    {
                        // Waits for an idle, empty text box so that the line does not cut into
                        // other speech.
                        if (!InteractionTextController.instance.isWritingString && InteractionTextController.instance.textField.text == string.Empty)
                        {
                            InteractionTextController.instance.DisplayText("O caderno do meu pai.");
                            PlayerBehaviour.instance.PlayTalk();
                            PlayerBehaviour.instance.LookToward(fatherBook);
                            currentAction++;
                        }
                    }
                    else if (currentAction == 1)
                    {
                        // Stage 1 waits for the line to finish writing. After stage 2, nothing
                        // more happens until fatherBook is destroyed.
                        if (!InteractionTextController.instance.isWritingString)
                        {
                            InteractableObject interactable = fatherBook.GetComponent<InteractableObject>();
                            interactable.enabled = true;
                            interactable.SetDestiantionToPlayer();
                            currentAction++;
                        }
                    }
                }
            }
            else
            {
                eventTriggered = false;
                this.enabled = false;
                PlayerBehaviour.instance.inputEnabled = true;
                
                if (InstructionsManager.instance)
                {
                    InstructionsManager.instance.EnableAll();
                }
            }
        }
    }
}
