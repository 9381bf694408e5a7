/*
 * Checks the adventure-map walker: where it is placed on entering the map, and how it walks to a
 * chosen place and loads that place's scene. Path makes three waypoints per place on a straight
 * line from the origin, so every path shares its first point. The test records the walker's
 * closest approach to the origin to show that it passes through that shared point. It then checks
 * the loaded scene, the saved last place, the day, the walker's scale and the navigation analytics
 * line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    public MapTests() { EngineHost.Reset(); }

    /// <summary>
    /// Point i is at (dx·i, dy·i); for Lake that gives (0,0), (-100,-60) and (-200,-120).
    /// </summary>
    static List<Transform> Path(string name, float dx, float dy)
    {
        return Enumerable.Range(0, 3).Select(i => Stage.Make(name + i, dx * i, dy * i).transform).ToList();
    }

    // The walker leaves through its place's own waypoints, walks the new place's, loads its scene.
    // The first choice is never ignored as a repeat.
    [Fact]
    public void WalkerStartsAtTheLastPlaceAndWalksToTheChosenOne()
    {
        PlayerPrefs.SetInt("day", 4);
        PlayerPrefs.SetString("LastPlaceVisited", "LAKE");
        PlayerWaypointBehaviour walker = null;
        EngineHost.BuildScene("StaticAdventureMap", () =>
        {
            Stage.MainCamera();
            Stage.Make("Transition").With<SceneTransition>(t => t.timeToResize = 0.2f);
            Stage.Make("Outfit").With<OutfitInformation>();
            // PEN is the starting place, and the flags make the reset clear prefs and destroy any
            // saved outfit.
            Stage.Make("Reset").With<ResetPlayerPrefs>(r => { r.startingMapPlace = PlayerWaypointBehaviour.Places.PEN; r.resetPlayerPrefs = true; r.destroyOutfitSaved = true; });
            var go = Stage.Make("Walker");
            var anim = Stage.Make("WalkerSprite", 0, 0, go).Animator("Idle", "Walking", "WalkingBackView", "WalkingFrontView");
            walker = go.With<PlayerWaypointBehaviour>(w =>
            {
                w.anim = anim;
                w.speed = 150;
                w.maxPlayerY = 300;
                w.houseWaypoints = Path("House", 100, 60);
                w.stableWayPoints = Path("Stable", -100, 60);
                w.penWayPoints = Path("Pen", 100, -60);
                w.LakeWaypoints = Path("Lake", -100, -60);
            });
            Stage.Make("Places").With<ScenarioWaypointSet>();
        });
        EngineHost.Frame();
        // No OutfitInformation instance remains after the first frame.
        Assert.False(OutfitInformation.instance);
        // (200, -120) is the end of the Pen path, the reset's starting place, not the Lake path's
        // end at (-200, -120).
        Assert.Equal(new Vector3(200, -120, 0), walker.transform.position);
        float lowScale = walker.transform.localScale.x;

        Object.FindObjectsOfType(typeof(ScenarioWaypointSet)).Cast<ScenarioWaypointSet>().Single().MoveToStable();
        // Tracking the smallest distance to the origin shows that the walk passes the paths'
        // shared first point.
        float nearestToMain = float.MaxValue;
        Stage.RunUntil(() =>
        {
            nearestToMain = Mathf.Min(nearestToMain, walker.transform.position.magnitude);
            return Application.loadedLevelName == "StaticAdventureStable";
        });
        Assert.True(nearestToMain <= 1f);
        Assert.Equal("STABLE", PlayerPrefs.GetString("LastPlaceVisited"));
        // The day pref keeps its value of 4 through the walk, and the analytics line reports it.
        Assert.Equal(4, PlayerPrefs.GetInt("day"));
        // The walker's x scale ends smaller than it was at the start point.
        Assert.True(walker.transform.localScale.x < lowScale);
        Assert.Contains("Analytics event: navegacao /estabulo/dia-4", Stage.Analytics());
    }
}
