/*
 * Drives the title screen popups. It toggles the help and credits screens. Play goes to the resume
 * screen when a saved location exists, or straight to the first story scene otherwise. It also
 * handles the restart confirmation, which clears all PlayerPrefs before loading the intro scene.
 * Most actions send an analytics event with the day suffix.
 */
using UnityEngine;

public class ButtonBehaviors : MonoBehaviour {

    public GameObject helpScreen;
    public GameObject creditsScreen;
    public GameObject resumeGameScreen;
    public GameObject confirmPopupScreen;

    public GameObject playButton;
    public GameObject restartButton;
    public GameObject continueButton;

    public void ToggleHelpScreen()
    {
        if(!helpScreen.activeSelf)
        {
            // The help event is sent only when the screen opens.
            AnaltyicsAutoTracker.HelpEvent("/capa/como-jogar", true);
            helpScreen.SetActive(true);
        }
        else
        {
            helpScreen.SetActive(false);
        }
    }

    public void ToggleCreditsScreen()
    {
        if (!creditsScreen.activeSelf)
        {
            Debug.Log("Turn on");
            creditsScreen.SetActive(true);
            AnaltyicsAutoTracker.PopupEvent("/capa/creditos", true);
        }
        else
        {
            creditsScreen.SetActive(false);
            Debug.Log("Turn offf!");
        }
    }

    public void ShowResumeGameScreen()
    {
        // CheckForSavedGame also calls this method; the cancel event is sent only when the
        // restart popup is closed.
        if (confirmPopupScreen.activeSelf)
        {
            AnaltyicsAutoTracker.ButtonEvent("/jogar/recomecar/cancelar", true);
        }
        // Hides Play so that only the resume choices remain visible.
        playButton.SetActive(false);
        confirmPopupScreen.SetActive(false);
        resumeGameScreen.SetActive(true);
        
    }

    public void ShowConfirmPopup()
    {
        // When a player exists the resume screen is left as it is; otherwise it is hidden behind
        // the popup.
        if (PlayerBehaviour.instance)
        {
            confirmPopupScreen.SetActive(true);
        }
        else
        {
            resumeGameScreen.SetActive(false);
            confirmPopupScreen.SetActive(true);
        }
    }

    public void CheckForSavedGame()
    {
        AnaltyicsAutoTracker.ButtonEvent("/jogar", true);
        // locationScene marks saved progress; IntroManager.Next reads the same key to resume.
        if (PlayerPrefs.HasKey("locationScene"))
        {
            ShowResumeGameScreen();
        }
        else
        {
            Application.LoadLevel("Event0-Introduction1");
        }
    }

	public void StartAndResetGame()
	{
        AnaltyicsAutoTracker.SessionEvent("/jogar/recomecar/sim", true);
        // Wipes every saved key, including locationScene, the sound volume and the analytics day
        // counter.
        PlayerPrefs.DeleteAll();
		Application.LoadLevel("Event0-Introduction1");
	}

    public void ClosePopUp()
    {
        resumeGameScreen.SetActive(true);
        confirmPopupScreen.SetActive(false);
    }

    public void StartGame()
    {
        AnaltyicsAutoTracker.SessionEvent("/jogar/continuar", true);
        Application.LoadLevel("Event0-Introduction1");
    }
}
