/*
 * If the saved suit is one of three outfit values, removes the closet object and picks a hair line
 * based on whether the inventory holds "chapinha". Once the scene transition's start effect ends,
 * Update speaks the text and disables itself.
 */
using UnityEngine;

public class EnterSceneText : MonoBehaviour
{
    public string text;
    public tk2dSpriteAnimator talksDuringAnimation;

	// Use this for initialization
	void Start ()
    {
        if (PlayerPrefs.GetString("gaby_suit") == "GreenDress" || 
            PlayerPrefs.GetString("gaby_suit") == "BadHair" || 
            PlayerPrefs.GetString("gaby_suit") == "GreenDressGoodHair")
        {
            Destroy(GameObject.Find("ClosetDressChange"));
            if (InventoryController.instance.ContainsItem("chapinha"))
            {
                text = "Agora o cabelo. Preciso de uma tomada para ligar minha chapinha.";
            }
            else
            {
                text = "Agora o cabelo. Onde guardei minha chapinha?";
            }
        }
	}
	
	void Update ()
    {
        // Runs only once: the text is shown on the first frame on which the start effect is off.
        if (!SceneTransition.instance.startEffect)
        {
            Say();
            this.enabled = false;
        }
	}

    public void Say()
    {
        InteractionTextController.instance.DisplayTextAndUnlockPlayer(text, talksDuringAnimation);
    }
}
