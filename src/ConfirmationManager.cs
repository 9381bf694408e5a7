using UnityEngine;

/// <summary>
/// Yes/no popup: Yes sends the stored message to the stored target, No only hides the popup.
/// </summary>
public class ConfirmationManager : MonoBehaviour {

	public static ConfirmationManager instance;
	public GameObject popup;

	private GameObject target;
	private string message;

	void Awake () {
		instance = this;
	}

	public void SetParametersAndShowConfirmation(GameObject target, string message){
		this.target = target;
		this.message = message;
		popup.SetActive(true);
	}

	public void Yes(){
		popup.SetActive(false);
		target.SendMessage(message);
	}

	public void No(){
		popup.SetActive(false);
	}
}
