/*
 * Provides the test fixtures. Stage makes game objects and components in code and turns world
 * points into mouse input played through EngineHost. Room assembles a full adventure room from
 * those pieces. Every input helper ends by stepping frames, so the game sees press and release in
 * separate updates. The assembly attribute runs tests one at a time because they share
 * EngineHost's static state and the games' singleton instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds in code what the game's scenes hold, and plays input through the engine host.
/// </summary>
static class Stage
{
    /// <summary>
    /// The object is parented before it is placed, with local values reset, and then given its
    /// world position. z is kept from the transform, which after parenting is the parent's z.
    /// Deactivation comes last.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = new Vector3(x, y, go.transform.position.z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The setter runs right after AddComponent, before any frame is stepped, so its values are in
    /// place before the component's first update.
    /// </summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static BoxCollider Box(this GameObject go, float width, float height, bool trigger = false)
    {
        // Depth is always 10; only width and height vary.
        return go.With<BoxCollider>(b => { b.size = new Vector3(width, height, 10); b.isTrigger = trigger; });
    }

    public static Camera MainCamera(float x = 0, float y = 0)
    {
        var go = Make("Main Camera", x, y);
        go.tag = "MainCamera";
        // z -100 puts the camera in front of objects at z 0 and of the room floor at z 50.
        go.transform.position = new Vector3(x, y, -100);
        return go.With<Camera>();
    }

    /// <summary>A sprite with an animator whose looping clips have these names; "name!" plays once.</summary>
    public static tk2dSpriteAnimator Animator(this GameObject go, params string[] clips)
    {
        go.With<MeshRenderer>();
        go.With<tk2dSprite>();
        // Each clip has 6 frames at 12 fps, which is half a second per pass. "PickUp!" becomes a
        // clip named "PickUp" that plays once, while names without "!" loop.
        return go.With<tk2dSpriteAnimator>(a => a.Library = new tk2dSpriteAnimation
        {
            clips = clips.Select(c => new tk2dSpriteAnimationClip
            {
                name = c.TrimEnd('!'),
                frames = 6,
                fps = 12,
                wrapMode = c.EndsWith("!") ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop
            }).ToArray()
        });
    }

    public static tk2dTextMesh Text(string name, GameObject parent = null)
    {
        return Make(name, 0, 0, parent).With<tk2dTextMesh>();
    }

    /// <summary>Moves the mouse over a world point seen by the camera, presses, then releases a frame later.</summary>
    public static void Click(float x, float y, Camera camera = null)
    {
        // Press and release fall in separate frames, and one more frame follows the release.
        Press(x, y, camera);
        EngineHost.ReleaseMouse();
        EngineHost.Frame();
    }

    public static void Press(float x, float y, Camera camera = null)
    {
        Point(x, y, camera);
        EngineHost.PressMouse();
        EngineHost.Frame();
    }

    /// <summary>Holds button 0 on a point long enough to drag, moves to another point and releases there.</summary>
    public static void Drag(Vector3 from, Camera fromCamera, Vector3 to, Camera toCamera)
    {
        Press(from.x, from.y, fromCamera);
        EngineHost.RunSeconds(0.2f);
        Point(to.x, to.y, toCamera);
        EngineHost.Frame();
        EngineHost.ReleaseMouse();
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public static void Point(float x, float y, Camera camera = null)
    {
        // Maps a world point to screen pixels at one unit per pixel, centred on the camera. For
        // example, with the camera at x 0 and a screen 800 wide, world x 30 becomes pixel 430. A
        // camera that has moved shifts the result, which is why a specific camera can be passed.
        var p = (camera ?? Camera.main).transform.position;
        EngineHost.MoveMouse(x - p.x + Screen.width / 2f, y - p.y + Screen.height / 2f);
    }

    public static void RunUntil(Func<bool> done, float maxSeconds = 30)
    {
        // Each frame counts as 1/60 s, so the default 30 seconds allows 1800 frames. done is
        // checked before every frame, so a condition that is already true returns without
        // stepping.
        for (float t = 0; !done(); t += 1f / 60f)
        {
            Assert.True(t < maxSeconds, "timed out");
            EngineHost.Frame();
        }
    }

    public static void NoErrors()
    {
        // The failure message lists every logged error.
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    public static List<string> Analytics()
    {
        // Returns the log lines starting with "Analytics", in the order they were logged.
        return EngineHost.Log.Where(l => l.StartsWith("Analytics")).ToList();
    }

    /// <summary>The minigames' result screens.</summary>
    public static GameOverManager GameOver()
    {
        return Make("GameOver").With<GameOverManager>(g =>
        {
            g.wonScreen = Make("Won", 0, 0, null, false);
            g.lostScreen = Make("Lost", 0, 0, null, false);
            g.wonText = Text("WonText", g.wonScreen);
            g.lostText = Text("LostText", g.lostScreen);
        });
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono at 1000 samples a second with seconds × 1000 samples, so it lasts the
        // given time; 0.2 gives 200 samples.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }
}

/// <summary>
/// A room as the adventure scenes hold it: camera, star transition, player on a floor, speech box,
/// inventory HUD (seen by its own camera, far from the room) and the minigame-style HUD manager.
/// </summary>
class Room
{
    public Camera camera;
    public SceneTransition transition;
    public PlayerBehaviour player;
    public InteractionTextController text;
    public InventoryController inventory;
    public InstructionsManager instructions;
    public Camera hudCamera;
    public List<InventoryButton> slots = new List<InventoryButton>();
    public GameObject floor;

    public const string Outfits = "";

    public Room(int slotCount = 4)
    {
        camera = Stage.MainCamera();
        Stage.Make("SaveGame").With<GameSateData>();
        // The star resizes over 0.5 s toward a final scale of 0, and Open waits 0.6 s to get past
        // it.
        transition = Stage.Make("Transition").With<SceneTransition>(t => { t.timeToResize = 0.5f; t.finalScale = 0; });
        var star = Stage.Make("Star", 0, 0, transition.gameObject);
        star.With<MeshRenderer>();
        transition.star = star;

        floor = Stage.Make("Floor", 0, -100);
        floor.With<BoxCollider>(b => b.size = new Vector3(2000, 400, 1));
        // The floor sits at z 50, behind the player and objects at z 0, and is only 1 deep.
        floor.transform.position = new Vector3(0, -100, 50);

        var playerObject = Stage.Make("Gaby", 0, -100);
        playerObject.layer = LayerMask.NameToLayer("Player");
        playerObject.tag = "Player";
        playerObject.Box(20, 40);
        var anim = Stage.Make("GabySprite", 0, 0, playerObject).Animator("Idle", "Walking", "Talking", "PickUp!", "PickDown!",
            "IdleBadHair", "TalkingBadHair", "WalkingBadHair", "IdleGreenDressGoodHair", "TalkingGreenDressGoodHair", "WalkingGreenDressGoodHair",
            "IdleGreenDress", "TalkingGreenDress", "WalkingGreenDress", "SittingDown!", "SitTalking", "PokingGuitar");
        player = playerObject.With<PlayerBehaviour>(p =>
        {
            p.anim = anim;
            p.selfItemUsage = Stage.Make("SelfUsageItemCollider", 0, 0, playerObject);
            p.selfItemUsage.layer = 2;
            p.minBound = Stage.Make("MinBound", -500, 0).transform;
            p.maxBound = Stage.Make("MaxBound", 500, 0).transform;
            p.maxPlayerY = 200;
            // layerMask 1 covers layer 0, which the floor is on. obstacleLayerMask 1 << 12 matches
            // objects on layer 12, such as the fence in RoomTests.
            p.layerMask = 1;
            p.obstacleLayerMask = 1 << 12;
            p.speed = 200;
            p.obstaclesColliding = new List<Collider>();
        });
        player.selfItemUsage.Box(40, 60);

        var box = Stage.Make("TextBox");
        text = box.With<InteractionTextController>(t =>
        {
            t.textField = Stage.Text("TextField", box);
            t.textBG = Stage.Make("TextBG", 0, 0, box, false);
        });

        // The HUD is placed around x 10000, and slot i sits at x 10000 + 100 × i, so slot 2 is at
        // 10200, with y -300 for every slot.
        var hud = Stage.Make("HUD", 10000, 0);
        hudCamera = Stage.Make("HUDCamera", 10000, 0, hud).With<Camera>();
        hudCamera.transform.position = new Vector3(10000, 0, -100);
        inventory = Stage.Make("Inventory", 10000, 0, hud).With<InventoryController>();
        for (int i = 0; i < slotCount; i++)
        {
            var slot = Stage.Make("Slot" + i, 10000 + 100 * i, -300, hud);
            slot.layer = LayerMask.NameToLayer("Hud");
            slot.Box(80, 80);
            slot.With<MeshRenderer>();
            slot.With<tk2dSprite>();
            var button = slot.With<InventoryButton>(b => b.iventoryImagePrefab = ItemImagePrefab());
            inventory.slots.Add(button);
            slots.Add(button);
        }
        var interfaceCamera = Stage.Make("InterfaceCamera").With<Camera>();
        // A third camera at x 20000 sees the sound buttons placed at x 20450.
        interfaceCamera.transform.position = new Vector3(20000, 0, -100);
        instructions = Stage.Make("Instructions").With<InstructionsManager>(m =>
        {
            m.infoScreen = Stage.Make("InfoScreen", 0, 0, null, false);
            m.btnSoundOn = Stage.Make("SoundOn", 20450, 330);
            m.btnSoundOn.Box(60, 60);
            m.btnSoundOff = Stage.Make("SoundOff", 20450, 330, null, false);
            m.btnSoundOff.Box(60, 60);
        });
    }

    static GameObject ItemImagePrefab()
    {
        var prefab = Stage.Make("ItemImage");
        prefab.With<MeshRenderer>();
        prefab.With<tk2dSprite>();
        return EngineHost.MakePrefab(prefab);
    }

    /// <summary>Runs until the star has opened and the inventory has loaded.</summary>
    public void Open() { EngineHost.RunSeconds(0.6f); }

    public Vector3 SlotPosition(int i) { return slots[i].transform.position; }

    public string Held(int i) { return slots[i].currentItem.itemName; }

    /// <summary>A clickable object on the interactable layer, on the floor at x.</summary>
    public static InteractableObject Clickable(string name, float x, params string[] responses)
    {
        var go = Stage.Make(name, x, -100);
        go.layer = LayerMask.NameToLayer("InteractbleObject");
        go.Box(30, 30);
        // The responses are copied into a new list, so later changes to the array don't reach the
        // object.
        return go.With<InteractableObject>(o => o.objectResponses = new List<string>(responses));
    }

    /// <summary>A clickable object that gives an item.</summary>
    public InteractableObject Giver(string name, float x, InventoryItem item, string response)
    {
        var giver = Clickable(name, x, response);
        giver.giveItem = true;
        giver.itemToGive = item;
        return giver;
    }
}
