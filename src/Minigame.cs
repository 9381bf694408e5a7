/*
 * Shared static flags; any instance's Awake sets isSolo back to true.
 */
using UnityEngine;

public class Minigame : MonoBehaviour
{
    public static bool isSolo { get; set; }

    public static string gameName { get; set; }

    private void Awake()
    {
        isSolo = true;
    }
}
