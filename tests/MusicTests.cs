/*
 * Plays the note-tapping minigame in simulated time. Music builds the scene in code and fills the
 * manager's non-public fields through Set. Tap clicks a spawned note and returns the rating text,
 * and Active lets RunUntil wait for a note to activate. Each test calls Music, advances engine
 * time, then checks counters, texts, state and the loaded level. The constructor resets the engine
 * host so nothing carries over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MusicTests
{
    public MusicTests() { EngineHost.Reset(); }

    /// <summary>
    /// A wrong field name makes GetField return null and SetValue then throw, so these strings must
    /// match the manager's fields exactly.
    /// </summary>
    static void Set(MusicNoteManager m, string field, object value)
    {
        typeof(MusicNoteManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, value);
    }

    /// <summary>
    /// notes sets the length of the sequence; 0 leaves it empty, which the score test uses to reach
    /// the end with counts it sets by hand.
    /// </summary>
    static MusicNoteManager Music(bool solo, int notes)
    {
        Minigame.isSolo = solo;
        Physics.gravity = new Vector3(0, -490, 0);
        MusicNoteManager manager = null;
        EngineHost.BuildScene("Music", () =>
        {
            Stage.MainCamera();
            Stage.Make("Transition").With<SceneTransition>(t => t.timeToResize = 0.2f);
            Stage.Make("Stage floor", 0, -200).Box(2000, 20);
            Stage.Make("Active zone", 0, 0).Box(2000, 20, trigger: true).gameObject.With<ActiveNoteTrigger>();
            var note = EngineHost.MakePrefab(Stage.Make("Note"));
            note.Box(60, 60);
            note.With<MeshRenderer>();
            note.With<tk2dSprite>();
            note.With<Rigidbody>();
            note.With<NoteStar>();
            var rating = EngineHost.MakePrefab(Stage.Make("Rating"));
            rating.With<tk2dTextMesh>();
            rating.With<PerformanceTextEffect>(p => p.pulse = true);
            manager = Stage.Make("Manager").With<MusicNoteManager>(m =>
            {
                m.counter = Enumerable.Range(0, 3).Select(i => Stage.Make("Count" + i)).ToList();
                Set(m, "defaultNote", note.With<tk2dButton>());
                Set(m, "sequenceNotes", Enumerable.Range(0, notes).Select(i => new MusicNoteManager.NoteConfig()).ToArray());
                Set(m, "minRandomX", Stage.Make("MinX", -450, 200).transform);
                Set(m, "maxRandomX", Stage.Make("MaxX", 450, 200).transform);
                m.performanceTextPrefab = rating;
                m.performanceTextPosition = Stage.Make("RatingPos");
                // Only reloadButton and gameOverArea start inactive; the first test expects
                // reloadButton to be active once the round reaches END.
                foreach (var f in new[] { "pauseButton", "helpButton", "reloadButton", "gameOverArea", "soundButton" })
                    typeof(MusicNoteManager).GetField(f).SetValue(m, Stage.Make(f, 0, 0, null, f != "reloadButton" && f != "gameOverArea"));
                foreach (var f in new[] { "textScore", "textPerfect", "textGood", "textAfter", "textBefore", "textFinal" })
                    typeof(MusicNoteManager).GetField(f).SetValue(m, Stage.Make(f).With<tk2dTextMesh>(t => t.text = "{num}"));
                foreach (var f in new[] { "bg", "gaby", "messageText" })
                    typeof(MusicNoteManager).GetField(f).SetValue(m, Stage.Make(f).With<tk2dSprite>());
            });
            var sounds = Stage.Make("Sounds");
            sounds.With<HelperSoundController>(h =>
            {
                h.BGMusicAudioSource = sounds.With<AudioSource>(a => a.clip = Stage.Clip("ending", 2f));
                h.SoundAudioSource = sounds.With<AudioSource>();
            });
        });
        return manager;
    }

    static string Tap(MusicNoteManager manager, int note)
    {
        var p = manager.instantiatedNotes[note].transform.position;
        Stage.Click(p.x, p.y);
        // Copies of the rating prefab are named "Rating(Clone)"; when several exist, the last one
        // found is the one read.
        return ((tk2dTextMesh)Object.FindObjectsOfType(typeof(tk2dTextMesh)).Last(t => t.name == "Rating(Clone)")).text;
    }

    static bool Active(MusicNoteManager manager, int note)
    {
        // Null and count are checked before indexing, so this can be polled before any note
        // exists.
        return manager.instantiatedNotes != null && manager.instantiatedNotes.Count > note && manager.instantiatedNotes[note].GetComponent<NoteStar>().noteActivated;
    }

    // After the countdown, notes spawn; taps are rated; solo play ends on the score sheet.
    [Fact]
    public void TapsAreRatedAndSoloPlayShowsTheScoreSheet()
    {
        // A fixed seed makes the random draws repeat from run to run.
        Random.InitState(3);
        var manager = Music(true, 4);
        EngineHost.RunSeconds(2.9f);
        Assert.True(manager.counter[0].activeSelf);
        Assert.Empty(manager.instantiatedNotes);
        Stage.RunUntil(() => manager.instantiatedNotes != null && manager.instantiatedNotes.Count == 1);
        Assert.Equal("Muito Cedo", Tap(manager, 0));
        Stage.RunUntil(() => Active(manager, 1));
        Assert.Equal("musica_estrela_certa", manager.instantiatedNotes[1].GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("Perfeito!", Tap(manager, 1));
        Stage.RunUntil(() => Active(manager, 2));
        // Note 0 is tapped before it activates, and notes 1, 2 and 3 are tapped 0, 1 and 2.2
        // seconds after activating. Each tap lands in a different band, so every counter ends at
        // 1.
        EngineHost.RunSeconds(1f);
        Assert.Equal("Bom!", Tap(manager, 2));
        Stage.RunUntil(() => Active(manager, 3));
        EngineHost.RunSeconds(2.2f);
        Assert.Equal("Muito Tarde", Tap(manager, 3));
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { manager.countBefore, manager.countPerfect, manager.countGood, manager.countAfter });

        EngineHost.RunSeconds(3.1f);
        Assert.Equal(MinigameStates.END, manager.state);
        Assert.True(manager.reloadButton.activeSelf);
        Assert.Equal("30", manager.textScore.text);
        Assert.StartsWith("Você não foi bem", manager.textFinal.text);
        Assert.Equal("Music", Application.loadedLevelName);
        Stage.NoErrors();
    }

    [Fact]
    public void ScoreBandsAndTheStoryEnding()
    {
        var bands = new Dictionary<int, string> { { 340, "Impressionante!" }, { 260, "Falta pouco" }, { 206, "Você tocou muito bem!" }, { 204, "Você não foi bem" } };
        foreach (var band in bands)
        {
            // The counters come from the key: perfect = Key/10 and before = Key%10/6. 340 gives 34
            // and 0, 260 gives 26 and 0, 206 gives 20 and 1, and 204 gives 20 and 0 (4/6
            // truncates). The two lowest bands therefore differ by a single early tap.
            var manager = Music(true, 0);
            manager.countPerfect = band.Key / 10;
            manager.countBefore = band.Key % 10 / 6;
            EngineHost.RunSeconds(3.1f);
            Assert.StartsWith(band.Value, manager.textFinal.text);
        }

        var story = Music(false, 0);
        story.levelToLoadOnEnd = "EndGame";
        EngineHost.RunSeconds(3.1f);
        Assert.Contains("Analytics screen: /historia/fim", EngineHost.Log);
        Stage.RunUntil(() => Application.loadedLevelName == "EndGame", 3);
        // Assert.False uses UnityEngine.Object's bool conversion, which is false for a destroyed
        // object, so the sound controller must be gone after the load.
        Assert.False(HelperSoundController.instance);
    }
}
