/*
 * Drives an object with three visual states (normal, locked and open), each a set of objects to
 * show plus an animation clip. Start marks it open when the saved flag is 1. Whenever no animation
 * is playing, Update holds the open or normal state, so the locked state set by TryInteraction
 * lasts only until its clip ends. Once open, an interaction within reach loads levelToLoad.
 */
using UnityEngine;

public class InteractableStateObject : MonoBehaviour {
    public bool isOpen;

	private Animation _animation;

	[System.Serializable]public class StateConfig
	{
		public GameObject[] objectsToEnable;
		public AnimationClip animationToPlay;
	}
	[SerializeField]private StateConfig normalState;
	[SerializeField]private StateConfig lockSate;
	[SerializeField]private StateConfig openState;

	public string levelToLoad = "Event2-TutorialAdventureHouse";

	// Use this for initialization
	void Start () {
		_animation = this.gameObject.GetComponent<Animation>();

        if (PlayerPrefs.GetInt("livro") == 1)
        {
            isOpen = true;
        }
	}

    // Update is called once per frame
    void Update()
    {
        if (_animation != null && !_animation.isPlaying)
        {
            if (isOpen)
            {
                SwitchToState(openState);
            }
            else
            {
                SwitchToState(normalState);
            }
        }
    }
	
	/// <summary>
	/// Shows s's objects and restarts the Animation only when s uses a different clip, so repeated
	/// calls from Update don't replay a finished clip.
	/// </summary>
	void SwitchToState(StateConfig s)
	{
		// The other states' objects are hidden, unless this state shows them too.
		foreach(StateConfig other in new StateConfig[] { normalState, lockSate, openState })
		{
			if(other != s && other.objectsToEnable != null)
			{
				for(int i = 0, maxI = other.objectsToEnable.Length; i < maxI ; i++)
				{
					if(s.objectsToEnable == null || System.Array.IndexOf(s.objectsToEnable, other.objectsToEnable[i]) < 0)
					{
						other.objectsToEnable[i].SetActive(false);
					}
				}
			}
		}

		if(s.objectsToEnable != null && s.objectsToEnable.Length > 0)
		{
			for(int i = 0, maxI = s.objectsToEnable.Length; i < maxI ; i++)
			{
				s.objectsToEnable[i].SetActive(true);
			}
		}

		if(_animation != null && s.animationToPlay != _animation.clip)
		{
            _animation.Stop();
			_animation.clip = s.animationToPlay;
			_animation.Play();
		}
	}

	public void TryInteraction()
	{
        // Fixed reach of 200 units, measured in 3D.
        if (Vector3.Distance(PlayerBehaviour.instance.transform.position, transform.position) <= 200)
        {
            if (!isOpen)
            {
                SwitchToState(lockSate);
            }
            else
            {
                SceneTransition.instance.LoadScene(levelToLoad);
            }
        }
    }
}
