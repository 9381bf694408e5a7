/*
 * Drives the lake-jump minigame through whole jumps and checks the score, the lives and the
 * game-over outcome. Lake builds the scene: a diver, a start box, a hidden pose balloon and button
 * row, a feedback helper and a manager. It also sets the manager's private splash prefab by
 * reflection. Jump performs one full jump: it waits for the start box, clicks it, waits for the
 * dive, then clicks either the pose being shown or a different one. It then waits until the
 * manager leaves RUNNING, so each call ends after the jump has been scored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LakeJumpTests
{
    public LakeJumpTests() { EngineHost.Reset(); Minigame.isSolo = false; }

    /// <summary>
    /// The order of this array sets each button's x position: -300, -200, then -100.
    /// </summary>
    static readonly Poses[] poses = { Poses.ARROW, Poses.CANONBALL, Poses.FISHER };

    static LakeJumpManager Lake(int jumps, int lifes)
    {
        LakeJumpManager manager = null;
        EngineHost.BuildScene("LakeJump", () =>
        {
            Stage.MainCamera().gameObject.With<CameraSmoothFolowWithZoom>();
            Stage.GameOver();
            var diver = Stage.Make("Luli");
            diver.With<Diver>(d => d.animator = diver.Animator(new[] { "Idle", "Jump", "Dive", "Pose_00", "Pose_01", "Pose_04" }));
            Stage.Make("StartJump").Box(40, 40);
            var balloon = Stage.Make("Balloon", 0, 0, null, false);
            var shown = Stage.Make("Poses", 0, 0, balloon);
            var buttons = Stage.Make("Buttons", 0, 0, null, false);
            var helper = Stage.Make("Feedback").With<PosesHelper>(h => { h.correctFeedback = Stage.Make("Right", 0, 0, null, false); h.errorFeedback = Stage.Make("Wrong", 0, 0, null, false); });
            for (int i = 0; i < poses.Length; i++)
            {
                var pose = poses[i];
                Stage.Make("Pose" + pose, 0, 0, shown).With<DiverPose>(p => p.pose = pose);
                // The buttons sit at y 5000 under the Buttons parent, which starts inactive and is
                // shown during the dive.
                var button = Stage.Make("Button" + pose, -300 + 100 * i, 5000, buttons);
                button.Box(60, 60);
                helper.poseButtons.Add(button.With<DiverPose>(p => p.pose = pose));
            }
            var splash = EngineHost.MakePrefab(Stage.Make("Splash"));
            splash.Animator("Splash!").Play("Splash");
            manager = Stage.Make("Manager").With<LakeJumpManager>(m =>
            {
                m.mainActor = diver;
                m.maxJumps = jumps;
                m.totalLifes = lifes;
                m.minimumCorrectJumps = 1;
                m.PosesBalloon = balloon;
                m.Buttons = buttons;
                m.luliPoses = shown.GetComponentsInChildren<DiverPose>(true).Select(p => p.gameObject).ToList();
                m.hudLifes = Stage.Text("Lifes");
                m.hudCorrectJumps = Stage.Text("Correct");
                // One life sprite is made per life, so lifeItems[0] is the first one marked when a
                // jump is wrong.
                m.lifeItems = Enumerable.Range(0, lifes).Select(i => Stage.Make("Life" + i).With<tk2dSprite>().gameObject).ToList();
                // splashEffect is not public, so it is set through reflection after the manager is
                // made.
                typeof(LakeJumpManager).GetField("splashEffect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(m, splash);
            });
        });
        return manager;
    }

    /// <summary>Clicks the start, waits for the pose to copy and picks it (or another), until the water.</summary>
    static void Jump(LakeJumpManager manager, bool right)
    {
        // Each jump waits until the start box's collider is enabled again, which is what allows
        // consecutive jumps.
        Stage.RunUntil(() => GameObject.Find("StartJump") && GameObject.Find("StartJump").GetComponent<Collider>().enabled);
        Stage.Click(0, 0);
        Stage.RunUntil(() => Diver.instance.controlState == ControlState.DIVING);
        Assert.True(CameraSmoothFolowWithZoom.instance.zoomIn);
        EngineHost.RunSeconds(0.3f);
        Assert.True(manager.Buttons.activeSelf);
        // Single requires exactly one pose to be active in the balloon; it throws on zero or
        // several.
        var shown = manager.luliPoses.Single(p => p.activeSelf).GetComponent<DiverPose>().pose;
        // A wrong pick is the first pose that differs from the one shown, for example CANONBALL
        // when ARROW is shown.
        var pick = right ? shown : poses.First(p => p != shown);
        var button = GameObject.Find("Button" + pick).transform.position;
        Stage.Click(button.x, button.y);
        Stage.RunUntil(() => manager.state != MinigameStates.RUNNING);
        // The extra frame lets the scoring and feedback land after the state change.
        EngineHost.Frame();
    }

    // A right and a wrong jump are scored at the water; the last jump ends the game.
    [Fact]
    public void JumpsAreScoredAndTheLastOneEndsTheGame()
    {
        // Two jumps and two lives: one right and one wrong jump, with one correct jump needed, end
        // the game as a win.
        var manager = Lake(2, 2);
        Jump(manager, true);
        Assert.Equal("X 1", manager.hudCorrectJumps.text);
        Assert.True(GameObject.Find("Right"));
        Assert.Null(GameObject.Find("Wrong"));

        Jump(manager, false);
        Assert.Equal("contagem_erros_errado", manager.lifeItems[0].GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("Você conseguiu 1 saltos e as meninas ficaram impressionadas!", GameOverManager.instance.wonText.text);
        Assert.Equal(new[] { "Analytics event: resultado /game-over/bom/dia-1", "Analytics event: pontuacao /erros-1/dia-1" }, Stage.Analytics());
        EngineHost.RunSeconds(3f);
        // Three seconds after the last jump the manager sits in INTERVAL.
        Assert.Equal(MinigameStates.INTERVAL, manager.state);
        Stage.NoErrors();
    }

    [Fact]
    public void LosingEveryLifeOrTooManyJumpsIsALoss()
    {
        // With a single life, the first wrong jump loses the game, and the won screen stays
        // hidden.
        var manager = Lake(3, 1);
        Jump(manager, false);
        Assert.Equal("Você acertou poucos saltos. Tente novamente depois!", GameOverManager.instance.lostText.text);
        Assert.False(GameOverManager.instance.wonScreen.activeSelf);

        manager = Lake(1, 2);
        // One jump allowed but two correct jumps needed, so even a right jump ends the game as a
        // loss, recorded with zero errors.
        manager.minimumCorrectJumps = 2;
        Jump(manager, true);
        Assert.Equal("Você acertou poucos saltos. Tente novamente depois.", GameOverManager.instance.lostText.text);
        Assert.Contains("Analytics event: pontuacao /erros-0/dia-1", Stage.Analytics());
    }
}
