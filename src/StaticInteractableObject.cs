/*
 * Handles clicks on a scene object. A mouse release whose ray reaches this collider, with nothing
 * in layerMask in front of it, shows the current response. If triggerEvent is set, it first fires
 * TriggerSpecialEvent, but only once.
 */
using UnityEngine;

public class StaticInteractableObject : InteractableObject
{
    public void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit; 
            if (GetComponent<Collider>().Raycast(ray, out hit, 1E8f) && !Physics.Raycast(ray, hit.distance - .01f, layerMask))
            {
                HandleClick();
            }
        }
    }

    public void HandleClick()
    {
        if (triggerEvent)
        {
            gameObject.SendMessage("TriggerSpecialEvent", SendMessageOptions.RequireReceiver);
            triggerEvent = false;
        }
        InteractionTextController.instance.DisplayText(objectResponses[currentResponsePosition], talksDuringAnimation);
        CycleResponses();
    }
}
