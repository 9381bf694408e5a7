/*
 * Each method logs a navigation event for one map location and then sets the waypoint path to that
 * place; the four differ only in the path string and the Places value.
 */
using UnityEngine;

public class ScenarioWaypointSet : MonoBehaviour
{

    public void MoveToPen()
    {
        AnaltyicsAutoTracker.NavigationEvent("/galinheiro", true, true);
        PlayerWaypointBehaviour.instance.SetPath(PlayerWaypointBehaviour.Places.PEN);    
    }

    public void MoveToStable()
    {
        AnaltyicsAutoTracker.NavigationEvent("/estabulo", true, true);
        PlayerWaypointBehaviour.instance.SetPath(PlayerWaypointBehaviour.Places.STABLE);
    }

    public void MoveToHouse()
    {
        AnaltyicsAutoTracker.NavigationEvent("/casa", true, true);
        PlayerWaypointBehaviour.instance.SetPath(PlayerWaypointBehaviour.Places.HOUSE);
    }

    public void MoveToLake()
    {
        AnaltyicsAutoTracker.NavigationEvent("/lago", true, true);
        PlayerWaypointBehaviour.instance.SetPath(PlayerWaypointBehaviour.Places.LAKE);
    }
}
