/*
 * On scene start, optionally destroys the saved outfit holder and wipes all PlayerPrefs, then
 * records the starting map place. The day is read before the wipe and written back afterward, so
 * it survives a reset.
 */
using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour
{

    public PlayerWaypointBehaviour.Places startingMapPlace;
    public bool destroyOutfitSaved;
    public bool resetPlayerPrefs;

    void Start()
    {
        if (destroyOutfitSaved && OutfitInformation.instance)
        {
            Destroy(OutfitInformation.instance.gameObject);
        }

        int tempDay = PlayerPrefs.GetInt("day");

        if (resetPlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        PlayerPrefs.SetString("LastPlaceVisited", startingMapPlace.ToString());
        PlayerPrefs.SetInt("day", tempDay);
    }
}
