/*
 * Lets a clicked object act once the player is close enough. A left click over its collider arms
 * thisWasClicked, and a left click anywhere else disarms it. Each frame while armed, once the
 * player is within minDistance, the object sends the message name to itself and disarms. Test, the
 * default message, destroys the object.
 */
using UnityEngine;

public class ClickableTool : MonoBehaviour
{
    public Camera cameraToUse;

    public GameObject player;
    public string message = "Test";
    public float minDistance = 40;
    public bool thisWasClicked;

    void Awake()
    {
        player = GameObject.FindWithTag("Player");

        if (!cameraToUse)
        {
            cameraToUse = Camera.main;
        }
    }

    /// <summary>
    /// True only when the mouse ray from cameraToUse hits this object's own collider; a missing
    /// collider or any thrown exception gives false instead.
    /// </summary>
    public bool RaycastHitting()
    {
        try
        {
            if (GetComponent<Collider>() == null)
            {
                return false;
            }

            RaycastHit r;
            if (GetComponent<Collider>().Raycast(cameraToUse.ScreenPointToRay(Input.mousePosition), out r, Mathf.Infinity))
            {
                return true;
            }
            else
                return false;
        }
        catch
        {
            return false;
        }
    }

    void Update()
    {
        if (RaycastHitting())
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                thisWasClicked = true;
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                thisWasClicked = false;
            }
        }

        if (thisWasClicked)
        {
            // Converting to Vector2 drops Z, so only the X/Y separation counts against
            // minDistance.
            Vector2 p = player.transform.position;
            Vector2 target = this.transform.position;

            if (Vector2.Distance(p, target) <= minDistance)
            {
                this.gameObject.SendMessage(message);
                thisWasClicked = false;
            }
        }
    }

    public void Test()
    {
        Destroy(this.gameObject);
    }
}
