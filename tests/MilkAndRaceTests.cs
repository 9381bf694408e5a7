/*
 * Tests two minigames. In the milking game, a clock counts down while downward pulls on a tit add
 * milk, and the end text follows the litres against milkingsNeeded. A start-page variant stays
 * paused until its play action is sent. In the race, a RockSpawner places rocks ahead of the
 * distance raced until the finish is placed. Milk builds the milking scene with one tit and a set
 * number of seconds. Tests then drive the game through presses, pointer moves and simulated time,
 * and read the HUD texts, the GameOverManager texts, the manager state and the analytics log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MilkAndRaceTests
{
    public MilkAndRaceTests() { EngineHost.Reset(); Minigame.isSolo = false; }

    static MilkTheCowManager Milk(float seconds)
    {
        MilkTheCowManager manager = null;
        EngineHost.BuildScene("MilkTheCow", () =>
        {
            Stage.MainCamera();
            Stage.GameOver();
            // The single tit has a 30×60 box at the origin, so presses at (0, 0) land on it.
            var tit = Stage.Make("Tit", 0, 0);
            tit.Box(30, 60);
            manager = Stage.Make("Manager").With<MilkTheCowManager>(m =>
            {
                // The cast truncates the seconds, so a value such as 1.9 would give a one-second
                // game.
                m.minigameTimeInSeconds = (int)seconds;
                m.titSlerpSpeed = 0.2f;
                m.titList = new List<CowTit> { tit.With<CowTit>() };
                m.hudClock = Stage.Text("Clock");
                m.hudMilkings = Stage.Text("Milk");
                m.sndSquirts = new[] { HelperSoundController.ClibLib.ClipID.SOUND_MILK_1 };
            });
        });
        return manager;
    }

    // The clock counts down while running, pulls add milk on the HUD, the result matches it.
    [Fact]
    public void PullsAddMilkUntilTheClockEnds()
    {
        var manager = Milk(5);
        // After 1.5 of 5 seconds, 3.5 seconds remain, and the clock shows 0:03.
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("0:03", manager.hudClock.text);
        // Each pass presses the tit, moves the pointer 40 down and releases it; with the final
        // press and release, the HUD reads 1.6.
        for (int i = 0; i < 16; i++)
        {
            Stage.Press(0, 0);
            Stage.Point(0, -40);
            EngineHost.Frame();
            EngineHost.ReleaseMouse();
            EngineHost.Frame();
        }
        Stage.Press(0, 0);
        EngineHost.ReleaseMouse();
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal("1.6", manager.hudMilkings.text);
        // After release the tit is back at the origin.
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Tit").transform.position);
        Stage.RunUntil(() => manager.state == MinigameStates.END, 4);
        // The end text writes the litres with a decimal comma, while the analytics line uses a
        // point.
        Assert.Equal("Você conseguiu 1,6 litro de leite e a vó Laura ficou satisfeita.", GameOverManager.instance.wonText.text);
        Assert.True(GameOverManager.instance.wonScreen.activeSelf);
        Assert.Contains("Analytics event: resultado /game-over/bom/dia-1", Stage.Analytics());
        Assert.Contains(Stage.Analytics(), l => l.StartsWith("Analytics event: pontuacao /litros-1.6"));
        Stage.NoErrors();
    }

    [Fact]
    public void MilkMessageFollowsTheLitres()
    {
        // Keys are litres set directly; with 3 needed, only 3.5 wins, and 0, 1.0 and 2.5 each get
        // their own losing wording.
        var bands = new Dictionary<float, string>
        {
            { 0f, "Você não conseguiu nenhum litro de leite e a vó Laura não ficou satisfeita." },
            { 1f, "Você só conseguiu 1,0 litro de leite e a vó Laura não ficou satisfeita." },
            { 2.5f, "Você só conseguiu 2,5 litros de leite e a vó Laura não ficou satisfeita." },
            { 3.5f, "Você conseguiu 3,5 litros de leite e a vó Laura ficou satisfeita." },
        };
        foreach (var band in bands)
        {
            var manager = Milk(1);
            manager.milkingsNeeded = 3;
            manager.totalMilkings = band.Key;
            // 1.1 seconds is past the one-second clock, so the game has ended and its text is set.
            EngineHost.RunSeconds(1.1f);
            // The text to read is chosen the same way: the won text when the litres reach the
            // needed amount, otherwise the lost text.
            var text = band.Key >= manager.milkingsNeeded ? GameOverManager.instance.wonText : GameOverManager.instance.lostText;
            Assert.Equal(band.Value, text.text);
        }
    }

    [Fact]
    public void StartPageWaitsForThePlayButton()
    {
        MilkTheCowManager manager = null;
        // In the " 1" variant the manager stays PAUSED after two seconds and records this scene in
        // CameFromLevel.
        EngineHost.BuildScene("MilkTheCow 1", () =>
        {
            Stage.MainCamera();
            Stage.GameOver();
            Stage.Make("HudCamera").With<Camera>();
            Stage.Make("Start Page");
            Stage.Make("Instructions").With<InstructionsManager>(i => i.infoScreen = Stage.Make("Info", 0, 0, null, false));
            manager = Stage.Make("Manager").With<MilkTheCowManager>(m => { m.minigameTimeInSeconds = 5; m.hudClock = Stage.Text("Clock"); m.hudMilkings = Stage.Text("Milk"); });
            // textBG is not public, so it is set through reflection.
            typeof(MilkTheCowManager).GetField("textBG", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, Stage.Make("TextBG"));
        });
        EngineHost.RunSeconds(2f);
        Assert.Equal(MinigameStates.PAUSED, manager.state);
        Assert.Equal("MilkTheCow 1", PlayerPrefs.GetString("CameFromLevel"));
        manager.SendMessage("PlayButtonAction");
        // The play action removes the start page and opens the info screen; Resume closes it and
        // starts the clock, which reads 0:03 after 1.5 seconds.
        Assert.Null(GameObject.Find("Start Page"));
        Assert.True(InstructionsManager.instance.infoScreen.activeSelf);
        InstructionsManager.instance.Resume();
        Assert.False(InstructionsManager.instance.infoScreen.activeSelf);
        EngineHost.RunSeconds(1.5f);
        Assert.Equal("0:03", manager.hudClock.text);
        // With the text background hidden, Pause still keeps the game paused through a second of
        // time.
        GameObject.Find("TextBG").SetActive(false);
        InstructionsManager.instance.Pause();
        EngineHost.RunSeconds(1f);
        Assert.Equal(MinigameStates.PAUSED, manager.state);
        Stage.NoErrors();
    }

    // Rocks appear at random lanes ahead of the distance raced until the end is placed.
    [Fact]
    public void RocksAppearAheadUntilTheEndThenTheRaceEnds()
    {
        HorseRaceManager race = null;
        GameObject rocks = null, end = null;
        EngineHost.BuildScene("HorseRace", () =>
        {
            Stage.MainCamera();
            end = Stage.Make("Finish", 0, 0, null, false);
            // At speed 1000 with a race length of 5000, the finish is placed at x 5000 and the
            // race ends at that distance.
            race = Stage.Make("Race").With<HorseRaceManager>(h => { h.speed = 1000; h.raceLength = 5000; h.raceEnd = end; });
            rocks = Stage.Make("Rocks");
            var prefab = EngineHost.MakePrefab(Stage.Make("RockPrefab"));
            Stage.Make("Spawner").With<RockSpawner>(r =>
            {
                // The lanes are at x 800 with y 100, 0 and -100; each rock takes one of them.
                r.slots = new[] { 100f, 0f, -100f }.Select(y => Stage.Make("Lane", 800, y).transform).ToList();
                r.minimumTimeToSpawn = 0.25f;
                r.maximumTimeToSpawn = 0.5f;
                r.rockPrefab = prefab;
                r.rockParent = rocks.transform;
            });
        });
        // Two seconds with spawn gaps of 0.25 to 0.5 seconds leave between 3 and 8 rocks, each
        // named Rock and placed between x 1050 and 2800.
        EngineHost.RunSeconds(2f);
        var spawned = rocks.transform.childCount;
        Assert.InRange(spawned, 3, 8);
        foreach (Transform rock in rocks.transform)
        {
            Assert.Equal("Rock", rock.name);
            Assert.InRange(rock.position.x, 1050, 2800);
        }
        // While the race is paused, no rocks are spawned.
        race.state = MinigameStates.PAUSED;
        EngineHost.RunSeconds(1f);
        Assert.Equal(spawned, rocks.transform.childCount);
        race.state = MinigameStates.RUNNING;
        // Once the finish has been placed, no further rocks appear before the race ends with
        // totalDistance equal to the race length.
        Stage.RunUntil(() => race.endSpawned);
        Assert.True(end.activeSelf);
        Assert.Equal(5000, end.transform.position.x);
        spawned = rocks.transform.childCount;
        Stage.RunUntil(() => race.state == MinigameStates.END);
        Assert.Equal(spawned, rocks.transform.childCount);
        Assert.Equal(5000, race.totalDistance);
    }
}
