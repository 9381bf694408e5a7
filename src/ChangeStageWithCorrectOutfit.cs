/*
 * Each frame, once the saved "gaby_suit" outfit equals requiredOutfit, points the sibling
 * InteractableObject at newLevelToLoad and disables itself.
 */
using UnityEngine;

public class ChangeStageWithCorrectOutfit : MonoBehaviour
{
    public string requiredOutfit;
    public string newLevelToLoad;

	// Update is called once per frame
	void Update ()
    {
        if (requiredOutfit == PlayerPrefs.GetString("gaby_suit"))
        {
            GetComponent<InteractableObject>().levelToLoad = newLevelToLoad;
            this.enabled = false;
        }
	}
}
