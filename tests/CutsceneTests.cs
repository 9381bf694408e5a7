using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each fact, so the host is reset before every
    /// test and no scene, pref or log carries over from the one before.
    /// </summary>
    public CutsceneTests() { EngineHost.Reset(); }

    // The father's book is tossed, lands, is talked about, then walked to and picked up.
    [Fact]
    public void FatherBookIsTossedThenHandedOver()
    {
        Room room = null;
        GameObject book = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            Stage.Make("Ground", 0, -140).Box(2000, 20);
            book = Stage.Make("Book", -60, -60);
            book.Box(20, 20);
            // The book starts hidden and kinematic at y -60: the first assert expects the shelf
            // click to show it at once, and the later y check expects it to have fallen below
            // -100.
            book.With<MeshRenderer>(r => r.enabled = false);
            book.With<Rigidbody>(b => { b.isKinematic = true; b.mass = 20; });
            book.With<InteractableObject>(o =>
            {
                o.enabled = false;
                o.giveItem = true;
                o.destroyOnPick = true;
                o.itemToGive = new InventoryItem { itemName = "livro", spriteName = "livro" };
                o.objectResponses = new List<string> { "Vou guardar." };
            });
            var shelf = Stage.Make("Shelf", 0, 100);
            shelf.Box(40, 40);
            // The click at (0, 100) lands on this shelf; the test expects the book shown within
            // that same call.
            shelf.With<StaticInteractableObject>(s => { s.objectResponses = new List<string> { "O que é isso?" }; s.triggerEvent = true; });
            shelf.With<FatherBookEvent>(e => e.fatherBook = book);
        });
        room.Open();
        Stage.Click(0, 100);
        Assert.True(book.GetComponent<Renderer>().enabled);
        Stage.RunUntil(() => room.text.textField.text == "O caderno do meu pai.");
        Assert.True(book.transform.position.y < -100);
        Assert.False(room.player.inputEnabled);
        // destroyOnPick means the book's object is gone once picked, which ends this wait; the
        // item must then be in the inventory.
        Stage.RunUntil(() => !book);
        Assert.True(room.inventory.ContainsItem("livro"));
        // Input is checked only after one more frame, so its return may lag the pickup by a frame.
        EngineHost.Frame();
        Assert.True(room.player.inputEnabled);
        Stage.NoErrors();
    }

    // The end movie steps its frames with the song, then goes on to Music.
    [Fact]
    public void EndMovieFollowsTheSongThenLoadsMusic()
    {
        tk2dSprite movie1 = null;
        EngineHost.BuildScene("EndGame", () =>
        {
            Stage.MainCamera();
            Stage.Make("Transition").With<SceneTransition>(t => t.timeToResize = 0.2f);
            // Fourteen frame names: i + 3 formatted with two digits gives filme03 for i = 0 and
            // filme16 for i = 13.
            var frames = new tk2dSpriteCollectionData { spriteDefinitions = Enumerable.Range(0, 14).Select(i => new tk2dSpriteDefinition { name = "filme" + (i + 3).ToString("00") }).ToArray() };
            var song = Stage.Make("Song").With<AudioSource>(a => a.clip = Stage.Clip("final", 2.8f));
            movie1 = Stage.Make("Movie1").With<tk2dSprite>(s => s.Collection = frames);
            movie1.gameObject.With<AlphaFade>();
            var text = Stage.Make("Text").With<tk2dSprite>();
            Stage.Text("Words", text.gameObject);
            Stage.Make("Movie").With<EndGameMovie>(m =>
            {
                m.song = song;
                m.movie1 = movie1;
                m.movie2 = Stage.Make("Movie2").With<tk2dSprite>(s => s.Collection = frames);
                m.gaby = Stage.Make("Reflection").With<tk2dSprite>();
                m.text = text.gameObject;
                m.spriteName = "filme";
            });
        });
        EngineHost.RunSeconds(0.5f);
        Assert.True(GameObject.Find("Song").GetComponent<AudioSource>().isPlaying);
        // The expected names fit one frame per 0.2 s (2.8 s of song over 14 frames): 0.5 s falls
        // in the third frame, filme05, and 1.5 s in the eighth, filme10.
        Assert.Equal("filme05", movie1.spriteName);
        EngineHost.RunSeconds(1f);
        Assert.Equal("filme10", movie1.spriteName);
        Stage.RunUntil(() => Application.loadedLevelName == "Music", 10);
        Stage.NoErrors();
    }

    /// <summary>
    /// The chair's fix starts without a click. The suit pref changes on the first frame, the player
    /// walks to near JujuPos, Vush shows while Juju plays FixHair, and later the player's clip uses
    /// the new suit.
    /// </summary>
    [Fact]
    public void HairIsFixedAfterTheWalkAndInputComesBack()
    {
        Room room = null;
        tk2dSpriteAnimator juju = null, vush = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            juju = Stage.Make("Juju", 120, -100).Animator("Idle", "Talking", "FixHair");
            vush = Stage.Make("Vush", 100, -100).Animator("ChapinhaFix");
            // Vush starts hidden, and its renderer turning on is the sign the walk has ended.
            vush.GetComponent<Renderer>().enabled = false;
            Stage.Make("Chair").With<FixHairUnlockable>(f => { f.jujuAnim = juju; f.vushAnimation = vush; f.jujuPos = Stage.Make("JujuPos", 80, -100).transform; });
        });
        EngineHost.Frame();
        Assert.Equal("GreenDressGoodHair", PlayerPrefs.GetString("gaby_suit"));
        Stage.RunUntil(() => vush.GetComponent<Renderer>().enabled);
        // JujuPos is at x 80, so the player must have walked to within 5 units of it.
        Assert.True(room.player.transform.position.x > 75);
        Assert.Equal("FixHair", juju.CurrentClip.name);
        Assert.False(room.player.inputEnabled);
        // After 2.1 s more, the player's clip name must end with the new suit and Vush must be
        // hidden again, before input has been checked.
        EngineHost.RunSeconds(2.1f);
        Assert.EndsWith("GreenDressGoodHair", room.player.anim.CurrentClip.name);
        Assert.False(vush.GetComponent<Renderer>().enabled);
        Stage.RunUntil(() => room.player.inputEnabled);
        // The text box must show the closing line starting with Perfeito! once input is back.
        Assert.StartsWith("Perfeito!", room.text.textField.text);
        Stage.NoErrors();
    }

    [Fact]
    public void SocketExplosionGivesBadHairAndBringsJujuIn()
    {
        Room room = null;
        SpeakingClikableEvents talk = null;
        GameObject juju = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            var socket = Stage.Make("Socket", 60, -100);
            // The talk component sits under the socket; the test expects it off while the scene
            // plays and back on at the end.
            talk = Stage.Make("JujuTalk", 0, 0, socket).With<SpeakingClikableEvents>(d => d.objectResponses = new List<string> { "Vamos arrumar isso." });
            // Juju's walker starts inactive at x 300; it must be activated and end exactly on
            // JujuTo (150, -100).
            juju = Stage.Make("JujuWalk", 300, -100, null, false);
            Stage.Make("JujuSprite", 0, 0, juju).Animator("Idle", "Talking");
            var boom = Stage.Make("Boom", 60, -100).Animator("ChapinhaExplosion!");
            socket.With<PlayAnimationUnlockable>(p =>
            {
                p.socketFinalPos = Stage.Make("SocketPos", 50, -100).transform;
                p.phase1 = true;
                p.jujuInteractble = juju;
                p.jujuInteractbleInitialPos = Stage.Make("JujuFrom", 300, -100).transform;
                p.jujuInteractbleFinalPos = Stage.Make("JujuTo", 150, -100).transform;
                p.chapinhaExplosion = boom;
            });
        });
        EngineHost.Frame();
        Assert.False(talk.enabled);
        Stage.RunUntil(() => juju.activeSelf);
        // One second after Juju appears, the suit pref must already be BadHair and the text must
        // start with NOSSA!
        EngineHost.RunSeconds(1f);
        Assert.Equal("BadHair", PlayerPrefs.GetString("gaby_suit"));
        Assert.StartsWith("NOSSA!", room.text.textField.text);
        // Talking comes back only after Juju arrives, and the position is compared exactly, so the
        // walk must stop on the target point itself.
        Stage.RunUntil(() => talk.enabled);
        Assert.Equal(new Vector3(150, -100, 0), juju.transform.position);
        Assert.Equal("O que houve? Que estouro foi esse?", room.text.textField.text);
        Stage.NoErrors();
    }

    [Fact]
    public void GuitarIsKnockedLooseThenAClickLoadsTheNextLevel()
    {
        Room room = null;
        GameObject guitar = null, bag = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            guitar = Stage.Make("Guitar", 90, -40);
            guitar.Animator("Guitar");
            // The guitar is held still with no gravity until the poke; 3.2 s after the poke clip
            // starts, its velocity must point left (negative x).
            guitar.With<Rigidbody>(b => { b.isKinematic = true; b.useGravity = false; });
            bag = Stage.Make("FeatherBag", 0, 0);
            bag.Animator("FeatherBag!");
            // The feather bag starts hidden and must be shown about a second after the Ufa! line.
            bag.GetComponent<Renderer>().enabled = false;
            Stage.Make("Shelf").With<GettingTheGuitarUnlockable>(g =>
            {
                g.guitar = guitar;
                g.guitarPokePos = Stage.Make("PokePos", 70, -100).transform;
                g.doActor = Stage.Make("Do", 200, -100).Animator("Idle", "Talking");
                g.featherBagDeafult = bag.GetComponent<tk2dSpriteAnimator>();
                g.levelToLoad = "Game5-StaticAdventureRoom";
            });
        });
        Stage.RunUntil(() => room.player.anim.CurrentClip.name == "PokingGuitar");
        EngineHost.RunSeconds(3.2f);
        Assert.True(guitar.GetComponent<Rigidbody>().velocity.x < 0);
        Assert.StartsWith("Ufa!", room.text.textField.text);
        EngineHost.RunSeconds(1f);
        Assert.True(bag.GetComponent<Renderer>().enabled);
        // A click right after the bag appears must not load the level; only a click after 3 s more
        // does, so early clicks must be ignored.
        Stage.Click(0, 0);
        Assert.NotEqual("Game5-StaticAdventureRoom", Application.loadedLevelName);
        EngineHost.RunSeconds(3f);
        Stage.Click(0, 0);
        Stage.RunUntil(() => Application.loadedLevelName == "Game5-StaticAdventureRoom");
        Stage.NoErrors();
    }

    [Fact]
    public void StoryScenesStepThroughTheirPhases()
    {
        Room room = null;
        tk2dSpriteAnimator gaby = null;
        // This builder is only registered, for the level the reading ends in. It reassigns room,
        // so every check after the load reads that scene's Room.
        EngineHost.RegisterScene("Game5-StaticAdventureRoom", () =>
        {
            room = new Room();
            var girls = Stage.Make("Girls", -300, -100);
            // Lu starts in Walking; once the girls reach GirlsTo, she must be back in Idle.
            Stage.Make("Lu", 0, 0, girls).Animator("Idle", "Walking").Play("Walking");
            var rita = Stage.Make("Rita", 400, -100);
            rita.Animator("Idle", "Walking");
            var challenge = Stage.Make("Challenge").With<HorseRaceChalenge>(h =>
            {
                h.phase1 = true;
                h.girls = girls;
                h.girlsInitialPos = Stage.Make("GirlsFrom", -300, -100).transform;
                h.girlsFinalPos = Stage.Make("GirlsTo", -100, -100).transform;
                h.rita = rita;
                h.ritaInitialPos = Stage.Make("RitaFrom", 400, -100).transform;
                h.ritaFinalPos = Stage.Make("RitaTo", 200, -100).transform;
            });
            Stage.Make("Talk", 0, 0, challenge.gameObject).With<SpeakingClikableEvents>(d => { d.enabled = false; d.objectResponses = new List<string> { "Uma corrida?" }; });
            var door = Stage.Make("Stable", 300, 0);
            door.Box(40, 40);
            door.With<LoadSceneUnlockableBehaviour>(l => l.levelToLoad = "HorseRace");
        });
        EngineHost.BuildScene("Game5-Reading", () =>
        {
            room = new Room();
            gaby = Stage.Make("GabySitting", 50, -100).Animator("Idle", "Talking", "SittingDown!", "SitTalking");
            Stage.Make("Reading").With<FatherBookReadingEvent>(r => { r.phase1 = true; r.gaby = gaby; r.phrases = new List<string> { "Querida filha,", "cuide da fazenda." }; });
        });
        room.Open();
        Assert.StartsWith("Acho que agora", room.text.textField.text);
        // The first click sits Gaby down, and a second click while SittingDown still plays must
        // change nothing. After 0.5 s a click starts the phrases, and each later click moves to
        // the next one.
        Stage.Click(0, 200);
        Assert.Equal("SittingDown", gaby.CurrentClip.name);
        Stage.Click(0, 200);
        Assert.Equal("SittingDown", gaby.CurrentClip.name);
        EngineHost.RunSeconds(0.5f);
        Stage.Click(0, 200);
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("Querida filha,", room.text.textField.text);
        Stage.Click(0, 200);
        EngineHost.RunSeconds(0.7f);
        Assert.Equal("cuide da fazenda.", room.text.textField.text);
        Stage.Click(0, 200);
        Stage.RunUntil(() => Application.loadedLevelName == "Game5-StaticAdventureRoom");

        // Fetched before the wait so that the same component is checked while it is off and after
        // it turns on.
        var talk = GameObject.Find("Talk").GetComponent<SpeakingClikableEvents>();
        EngineHost.RunSeconds(4f);
        // Four seconds after the load the girls must stand exactly on GirlsTo, while talking stays
        // off until Rita has also arrived at RitaTo.
        Assert.Equal(new Vector3(-100, -100, 0), GameObject.Find("Girls").transform.position);
        Assert.Equal("Idle", GameObject.Find("Lu").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        Assert.False(talk.enabled);
        Stage.RunUntil(() => talk.enabled);
        Assert.Equal(new Vector3(200, -100, 0), GameObject.Find("Rita").transform.position);
        // The pref marks that the room was reached from the story scene.
        Assert.Equal(1, PlayerPrefs.GetInt("CameFromStory"));

        // The click on the stable door must load HorseRace through its
        // LoadSceneUnlockableBehaviour.
        Stage.Click(300, 0);
        Stage.RunUntil(() => Application.loadedLevelName == "HorseRace");
    }

    [Fact]
    public void EffectsFadePulseAndBlinkInTime()
    {
        tk2dTextMesh fading = null, rating = null;
        tk2dSprite hint = null;
        EngineHost.BuildScene("Effects", () =>
        {
            fading = Stage.Text("Title");
            fading.gameObject.With<FadingText>(f => { f.text = fading; f.type = FadeType.FadeIn; });
            rating = Stage.Text("Rating");
            rating.gameObject.With<PerformanceTextEffect>(p => { p.pulse = true; p.scaleSpeed = 1f; });
            hint = Stage.Make("Hint").With<tk2dSprite>();
            // The hint must stay at full alpha for timeToShowStuckEffect (1 s) and then blink
            // once.
            hint.gameObject.With<StuckEffectController>(s => { s.timeToShowStuckEffect = 1f; s.totalBlinkTimes = 1; s.alphaSpeed = 2f; });
        });
        EngineHost.RunSeconds(0.5f);
        // A fade-in about half done at 0.5 s: alpha near 0.5 here, and fully 1 by 1.5 s.
        Assert.InRange(fading.color.a, 0.4f, 0.6f);
        Assert.Equal(0.98f, rating.transform.localScale.x, 3);
        Assert.Equal(1f, hint.color.a);
        EngineHost.RunSeconds(1f);
        Assert.Equal(1f, fading.color.a);
        Assert.True(hint.color.a < 1f);
        // The single blink must bring alpha back to exactly 1.
        Stage.RunUntil(() => hint.color.a == 1f, 1f);
        Assert.True(rating.color.a < 1f);
        EngineHost.RunSeconds(2f);
        // By 3.5 s the rating text must have faded out and its object been destroyed; the bare
        // check relies on a destroyed object converting to false, as in Unity.
        Assert.False(rating);
    }
}
