/*
 * Shows speech as typed text. DisplayText resets all state and starts the talker's animation, then
 * Update reveals one letter per timePerLetter seconds. When the text is all shown, EndWriting
 * stops the talking, gives input back or sends messageOnEnd to the player if asked, and restarts
 * the timer so Clear empties the box timeToClear seconds later. The two DisplayTextAnd methods set
 * their flag after calling DisplayText, because DisplayText resets both flags.
 */
using UnityEngine;

/// <summary>
/// The speech box. Text is typed out letter by letter while the talker's animator talks; when it
/// ends, the player may get input back or a message, and the finished text is cleared after
/// timeToClear seconds.
/// </summary>
public class InteractionTextController : MonoBehaviour {

	public static InteractionTextController instance;

	public tk2dTextMesh textField;
	public GameObject textBG;
	public bool isWritingString;

	public float timePerLetter = 0.03f;
	public float timeToClear = 3f;

	private string currentString = string.Empty;
	private int lettersShown;
	private float currentTime;
	private tk2dSpriteAnimator talker;
	private bool unlockPlayerOnEnd;
	private string messageOnEnd;

	void Awake () {
		instance = this;
	}

	public void DisplayText(string text, tk2dSpriteAnimator talker = null){
		// This runs before talker is replaced, so the previous talker is the one stopped.
		StopTalking();
		currentString = text;
		lettersShown = 0;
		currentTime = 0;
		unlockPlayerOnEnd = false;
		messageOnEnd = null;
		this.talker = talker;
		isWritingString = true;
		textBG.SetActive(true);
		ShowLetters();

		// Without a talker of its own, the line is the player's.
		if(talker == null || (PlayerBehaviour.instance && talker == PlayerBehaviour.instance.anim)){
			if(PlayerBehaviour.instance){
				PlayerBehaviour.instance.PlayTalk();
			}
		} else {
			talker.TryPlay("Talking");
		}
	}

	public void DisplayTextAndUnlockPlayer(string text, tk2dSpriteAnimator talker = null){
		DisplayText(text, talker);
		unlockPlayerOnEnd = true;
	}

	public void DisplayTextAndSendMessage(string text, tk2dSpriteAnimator talker, string message){
		DisplayText(text, talker);
		messageOnEnd = message;
	}

	public void ForceAllTextToCurrent(){
		// EndWriting's guard makes a call after the writing has already ended do nothing more.
		lettersShown = currentString.Length;
		ShowLetters();
		EndWriting();
	}

	public void Clear(){
		StopTalking();
		isWritingString = false;
		currentString = string.Empty;
		lettersShown = 0;
		ShowLetters();
		textBG.SetActive(false);
	}

	void Update () {
		// The same timer counts time per letter while writing, and time toward clearing once
		// EndWriting has zeroed it.
		currentTime += Time.deltaTime;
		if(isWritingString){
			// Several letters may come in one long frame.
			while(currentTime >= timePerLetter && lettersShown < currentString.Length){
				// Subtracting keeps the remainder: at 0.03 per letter, a 0.1 s frame shows 3
				// letters and carries 0.01.
				currentTime -= timePerLetter;
				lettersShown++;
				ShowLetters();
			}
			if(lettersShown >= currentString.Length){
				EndWriting();
			}
		} else if(currentString != string.Empty && currentTime >= timeToClear){
			Clear();
		}
	}

	void ShowLetters(){
		textField.text = currentString.Substring(0, lettersShown);
		textField.Commit();
	}

	void EndWriting(){
		if(!isWritingString){
			return;
		}
		isWritingString = false;
		currentTime = 0;
		StopTalking();

		if(unlockPlayerOnEnd && PlayerBehaviour.instance){
			PlayerBehaviour.instance.inputEnabled = true;
		}
		if(!string.IsNullOrEmpty(messageOnEnd) && PlayerBehaviour.instance){
			PlayerBehaviour.instance.SendMessage(messageOnEnd);
		}
	}

	void StopTalking(){
		// Matches DisplayText's choice. Another talker goes back to Idle only while a clip with
		// "Talking" in its name plays.
		if(talker == null || (PlayerBehaviour.instance && talker == PlayerBehaviour.instance.anim)){
			if(PlayerBehaviour.instance){
				PlayerBehaviour.instance.StopTalking();
			}
		} else if(talker && talker.CurrentClip != null && talker.CurrentClip.name.Contains("Talking")){
			talker.TryPlay("Idle");
		}
	}
}
