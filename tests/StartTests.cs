/*
 * Covers the start screens and services: the analytics tracker's line format, the splash waiting
 * offline or showing an ad online before the menu, the menu's play, resume and restart paths, the
 * story screens, and the sound controllers. Scenes are built by name with EngineHost.BuildScene,
 * and non-public fields are filled through reflection. Outcomes are read from
 * Application.loadedLevelName, PlayerPrefs and the lines collected in EngineHost.Log, with
 * Stage.Analytics keeping only the analytics ones.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests
{
    public StartTests() { EngineHost.Reset(); }

    // A screen view on start with the day, and an event with the scene prefix and day.
    [Fact]
    public void AnalyticsTrackerSendsScreenAndEventsWithPrefixAndDay()
    {
        EngineHost.BuildScene("Game2", () =>
        {
            // Day 3 is stored so the tracker appends it as /dia-3.
            Stage.Make("Day").With<SetPrefsDay>(d => d.dayToSet = 3);
            Stage.Make("Tracker").With<AnaltyicsAutoTracker>(t =>
            {
                typeof(AnaltyicsAutoTracker).GetField("screenName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(t, "/jogo");
                typeof(AnaltyicsAutoTracker).GetField("appendDay_start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(t, true);
            });
        });
        // One frame lets both components start, and the screen line is logged then, before the two
        // static calls below.
        EngineHost.Frame();
        AnaltyicsAutoTracker.GameplayEvent("/pausa", true, true);
        AnaltyicsAutoTracker.ButtonEvent("/jogar");

        // The gameplay event carries the screen name as its prefix and the day. The button event
        // carries neither, since its call passes no flags.
        Assert.Equal(new[] { "Analytics screen: /jogo/dia-3", "Analytics event: gameplay /jogo/pausa/dia-3", "Analytics event: botoes /jogar" }, Stage.Analytics());
    }

    static AdmobBanner Splash()
    {
        AdmobBanner banner = null;
        // Only the Android unit id is set, and the online check expects that id in the ad lines.
        EngineHost.BuildScene("Splash", () => banner = Stage.Make("Banner").With<AdmobBanner>(b => b.adUnitId.android = "unit-1"));
        return banner;
    }

    // Offline, the menu comes after maxWaitTime x noInternetWaitPercentage; online after the ad closes.
    [Fact]
    public void SplashLoadsTheMenuAfterTheWaitOfflineOrAfterTheAdOnline()
    {
        Splash();
        // Offline, the menu has not loaded at 3.9 s but has by 4.1 s, and no line starting with
        // "Ad " is logged.
        EngineHost.RunSeconds(3.9f);
        Assert.Equal("Splash", Application.loadedLevelName);
        EngineHost.RunSeconds(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Ad "));

        // A ping address and a reachable network switch the second splash onto its online path.
        System.Environment.SetEnvironmentVariable("UNITY_PING_ADDRESS", "127.0.0.1");
        EngineHost.SetNetworkReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Splash();
        // Each polled frame also sleeps 17 ms of wall-clock time, slightly more than the 1/60 s
        // the counter adds, so real time keeps pace with the simulated frames. The menu has to
        // load within 3.9 s, sooner than the offline wait.
        Stage.RunUntil(() => { System.Threading.Thread.Sleep(17); return Application.loadedLevelName == "MainMenu"; }, 3.9f);
        Assert.Contains("Ad requested: unit-1 (child-directed)", EngineHost.Log);
        Assert.Contains("Ad shown: unit-1", EngineHost.Log);
    }

    // Play, resume or restart, help and credits, each with its analytics line.
    [Fact]
    public void MenuPlaysResumesOrRestartsTheGame()
    {
        ButtonBehaviors menu = null;
        EngineHost.BuildScene("MainMenu", () => menu = Stage.Make("Menu").With<ButtonBehaviors>(m =>
        {
            m.helpScreen = Stage.Make("Help", 0, 0, null, false);
            m.creditsScreen = Stage.Make("Credits", 0, 0, null, false);
            m.resumeGameScreen = Stage.Make("Resume", 0, 0, null, false);
            m.confirmPopupScreen = Stage.Make("Confirm", 0, 0, null, false);
            m.playButton = Stage.Make("Play");
        }));
        menu.ToggleHelpScreen();
        menu.ToggleCreditsScreen();
        // The first toggle opens both screens, and the second closes both.
        Assert.True(menu.helpScreen.activeSelf && menu.creditsScreen.activeSelf);
        menu.ToggleHelpScreen();
        menu.ToggleCreditsScreen();
        Assert.False(menu.helpScreen.activeSelf || menu.creditsScreen.activeSelf);
        // With no saved location, the check loads the first introduction scene one frame later.
        menu.CheckForSavedGame();
        EngineHost.Frame();
        Assert.Equal("Event0-Introduction1", Application.loadedLevelName);

        PlayerPrefs.SetString("locationScene", "Game2-StaticAdventureHouse");
        EngineHost.BuildScene("MainMenu", () => menu = Stage.Make("Menu").With<ButtonBehaviors>(m =>
        {
            m.resumeGameScreen = Stage.Make("Resume", 0, 0, null, false);
            m.confirmPopupScreen = Stage.Make("Confirm", 0, 0, null, false);
            m.playButton = Stage.Make("Play");
        }));
        // With locationScene saved, the check shows the resume screen and hides the play button,
        // and StartGame leaves the saved scene in place.
        menu.CheckForSavedGame();
        EngineHost.Frame();
        Assert.True(menu.resumeGameScreen.activeSelf);
        Assert.False(menu.playButton.activeSelf);
        menu.StartGame();
        EngineHost.Frame();
        Assert.Equal("Game2-StaticAdventureHouse", PlayerPrefs.GetString("locationScene"));

        // Cleared so the assertions below use the menu built in the third scene.
        menu = null;
        EngineHost.BuildScene("MainMenu", () => menu = Stage.Make("Menu").With<ButtonBehaviors>(m =>
        {
            m.resumeGameScreen = Stage.Make("Resume");
            m.confirmPopupScreen = Stage.Make("Confirm", 0, 0, null, false);
        }));
        menu.ShowConfirmPopup();
        Assert.True(menu.confirmPopupScreen.activeSelf && !menu.resumeGameScreen.activeSelf);
        // Restarting deletes locationScene and loads the introduction again.
        menu.StartAndResetGame();
        EngineHost.Frame();
        Assert.False(PlayerPrefs.HasKey("locationScene"));
        Assert.Equal("Event0-Introduction1", Application.loadedLevelName);
        // Every line ends in /dia-1 because no day was set. There is one help line and one credits
        // line even though each screen was toggled twice. The two play lines match the two
        // CheckForSavedGame calls, and ShowConfirmPopup adds none.
        Assert.Equal(new[]
        {
            "Analytics event: ajuda /capa/como-jogar/dia-1", "Analytics event: popups /capa/creditos/dia-1",
            "Analytics event: botoes /jogar/dia-1", "Analytics event: botoes /jogar/dia-1",
            "Analytics event: sessoes /jogar/continuar/dia-1", "Analytics event: sessoes /jogar/recomecar/sim/dia-1"
        }, Stage.Analytics());
    }

    // Clicks step the story screens, then the level loads; Next resumes the saved scene.
    [Fact]
    public void StoryScreensStepThenLoadAndNextResumes()
    {
        tk2dSprite bg = null;
        IntroManager intro = null;
        EngineHost.BuildScene("Event0-Introduction1", () =>
        {
            Stage.MainCamera();
            Stage.Make("Transition").With<SceneTransition>(t => t.timeToResize = 0.2f);
            // Four definitions named "1" to "4" let each click step the background by name; the
            // fourth click, past the last one, starts the load.
            bg = Stage.Make("BG").With<tk2dSprite>(b => b.Collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { "1", "2", "3", "4" }.Select(n => new tk2dSpriteDefinition { name = n }).ToArray() });
            Stage.Make("Story").With<StoryManager>(m => { m.BG = bg; m.levelToLoad = "Event0-Introduction2"; });
            intro = Stage.Make("Intro").With<IntroManager>();
        });
        foreach (var screen in new[] { "2", "3", "4" })
        {
            Stage.Click(0, 0);
            Assert.Equal(screen, bg.spriteName);
        }
        Stage.Click(0, 0);
        Stage.RunUntil(() => Application.loadedLevelName == "Event0-Introduction2");

        // The scene is rebuilt without a story manager, so only IntroManager acts, and Next
        // follows the saved locationScene.
        EngineHost.BuildScene("Event0-Introduction1", () =>
        {
            Stage.Make("Transition").With<SceneTransition>(t => t.timeToResize = 0.2f);
            intro = Stage.Make("Intro").With<IntroManager>();
        });
        PlayerPrefs.SetString("locationScene", "Game3-StaticAdventurePen");
        intro.Next();
        Stage.RunUntil(() => Application.loadedLevelName == "Game3-StaticAdventurePen");
        Stage.NoErrors();
    }

    static HelperSoundController.ClibLib Lib(HelperSoundController.ClibLib.ClipID id, AudioClip clip)
    {
        var lib = new HelperSoundController.ClibLib();
        // ClibLib's id and clip are non-public, so they are written through reflection.
        typeof(HelperSoundController.ClibLib).GetField("myID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lib, id);
        typeof(HelperSoundController.ClibLib).GetField("myClip", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lib, clip);
        return lib;
    }

    static void SoundScene(string name)
    {
        EngineHost.BuildScene(name, () =>
        {
            var sounds = Stage.Make("Sounds");
            sounds.With<HelperSoundController>(h =>
            {
                h.BGMusicAudioSource = sounds.With<AudioSource>(a => a.clip = Stage.Clip("silence", 1));
                h.SoundAudioSource = sounds.With<AudioSource>();
                // Two music clips and one sound clip; the 60-second music lasts longer than every
                // wait in the test.
                h.BGMusicLib = new[] { Lib(HelperSoundController.ClibLib.ClipID.BG_MAIN, Stage.Clip("main", 60)), Lib(HelperSoundController.ClibLib.ClipID.BG_LAKE, Stage.Clip("lake", 60)) };
                h.SoundLib = new[] { Lib(HelperSoundController.ClibLib.ClipID.CLICK, Stage.Clip("click", 0.2f)) };
            });
            var adventure = Stage.Make("Adventure");
            adventure.With<AdventureSoundController>(a => { a.musicPlayer = adventure.With<AudioSource>(m => m.clip = Stage.Clip("theme", 60)); a.sfxPlayer = adventure.With<AudioSource>(); });
            // The cow's source lives outside both controllers, and the test checks that the global
            // mute still reaches it.
            Stage.Make("Cow").With<AudioSource>().gameObject.With<SetSoundOptions>();
        });
    }

    // Music changes only with its clip, sounds play once, a saved volume of 0 mutes, one
    // controller survives loads, and the adventure music fades out and back in.
    [Fact]
    public void SoundControllersPlayMuteFadeAndSurviveLoads()
    {
        SoundScene("MainMenu");
        var music = HelperSoundController.instance.BGMusicAudioSource;
        var adventure = AdventureSoundController.instance;
        HelperSoundController.PlayBGMusic(HelperSoundController.ClibLib.ClipID.BG_MAIN);
        EngineHost.RunSeconds(1f);
        Assert.True(adventure.musicPlayer.isPlaying && adventure.musicPlayer.volume == 1 && !GameObject.Find("Cow").GetComponent<AudioSource>().mute);
        // Asking again for the clip already playing leaves the source on "main" and still playing.
        HelperSoundController.PlayBGMusic(HelperSoundController.ClibLib.ClipID.BG_MAIN);
        Assert.Equal("main", music.clip.name);
        Assert.True(music.isPlaying);
        HelperSoundController.PlaySound(HelperSoundController.ClibLib.ClipID.CLICK);
        Assert.True(HelperSoundController.instance.SoundAudioSource.isPlaying);
        // 0.3 s is longer than the 0.2 s click, so the sound source has stopped by then.
        EngineHost.RunSeconds(0.3f);
        Assert.False(HelperSoundController.instance.SoundAudioSource.isPlaying);

        var first = HelperSoundController.instance;
        // Building a second scene with its own controller still leaves exactly one, the first
        // instance. music keeps pointing at that instance's source, which then gets the lake clip.
        SoundScene("LakeJump");
        EngineHost.Frame();
        Assert.Equal(first, HelperSoundController.instance);
        Assert.Single(Object.FindObjectsOfType(typeof(HelperSoundController)));
        HelperSoundController.PlayBGMusic(HelperSoundController.ClibLib.ClipID.BG_LAKE);
        Assert.Equal("lake", music.clip.name);

        // The saved volume of 0 plus ChangeAllVolume(0) mute both sources and, after a frame, the
        // new scene's cow as well; ChangeAllVolume(1) unmutes at once, without a frame.
        PlayerPrefs.SetFloat("all_sound_volume", 0);
        HelperSoundController.ChangeAllVolume(0);
        EngineHost.Frame();
        Assert.True(music.mute && first.SoundAudioSource.mute);
        Assert.True(GameObject.Find("Cow").GetComponent<AudioSource>().mute);
        HelperSoundController.ChangeAllVolume(1);
        Assert.False(music.mute || first.SoundAudioSource.mute);

        PlayerPrefs.SetFloat("all_sound_volume", 1);
        adventure.musicPlayer.Play();
        // The fade-out stops the music, clears fadeRequested and leaves the volume back at 1.
        // PlayMusic with fading then starts it again.
        adventure.StopMusic(true);
        Stage.RunUntil(() => !adventure.musicPlayer.isPlaying, 5);
        Stage.RunUntil(() => !adventure.fadeRequested, 5);
        Assert.Equal(1f, adventure.musicPlayer.volume);
        Assert.False(adventure.musicPlayer.isPlaying);
        adventure.PlayMusic(true, true);
        Stage.RunUntil(() => !adventure.fadeRequested, 5);
        Assert.True(adventure.musicPlayer.isPlaying);
        Stage.NoErrors();
    }
}
