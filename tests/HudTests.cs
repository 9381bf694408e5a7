/*
 * Checks the instructions HUD against a running HorseRaceManager, and checks the scene-navigation
 * components that move between the selector, minigames and map. The constructor resets the host
 * and clears Minigame.isSolo, a static flag that would otherwise carry over between tests. The
 * first test drives pause, resume, info and sound through their effects on race state, the
 * all_sound_volume pref and button visibility. It then confirms that once the race is in END none
 * of them changes anything. The second test loads each minigame from the selector and follows
 * transitions back to the map.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    public HudTests() { EngineHost.Reset(); Minigame.isSolo = false; }

    // Pause, resume, help and sound act on the running minigame, and none once it has ended.
    [Fact]
    public void HudButtonsPauseResumeHelpAndSoundUntilTheGameEnds()
    {
        // These prefs make LoadPreviousLevel return to the stable scene at the end of the test.
        PlayerPrefs.SetInt("CameFromStory", 1);
        PlayerPrefs.SetString("CameFromLevel", "Game4-StaticAdventureStable");
        Room room = null;
        HorseRaceManager race = null;
        // The same builder is both registered and built, so ReloadGame can rebuild the scene with
        // a fresh room and race.
        System.Action build = () =>
        {
            room = new Room();
            room.instructions.pause = Stage.Make("Pause");
            // The unpause button and the finish object start inactive because of the last
            // argument.
            room.instructions.unpause = Stage.Make("Unpause", 0, 0, null, false);
            room.instructions.buttonExit = Stage.Make("Exit");
            race = Stage.Make("Race").With<HorseRaceManager>(h => h.raceEnd = Stage.Make("Finish", 0, 0, null, false));
        };
        EngineHost.RegisterScene("HorseRace 1", build);
        EngineHost.BuildScene("HorseRace 1", build);
        room.Open();
        var hud = room.instructions;
        // In this story-entered setup, the exit button no longer exists after Open.
        Assert.Null(GameObject.Find("Exit"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("all_sound_volume"));

        hud.Pause();
        Assert.Equal(MinigameStates.PAUSED, race.state);
        Assert.Equal(0f, PlayerPrefs.GetFloat("all_sound_volume"));
        Assert.True(hud.unpause.activeSelf && !hud.pause.activeSelf && !room.player.inputEnabled);
        // While paused, the race distance does not grow over half a second.
        float distance = race.totalDistance;
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(distance, race.totalDistance);
        hud.Resume();
        Assert.Equal(MinigameStates.RUNNING, race.state);
        Assert.True(hud.pause.activeSelf && room.player.inputEnabled);

        // Info opens the help screen and pauses the race; Resume closes it and resumes the race.
        hud.Info();
        Assert.True(hud.infoScreen.activeSelf);
        Assert.Equal(MinigameStates.PAUSED, race.state);
        hud.Resume();
        Assert.False(hud.infoScreen.activeSelf);
        Assert.Equal(MinigameStates.RUNNING, race.state);

        // SoundOn sets the volume to 0 and shows the off button; SoundOff shows the on button and
        // restores the volume to 1.
        hud.SoundOn();
        Assert.True(hud.btnSoundOff.activeSelf && !hud.btnSoundOn.activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat("all_sound_volume"));
        hud.SoundOff();
        Assert.True(hud.btnSoundOn.activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("all_sound_volume"));

        // With no unpause button assigned, Pause and Resume still leave the race running.
        hud.unpause = null;
        hud.Pause();
        hud.Resume();
        Assert.Equal(MinigameStates.RUNNING, race.state);

        // In END, Info, Pause, SoundOn and Resume leave the state, the buttons and the volume as
        // they were.
        race.state = MinigameStates.END;
        hud.Info();
        hud.Pause();
        hud.SoundOn();
        hud.Resume();
        Assert.Equal(MinigameStates.END, race.state);
        Assert.True(hud.btnSoundOn.activeSelf && hud.pause.activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("all_sound_volume"));

        hud.ReloadGame();
        EngineHost.Frame();
        // LoadedScenes records each load, so two entries show the reload;
        // HorseRaceManager.instance is now the rebuilt race, which runs.
        Assert.Equal(new[] { "HorseRace 1", "HorseRace 1" }, EngineHost.LoadedScenes);
        Assert.Equal(MinigameStates.RUNNING, HorseRaceManager.instance.state);
        room.Open();
        InstructionsManager.instance.LoadPreviousLevel();
        Stage.RunUntil(() => Application.loadedLevelName == "Game4-StaticAdventureStable");
        Stage.NoErrors();
    }

    [Fact]
    public void SelectorLoadsEachMinigame()
    {
        // Keys are the messages sent to ButtonBehaviours; values are the scene each one must load.
        var loads = new System.Collections.Generic.Dictionary<string, string>
        {
            { "LoadLake", "LakeJump" }, { "LoadMilk", "MilkTheCow" }, { "LoadMusic", "Music" }, { "LoadHorse", "HorseRace" }
        };
        foreach (var load in loads)
        {
            GameObject selector = null;
            // The selector scene is rebuilt on each pass because the previous message loaded a
            // different scene.
            EngineHost.BuildScene("MinigameSelector", () => selector = Stage.Make("Selector").With<ButtonBehaviours>().gameObject);
            selector.SendMessage(load.Key);
            EngineHost.Frame();
            Assert.Equal(load.Value, Application.loadedLevelName);
        }
        // With a sound container present, one frame later the LakeJump and MilkTheCow scenes have
        // moved on to their " 1" variants.
        EngineHost.BuildScene("LakeJump", () => Stage.Make("Sound").With<MiniGameSoundContainer>());
        EngineHost.Frame();
        Assert.Equal("LakeJump 1", Application.loadedLevelName);
        EngineHost.BuildScene("MilkTheCow", () => Stage.Make("Sound").With<MilkTheCowSoundContainer>());
        EngineHost.Frame();
        Assert.Equal("MilkTheCow 1", Application.loadedLevelName);

        SceneTransition transition = null;
        EngineHost.BuildScene("MinigameSelector", () =>
        {
            transition = Stage.Make("Transition").With<SceneTransition>(t => { t.timeToResize = 0.2f; t.m_minigameName = "corrida"; });
            Stage.Make("Back").With<BackToMapBehaviour>();
        });
        // LoadSceneAsMinigame sets the solo flag, takes the game name from m_minigameName, and
        // logs an analytics event.
        transition.LoadSceneAsMinigame("HorseRace");
        Assert.True(Minigame.isSolo);
        Assert.Equal("corrida", Minigame.gameName);
        Assert.Contains("Analytics event: jogos/corrida Jogar  -1", EngineHost.Log);
        Stage.RunUntil(() => Application.loadedLevelName == "HorseRace");
        // A plain LoadScene clears the solo flag again.
        Stage.Make("Transition").With<SceneTransition>().LoadScene("Game3-StaticAdventurePen");
        Assert.False(Minigame.isSolo);

        EngineHost.BuildScene("Game3-StaticAdventurePen", () => Stage.Make("Back").With<BackToMapBehaviour>());
        ((BackToMapBehaviour)Object.FindObjectsOfType(typeof(BackToMapBehaviour))[0]).BackToMap();
        EngineHost.Frame();
        Assert.Equal("AdventureMap", Application.loadedLevelName);
    }
}
