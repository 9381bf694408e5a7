/*
 * Plays a list of dialogue lines, one per click, and picks the speaking animator by the same
 * index. At the last line, it decides whether to stop, send a message, load a stage or reset for
 * another run. The static instance points to the most recently woken component, and other scripts
 * read isSpeaking and currentResponsePosition from it. HandleClick advances the index and shows
 * the line. Update filters out clicks during scene transitions and on interface buttons, then
 * either completes a line that is still being written or moves on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeakingClikableEvents : UnlockableBehaviour
{
    public List<string> objectResponses; 
    public bool isSpeaking;
    public bool startSpeaking;
    public bool repeatLastSentence;

    /// <summary>
    /// Set in Awake, so when a scene has several of these components, the last one whose Awake runs
    /// wins.
    /// </summary>
    public static SpeakingClikableEvents instance;

    /// <summary>
    /// -1 means no line has been shown yet; the first HandleClick moves it to 0.
    /// </summary>
    public int currentResponsePosition = -1;

    public bool sendMessageOnStart;
    public bool sendMessageOnEnd;
    public GameObject targetMessage;
    public string message;

    public string stageToLoad;

    public List<tk2dSpriteAnimator> speakers;
    private tk2dSpriteAnimator currentTalking;

    public bool enableInput = true;
    public bool speakOnEnable = true;

    void Awake()
    {
        instance = this;
        currentResponsePosition = -1;
    }

    void Start()
    {
        //Set seding message if no bject is targeted 
        if (!targetMessage)
        {
            // Without a target, messages go to this object.
            targetMessage = this.gameObject;
        }

        if (startSpeaking)
        {
            // startSpeaking shows the first line immediately, and the instructions stay hidden
            // while the dialogue runs.
            HandleClick();
        }
        if (InstructionsManager.instance)
        {
            InstructionsManager.instance.DisableAll();
        }
    }

    public void Update()
    {
        //Send start message
        if (sendMessageOnStart)
        {
            // With sendMessageOnStart set, the message is sent on every frame while the component
            // is enabled, not just once.
            targetMessage.SendMessage(message);
        }

        //Handle player input
        if (!SceneTransition.instance.startEffect && !SceneTransition.instance.closeEffect && Input.GetMouseButtonUp(0))
        {
            if (InstructionsManager.instance)
            {
                if (InstructionsManager.instance.CheckIfAnInterfaceButtonWasHit())
                {
                    return;
                }
            }


            // A click while a line is still being written completes that line instead of
            // advancing. The -1 check lets a click before any line has shown start the dialogue
            // instead.
            if (InteractionTextController.instance.isWritingString && currentResponsePosition > -1)
            {
                InteractionTextController.instance.ForceAllTextToCurrent();
            }
            else if (currentResponsePosition == objectResponses.Count - 1)
            {
                // At the last line, the options are checked in order. Start-message mode just
                // disables the component. End-message mode sends the message once and clears the
                // text. A stage name loads that stage. Otherwise the dialogue ends and player
                // input is restored.
                if (!repeatLastSentence)
                {
                    if (sendMessageOnStart)
                    {
                        this.enabled = false;
                    }
                    else if (sendMessageOnEnd && !sendMessageOnStart)
                    {
                        targetMessage.SendMessage(message);
                        InteractionTextController.instance.Clear();
                        this.enabled = false;
                    }
                    else if (stageToLoad != string.Empty)
                    {
                        // Loading leaves the component enabled, with the index still at the last
                        // line.
                        SceneTransition.instance.LoadScene(stageToLoad);
                    }
                    else
                    {
                        this.enabled = false;

                        if (InstructionsManager.instance)
                        {
                            InstructionsManager.instance.EnableAll();
                        }
                        // Reset to -1, so a later HandleClick starts again from the first line.
                        currentResponsePosition = -1;
                        if (PlayerBehaviour.instance)
                        {
                            PlayerBehaviour.instance.inputEnabled = true;
                        }
                    }
                }
                else
                {
                    // CycleResponses cannot move past the end, so each click shows the last line
                    // again.
                    HandleClick();
                }
            }
            else if (this.enabled)
            {
                HandleClick();
            }
        }
    }

    /// <summary>
    /// Turns the dialogue back on and, if speakOnEnable is set, shows the next line at once. After
    /// a full reset, that is the first line.
    /// </summary>
    public void EnableSpeakingEvent()
    {
        this.enabled = true;
        if (speakOnEnable)
        {
            HandleClick();
        }
    }

    public void HandleClick()
    {
        isSpeaking = true;

        CycleResponses();

        tk2dSpriteAnimator animator = null;
        
        // Speakers are matched to lines by index, so a shorter or missing list gives no animator
        // for the remaining lines.
        if (speakers != null && speakers.Count > currentResponsePosition)
        {
            animator = speakers[currentResponsePosition];
        }
  
        //Handle last line of diag
        if (currentResponsePosition == objectResponses.Count - 1)
        {
            // isSpeaking turns off as the last line is shown, which ends PlayPulseEffect pulses.
            // enableInput decides whether this final line also unlocks the player.
            isSpeaking = false;
            
            if (enableInput)
            {
                InteractionTextController.instance.DisplayTextAndUnlockPlayer(objectResponses[currentResponsePosition], animator);
            }
            else
            {
                InteractionTextController.instance.DisplayText(objectResponses[currentResponsePosition], animator);
            }
        }
        else
        {
            InteractionTextController.instance.DisplayText(objectResponses[currentResponsePosition], animator);
        }
    }

    private void CycleResponses()
    {
        // Stops at the last index, so further calls repeat that line: with 3 lines, the index goes
        // -1, 0, 1, 2, 2.
        if (currentResponsePosition < objectResponses.Count - 1)
        {
            currentResponsePosition++;
        }
    }

    public void LoadStage()
    {
        // Loads the stage only once the last line has been reached.
        if (currentResponsePosition >= objectResponses.Count - 1)
        {
            SceneTransition.instance.LoadScene(stageToLoad);
        }
    }
}
