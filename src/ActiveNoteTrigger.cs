/*
 * Calls ActivateNote on any NoteStar whose collider enters this trigger.
 */
using UnityEngine;

public class ActiveNoteTrigger : MonoBehaviour {

	private void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<NoteStar>())
		{
			other.GetComponent<NoteStar>().ActivateNote();
		}
	}
}
