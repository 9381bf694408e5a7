/*
 * Loads the scene named by miniGame directly, without going through SceneTransition.
 */
using UnityEngine;

public class MiniGameCaller : ClickableTool
{
    public string miniGame = "LakeJump";

    public void CallMinigame()
    {
        Application.LoadLevel(miniGame);
    }
}
