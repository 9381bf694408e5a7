/*
 * Exercises the dialogue flow in scenes built through EngineHost, driving frames, clicks and
 * simulated seconds, then asserting on the room's text box, speaker animations, player input and
 * the loaded level. Dialogue is the shared builder: it makes two animated speakers, gives the
 * first a pulse effect, and attaches a SpeakingClikableEvents that starts on its own. Each test
 * captures its Room and components in locals set inside the build callback. A scene must be built
 * or registered before Room.Open or any click, since the assertions read objects made in those
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    public DialogueTests() { EngineHost.Reset(); }

    /// <summary>
    /// The speaker list is first, second, first, which matches a three-line dialogue line by line;
    /// callers can reshape it after the call, as the first test does.
    /// </summary>
    static SpeakingClikableEvents Dialogue(Room room, params string[] lines)
    {
        var juju = Stage.Make("Juju", 100, -100).Animator("Idle", "Talking");
        var rita = Stage.Make("Rita", 150, -100).Animator("Idle", "Talking");
        juju.gameObject.With<PulseEffect>();
        // Index 0 makes the first speaker the one that pulses; the first test sees the pulse on
        // during the first line and off once the next line starts.
        juju.gameObject.With<PlayPulseEffect>(p => p.index = 0);
        return Stage.Make("Dialogue").With<SpeakingClikableEvents>(d =>
        {
            d.objectResponses = lines.ToList();
            d.speakers = new List<tk2dSpriteAnimator> { juju, rita, juju };
            // With startSpeaking set, the dialogue begins without a click; one frame after the
            // build, text is already being written.
            d.startSpeaking = true;
        });
    }

    // A dialogue steps line by line with its speakers; a click while typing completes the line.
    [Fact]
    public void DialogueStepsLineByLineAndGivesInputBackAtTheEnd()
    {
        Room room = null;
        SpeakingClikableEvents dialogue = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            room.transition.enabledOnStart = false;
            dialogue = Dialogue(room, "Oi, Gaby!", "Vamos cavalgar?", "Tchau!");
            dialogue.speakers.RemoveAt(2);
        });
        // A single frame is enough for the first line to start typing and for its speaker to play
        // Talking.
        EngineHost.Frame();
        var juju = dialogue.speakers[0];
        Assert.True(room.text.isWritingString);
        Assert.Equal("Talking", juju.CurrentClip.name);
        // After Open, the first line is fully shown, its speaker is back to Idle, and the pulse is
        // on.
        room.Open();
        Assert.Equal("Oi, Gaby!", room.text.textField.text);
        Assert.Equal("Idle", juju.CurrentClip.name);
        Assert.True(juju.GetComponent<PulseEffect>().pulse);

        Stage.Click(0, 200);
        Assert.Equal(1, dialogue.currentResponsePosition);
        Assert.True(room.text.isWritingString);
        Assert.NotEqual("Vamos cavalgar?", room.text.textField.text);
        Assert.Equal("Talking", dialogue.speakers[1].CurrentClip.name);
        EngineHost.Frame();
        Assert.False(juju.GetComponent<PulseEffect>().pulse);
        // A click while a line is typing completes that line instead of advancing to the next one.
        Stage.Click(0, 200);
        Assert.Equal("Vamos cavalgar?", room.text.textField.text);
        Assert.False(room.text.isWritingString);

        Stage.Click(0, 200);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("Tchau!", room.text.textField.text);
        // Input is already back on while the last line is shown; the next click then disables the
        // dialogue, and 3.5 seconds later the text and its background are cleared.
        Assert.True(room.player.inputEnabled);
        Stage.Click(0, 200);
        Assert.False(dialogue.enabled);
        EngineHost.RunSeconds(3.5f);
        Assert.Equal("", room.text.textField.text);
        Assert.False(room.text.textBG.activeSelf);
        Stage.NoErrors();
    }

    [Fact]
    public void DialogueEndsWithItsMessageThenItsStage()
    {
        Room room = null;
        // Registering Barn lets the dialogue-triggered load build it; the callback reassigns room,
        // so the second Open and click act on the Barn room.
        EngineHost.RegisterScene("Barn", () =>
        {
            room = new Room();
            Dialogue(room, "Vamos!").stageToLoad = "Stable";
        });
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            var dialogue = Dialogue(room, "Hora de ir.");
            dialogue.sendMessageOnEnd = true;
            dialogue.message = "TriggerSpecialEvent";
            dialogue.targetMessage = Stage.Make("Exit");
            // The end message goes to this target, whose LoadSceneAfterSpeech loads Barn;
            // CameFromLevel then records the scene that was left.
            dialogue.targetMessage.With<LoadSceneAfterSpeech>(l => l.levelToLoad = "Barn");
        });
        room.Open();
        Stage.Click(0, 200);
        // Input stays off after the final click while the scene load is pending.
        Assert.False(room.player.inputEnabled);
        Stage.RunUntil(() => Application.loadedLevelName == "Barn");
        Assert.Equal("Room", PlayerPrefs.GetString("CameFromLevel"));

        room.Open();
        Stage.Click(0, 200);
        Stage.RunUntil(() => Application.loadedLevelName == "Stable");
        Stage.NoErrors();
    }

    [Fact]
    public void EntryLineWaitsForTheStarAndFollowsTheOutfit()
    {
        // The outfit pref must be set before the build, because the entry line is chosen from it.
        PlayerPrefs.SetString("gaby_suit", "GreenDress");
        Room room = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            Stage.Make("ClosetDressChange");
            Stage.Make("Entry").With<EnterSceneText>(e => e.text = "Bom dia!");
        });
        // At 0.3 seconds the entry text has not appeared yet, and the ClosetDressChange object is
        // already gone.
        EngineHost.RunSeconds(0.3f);
        Assert.Equal("", room.text.textField.text);
        Assert.Null(GameObject.Find("ClosetDressChange"));
        EngineHost.RunSeconds(3f);
        // The shown line is not the component's own text but the one for the GreenDress outfit.
        Assert.Equal("Agora o cabelo. Onde guardei minha chapinha?", room.text.textField.text);
        Assert.True(room.player.inputEnabled);
    }

    [Fact]
    public void SanctuaryDialogueStartsOnlyWithTheLitLampAndTheDoorOpened()
    {
        Room room = null;
        SpeakingClikableEvents dialogue = null;
        EngineHost.BuildScene("Sanctuary", () =>
        {
            room = new Room();
            dialogue = Dialogue(room, "Que escuro!");
            dialogue.enabled = false;
            var entrance = Stage.Make("Entrance", 0, -100);
            entrance.Box(50, 50, trigger: true);
            entrance.With<TriggerSanctuaryEntranceDialogue>(t => t.target = dialogue);
        });
        room.Open();
        // Holding the lit lamp alone does not enable the dialogue.
        room.inventory.AddItem(new InventoryItem { itemName = "lamparina_acesa" });
        EngineHost.RunSeconds(0.2f);
        Assert.False(dialogue.enabled);

        // Once the door flag is also set, the dialogue enables and the entrance trigger object is
        // removed.
        PlayerPrefs.SetInt("SanctuaryDoorOpened", 1);
        EngineHost.RunSeconds(0.2f);
        Assert.True(dialogue.enabled);
        Assert.Null(GameObject.Find("Entrance"));
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("Que escuro!", room.text.textField.text);
    }
}
