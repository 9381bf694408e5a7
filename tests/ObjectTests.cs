/*
 * Checks clickable room objects: answers given in turn, walking to far objects before acting,
 * outfit checks, confirmation popups, state animations, setup from saved flags, tools and one-time
 * triggers. Each test builds a Room and its objects inside a scene builder and opens it. It then
 * clicks on the floor line at y -100, where Room.Clickable places objects, and reads the speech
 * box, saved prefs or the loaded level. Prefs written before BuildScene are already in place when
 * the scene's components start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    public ObjectTests() { EngineHost.Reset(); }

    /// <summary>
    /// Clicks at floor height, then lets a second of engine time pass before the caller reads the
    /// speech box.
    /// </summary>
    static void Say(float x)
    {
        Stage.Click(x, -100);
        EngineHost.RunSeconds(1f);
    }

    // Answers rotate near the object; far away the player walks there first and, dressed
    // right, the object's level loads on reach.
    [Fact]
    public void ObjectAnswersInTurnAndLoadsItsLevelOnReach()
    {
        // The outfit starts out wrong, so the gate refuses until the suit is changed further down.
        PlayerPrefs.SetString("gaby_suit", "BadHair");
        Room room = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            Stage.Make("MapInfo").With<MainMapToLoadInfo>(m => m.mainMapName = "FarmMap");
            Room.Clickable("Well", 30, "Um poço.", "Água fresca.");
            var gate = Room.Clickable("Gate", 300);
            gate.loadSceneOnReach = true;
            gate.requiresOutfit = true;
            gate.outfitName = "GreenDress";
            gate.wrongOutfitMessage = "Preciso me trocar.";
            gate.gameObject.With<LoadCurrentMapSetter>();
        });
        room.Open();
        Say(30);
        Assert.Equal("Um poço.", room.text.textField.text);
        Say(30);
        Assert.Equal("Água fresca.", room.text.textField.text);
        // A third click wraps back to the first of the well's two responses.
        Say(30);
        Assert.Equal("Um poço.", room.text.textField.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HasInteractedWithWell"));

        Stage.Click(300, -100);
        // A second click before arrival redirects the walk to x 450, so the gate is never reached
        // and its interaction flag stays 0.
        Stage.Click(450, -100);
        Stage.RunUntil(() => !room.player.hasDestination);
        Assert.Equal(0, PlayerPrefs.GetInt("HasInteractedWithGate"));
        Stage.Click(300, -100);
        Stage.RunUntil(() => room.text.textField.text == "Preciso me trocar.");
        // The refusal comes only after the walk, so the player ends up close to the gate at x 300.
        Assert.True(room.player.transform.position.x > 260);

        PlayerPrefs.SetString("gaby_suit", "GreenDress");
        Stage.Click(300, -100);
        // FarmMap is the name given to MainMapToLoadInfo in the builder.
        Stage.RunUntil(() => Application.loadedLevelName == "FarmMap");
        Stage.NoErrors();
    }

    [Fact]
    public void SpecialEventRunsOnlyAfterYes()
    {
        Room room = null;
        GameObject popup = null;
        InteractableObject ladder = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            popup = Stage.Make("Popup", 0, 0, null, false);
            Stage.Make("Confirmation").With<ConfirmationManager>(c => c.popup = popup);
            ladder = Room.Clickable("Ladder", 30, "Uma escada.");
            ladder.triggerEvent = true;
            ladder.requiresConfirmation = true;
            ladder.gameObject.With<LoadSceneAfterSpeech>(l => l.levelToLoad = "Attic");
        });
        room.Open();
        Say(30);
        Assert.True(popup.activeSelf);
        // Declining hides the popup, and two seconds later the room is still the loaded level.
        ConfirmationManager.instance.No();
        EngineHost.RunSeconds(2f);
        Assert.False(popup.activeSelf);
        Assert.Equal("Room", Application.loadedLevelName);

        // The player is locked and not unlocked when the interaction ends, so input stays off
        // while the popup waits; Yes then lets LoadSceneAfterSpeech load Attic.
        ladder.lockPlayer = true;
        ladder.unlockOnInteractionEnd = false;
        Say(30);
        Assert.False(room.player.inputEnabled);
        ConfirmationManager.instance.Yes();
        Stage.RunUntil(() => Application.loadedLevelName == "Attic");
        Stage.NoErrors();
    }

    [Fact]
    public void LockedDoorPlaysLockedUntilOpenedThenLoadsItsLevel()
    {
        Room room = null;
        InteractableStateObject door = null;
        GameObject sign = null;
        AnimationClip locked = new AnimationClip { name = "Locked", length = 1f };
        // The same builder is registered for "House" and used to build it, so
        // Application.LoadLevel("House") runs it again. Because the lambda assigns the captured
        // room, door and sign, those variables point at the new objects after the reload.
        System.Action build = () =>
        {
            room = new Room();
            var knob = Room.Clickable("Door", 30, "Trancada.");
            knob.sendMessageOnReach = true;
            knob.message = "TryInteraction";
            knob.target = knob.gameObject;
            knob.talkAfterSendMessage = false;
            knob.gameObject.With<Animation>();
            door = knob.gameObject.With<InteractableStateObject>();
            // The locked state's config is reached by reflection under the field name "lockSate".
            var config = typeof(InteractableStateObject).GetField("lockSate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ((InteractableStateObject.StateConfig)config.GetValue(door)).animationToPlay = locked;
            ((InteractableStateObject.StateConfig)config.GetValue(door)).objectsToEnable = new[] { sign = Stage.Make("LockedSign", 0, 0, null, false) };
        };
        EngineHost.RegisterScene("House", build);
        EngineHost.BuildScene("House", build);
        room.Open();
        Stage.Click(30, -100);
        // The click makes the door send TryInteraction to itself, which plays the locked clip and
        // shows the sign.
        Assert.Equal(locked, door.GetComponent<Animation>().clip);
        Assert.True(sign.activeSelf);
        // Once the clip's one-second length has passed, the clip is cleared and the sign is hidden
        // again.
        EngineHost.RunSeconds(1.1f);
        Assert.Null(door.GetComponent<Animation>().clip);
        Assert.False(sign.activeSelf);

        // With "livro" set, the same click loads the tutorial house scene instead.
        PlayerPrefs.SetInt("livro", 1);
        Application.LoadLevel("House");
        EngineHost.Frame();
        room.Open();
        Stage.Click(30, -100);
        Stage.RunUntil(() => Application.loadedLevelName == "Event2-TutorialAdventureHouse");
        Stage.NoErrors();
    }

    [Fact]
    public void SavedFlagsSetUpTheRoomAtStart()
    {
        // These flags are set before BuildScene so the components' start-up checks see them.
        PlayerPrefs.SetInt("saco_de_penas", 1);
        PlayerPrefs.SetInt("porta_celeiro", 1);
        PlayerPrefs.SetString("capitulo", "feira");
        PlayerPrefs.SetString("gaby_suit", "GreenDress");
        Room room = null;
        GameObject opened = null, fair = null, before = null, after = null;
        InteractableObject stair = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            Stage.Make("Sack").With<MeshRenderer>(r => r.enabled = false).gameObject.With<ActivateRendererIfItemUsed>();
            opened = Stage.Make("OpenedBarnDoor");
            opened.With<MeshRenderer>(r => r.enabled = false);
            Stage.Make("BarnDoor").With<CheckLockedDoor>(c => { c.doorName = "porta_celeiro"; c.openedDoor = opened; });
            fair = Stage.Make("Fair", 0, 0, null, false);
            Stage.Make("Story").With<ActiveLinearStoryObject>(a => { a.objectToEnable = fair; a.playerPrefsString = "capitulo"; a.condition = "feira"; });
            before = Stage.Make("Before");
            after = Stage.Make("After", 0, 0, null, false);
            Stage.Make("Switch").With<InteractionObjectsSwitch>(s => { s.interaction1 = before; s.interaction2 = after; s.eventName = "festa"; });
            Stage.Make("Notebook").With<ChangeItemDescriptionOnStart>();
            stair = Room.Clickable("Stair", 300);
            stair.gameObject.With<ChangeStageWithCorrectOutfit>(c => { c.requiredOutfit = "GreenDress"; c.newLevelToLoad = "Upstairs"; });
        });
        // The item is added before Open, and the test expects its description to be rewritten
        // afterwards.
        room.inventory.heldItems.Add(new InventoryItem { itemName = "caderno" });
        room.Open();
        Assert.True(GameObject.Find("Sack").GetComponent<Renderer>().enabled);
        Assert.True(opened.GetComponent<Renderer>().enabled);
        // GameObject.Find skips destroyed and inactive objects, so null here means the barn door
        // is gone once porta_celeiro is 1.
        Assert.Null(GameObject.Find("BarnDoor"));
        Assert.True(fair.activeSelf);
        Assert.True(before.activeSelf);
        Assert.Equal("o Coronel guarda as chaves para o santuário", room.inventory.heldItems[0].itemDescription);
        Assert.Equal("Upstairs", stair.levelToLoad);
        // Setting "festa" after start still swaps the two interaction objects within one frame.
        PlayerPrefs.SetInt("festa", 1);
        EngineHost.Frame();
        Assert.False(before.activeSelf);
        Assert.True(after.activeSelf);
    }

    [Fact]
    public void ToolsActWhenThePlayerIsNearAndStaticObjectsTriggerOnce()
    {
        Room room = null;
        StaticInteractableObject sign = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            var caller = Stage.Make("LakeSign", 150, -100);
            caller.Box(30, 30);
            caller.With<MiniGameCaller>(m => m.message = "CallMinigame");
            var tool = Stage.Make("Rake", 30, -100);
            tool.Box(20, 20);
            tool.With<ClickableTool>();
            var board = Stage.Make("Board", -200, 0);
            board.Box(40, 40);
            sign = board.With<StaticInteractableObject>(s => { s.objectResponses = new List<string> { "Aviso!", "Outro aviso." }; s.triggerEvent = true; });
            board.With<LoadSceneAfterSpeech>(l => l.levelToLoad = "Notice");
        });
        room.Open();
        // The player starts at x 0, 30 units from the rake; one frame after the click, the rake no
        // longer exists.
        Stage.Click(30, -100);
        EngineHost.Frame();
        Assert.Null(GameObject.Find("Rake"));

        Stage.Click(-200, 0);
        EngineHost.RunSeconds(0.3f);
        Assert.Equal("Aviso!", room.text.textField.text);
        // triggerEvent is cleared when the sign speaks, so its event fires only once.
        Assert.False(sign.triggerEvent);
        Stage.RunUntil(() => Application.loadedLevelName == "Notice");

        // The lake sign is created after BuildScene returns, directly in the live scene, and
        // clicking it loads LakeJump.
        EngineHost.BuildScene("Room", () => room = new Room());
        var lake = Stage.Make("LakeSign", 150, -100);
        lake.Box(30, 30);
        lake.With<MiniGameCaller>(m => m.message = "CallMinigame");
        room.Open();
        Stage.Click(150, -100);
        Stage.RunUntil(() => Application.loadedLevelName == "LakeJump");
    }
}
