/*
 * While a Player-layer collider stays in this trigger, the player's animation transform is held at
 * Z = insideTriggerPos. On exit it returns to Z = 0, and X and Y are kept in both cases.
 */
using UnityEngine;

public class PlayerDepthController : MonoBehaviour
{

    /// <summary>
    /// Depth used while inside; exit always sets Z to 0, not to the Z the transform had before.
    /// </summary>
    private int insideTriggerPos = 5;

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerBehaviour.instance.anim.transform.position = new Vector3(PlayerBehaviour.instance.anim.transform.position.x, PlayerBehaviour.instance.anim.transform.position.y, insideTriggerPos);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerBehaviour.instance.anim.transform.position = new Vector3(PlayerBehaviour.instance.anim.transform.position.x, PlayerBehaviour.instance.anim.transform.position.y, 0);
        }
    }
}
