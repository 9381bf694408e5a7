/*
 * After TriggerSpecialEvent locks input, waits until no text is being written. It then loads
 * levelToLoad once and saves the current scene name as CameFromLevel.
 */
using UnityEngine;

public class LoadSceneAfterSpeech : MonoBehaviour
{
    public bool eventTriggered;
    public bool sceneCalled;
    public string levelToLoad;

    public void TriggerSpecialEvent()
    {
        PlayerBehaviour.instance.inputEnabled = false;
        eventTriggered = true;
    }

    void Update()
    {
        if (eventTriggered && !InteractionTextController.instance.isWritingString && !sceneCalled)
        {
            SceneTransition.instance.LoadScene(levelToLoad);
            PlayerPrefs.SetString("CameFromLevel", Application.loadedLevelName);
            sceneCalled = true;
        }
    }
}
