/*
 * Advances from the intro through SceneTransition: it resumes at the scene saved in locationScene
 * if one exists, and otherwise goes to the second introduction scene.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Next()
    {
        if (PlayerPrefs.HasKey("locationScene"))
            SceneTransition.instance.LoadScene(PlayerPrefs.GetString("locationScene"));
        else
            SceneTransition.instance.LoadScene("Event0-Introduction2");
    }
}
