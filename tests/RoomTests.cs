/*
 * Checks room-level behaviour on the Room fixture: the star transition handing control back to the
 * player and carrying save data into the next scene, click-to-walk with a bounded following
 * camera, and an obstacle stopping a walk. Each test builds its scene and calls Open to let the
 * transition finish. It then drives clicks and waits with RunUntil.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
    public RoomTests() { EngineHost.Reset(); }

    // The star opens and gives input back; LoadScene closes it and loads at the end of that frame.
    [Fact]
    public void SceneTransitionOpensThenSavesAndLoadsTheNextRoom()
    {
        Room room = null;
        // RoomB has to be registered so that the transition's load can build it.
        EngineHost.RegisterScene("RoomB", () => new Room());
        EngineHost.BuildScene("RoomA", () =>
        {
            room = new Room();
            // Input is switched off here so the test can see the transition switch it back on.
            room.player.inputEnabled = false;
        });
        var star = room.transition.star.GetComponent<Renderer>();
        EngineHost.Frame();
        Assert.True(star.enabled);
        room.Open();
        Assert.False(star.enabled);
        Assert.True(room.player.inputEnabled);
        Assert.Equal("RoomA", PlayerPrefs.GetString("locationScene"));

        SceneTransition.instance.LoadScene("RoomB");
        Stage.RunUntil(() => Application.loadedLevelName == "RoomB");

        Assert.Equal("RoomA", PlayerPrefs.GetString("LastRoomVisited"));
        // The old player converts to false because destroyed UnityEngine objects do.
        Assert.False(room.player);
        Assert.True(GameSateData.instance);
        Assert.True(PlayerPrefs.HasKey("GameSateData"));
        Stage.NoErrors();
    }

    // A click on the floor walks the player there; the camera follows on x within its bounds.
    [Fact]
    public void PlayerWalksToAClickAndTheCameraFollows()
    {
        Room room = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            room.camera.gameObject.With<CameraFollow>(f =>
            {
                f.target = room.player.transform;
                f.minBound = Stage.Make("CamMin", -100, 0).transform;
                f.maxBound = Stage.Make("CamMax", 150, 0).transform;
            });
        });
        room.Open();

        Stage.Click(120, -80);
        Stage.RunUntil(() => !room.player.hasDestination);
        Assert.True(Vector3.Distance(room.player.transform.position, new Vector3(120, -80, 0)) <= 2f);
        // Precision 1 compares to one decimal place; between its bounds of -100 and 150, the
        // camera's x equals the player's.
        Assert.Equal(room.player.transform.position.x, room.camera.transform.position.x, 1);
        Assert.True(room.player.transform.localScale.x < 1);

        // The click is mapped through room.camera, which has moved, so the screen point is
        // computed from its current position; the camera then stops at its 150 bound.
        Stage.Click(400, -100, room.camera);
        Stage.RunUntil(() => !room.player.hasDestination);
        Assert.Equal(150, room.camera.transform.position.x, 1);
        Stage.NoErrors();
    }

    [Fact]
    public void ObstacleAheadStopsTheWalk()
    {
        Room room = null;
        EngineHost.BuildScene("Room", () =>
        {
            room = new Room();
            var fence = Stage.Make("Fence", 60, -100);
            // Layer 12 matches the player's obstacleLayerMask of 1 << 12, and the 20-wide trigger
            // spans x 50 to 70.
            fence.layer = 12;
            fence.Box(20, 200, trigger: true);
            fence.With<ObstacleBehaviour>();
        });
        room.Open();

        Stage.Click(300, -100);
        Stage.RunUntil(() => !room.player.hasDestination);
        Assert.InRange(room.player.transform.position.x, 20, 60);
        Assert.Single(room.player.obstaclesColliding);
    }
}
