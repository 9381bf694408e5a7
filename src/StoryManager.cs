/*
 * Steps through four story images on mouse release, setting the background sprite named after the
 * screen number. A release on the fourth screen loads levelToLoad, unless the transition is
 * already closing.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour {

	public tk2dSprite BG;

	public int currentScreen = 1;
	public string levelToLoad = string.Empty;
	
	void Update () {

		if (Input.GetMouseButtonUp(0) && currentScreen < 4)
        {
			currentScreen++;
			BG.SetSprite(currentScreen.ToString());
		} else if (Input.GetMouseButtonUp(0) && currentScreen == 4 && !SceneTransition.instance.closeEffect) {
			SceneTransition.instance.LoadScene(levelToLoad);
		}
	}
}
