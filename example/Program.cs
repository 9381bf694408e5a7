// The start: does the host's part as Unity would. It builds the splash screen, the main menu and the
// first story screen as their scenes hold them, runs frames, presses Play as the menu's button
// would, steps through the story screen and prints what the scripts did.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // Reset also clears the registered scene builders and the list of loaded scenes, so the
        // registrations below must come after it.
        EngineHost.Reset();
        // Registered scenes are built only when a script loads them by name. The splash is built
        // at once instead.
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Event0-Introduction1", Story);
        EngineHost.BuildScene("Splash", () => new GameObject("Banner").AddComponent<AdmobBanner>());

        // At the default step of one sixtieth of a second, 4.5 seconds is about 270 frames.
        EngineHost.RunSeconds(4.5f);
        Console.WriteLine("After the splash: " + Application.loadedLevelName);

        // Aims at the Play button, which MainMenu places 100 below the centre with a 200 by 60
        // collider.
        Click(0, -100);
        EngineHost.RunSeconds(0.5f);
        Console.WriteLine("After Play: " + Application.loadedLevelName);

        for (int i = 0; i < 4; i++)
        {
            Click(0, 0);
            // Takes the first tk2dSprite found as the story background, the one sprite that Story
            // builds.
            Console.WriteLine("Story screen: " + ((tk2dSprite)UnityEngine.Object.FindObjectsOfType(typeof(tk2dSprite))[0]).spriteName);
        }
        EngineHost.RunSeconds(1.5f);

        Console.WriteLine("Scenes loaded: " + string.Join(", ", EngineHost.LoadedScenes));
    }

    static void MainMenu()
    {
        Camera();
        var menu = new GameObject("Menu").AddComponent<ButtonBehaviors>();
        menu.resumeGameScreen = new GameObject("ResumeGame");
        menu.resumeGameScreen.SetActive(false);
        menu.confirmPopupScreen = new GameObject("ConfirmPopup");
        menu.confirmPopupScreen.SetActive(false);
        menu.playButton = new GameObject("Play");
        menu.playButton.transform.position = new Vector3(0, -100, 0);
        menu.playButton.AddComponent<BoxCollider>().size = new Vector3(200, 60, 1);
        var button = menu.playButton.AddComponent<tk2dButton>();
        button.targetObject = menu.gameObject;
        button.messageName = "CheckForSavedGame";
        var tracker = new GameObject("Tracker").AddComponent<AnaltyicsAutoTracker>();
        // screenName is a private field, so it is set through reflection.
        typeof(AnaltyicsAutoTracker).GetField("screenName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tracker, "/capa");
    }

    static void Story()
    {
        Camera();
        new GameObject("Transition").AddComponent<SceneTransition>().timeToResize = 0.5f;
        var bg = new GameObject("BG").AddComponent<tk2dSprite>();
        bg.SetSprite("1");
        var story = new GameObject("Story").AddComponent<StoryManager>();
        story.BG = bg;
        // No builder is registered under this name, so if a script loads it, LoadScene finds none
        // and the scene comes up empty.
        story.levelToLoad = "Event0-Introduction2";
    }

    static void Camera()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -100);
    }

    static void Click(float x, float y)
    {
        // Turns centre-relative coordinates into screen pixels: at the default 1024 by 768,
        // Click(0, -100) becomes (512, 284).
        EngineHost.MoveMouse(x + Screen.width / 2f, y + Screen.height / 2f);
        EngineHost.PressMouse();
        // Press and release fall in separate frames, so a script sees the button go down in one
        // frame and up in the next.
        EngineHost.Frame();
        EngineHost.ReleaseMouse();
        EngineHost.Frame();
    }
}
