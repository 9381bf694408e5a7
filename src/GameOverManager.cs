using UnityEngine;

/// <summary>
/// Shows a minigame's won or lost result screen with its message.
/// </summary>
public class GameOverManager : MonoBehaviour {

	public static GameOverManager instance;

	public GameObject wonScreen;
	public GameObject lostScreen;
	public tk2dTextMesh wonText;
	public tk2dTextMesh lostText;

	void Awake () {
		instance = this;
	}

	public void PlayGameOver(string message, bool won){
		GameObject screen = won ? wonScreen : lostScreen;
		tk2dTextMesh text = won ? wonText : lostText;
		screen.SetActive(true);
		text.text = message;
		text.Commit();
	}
}
