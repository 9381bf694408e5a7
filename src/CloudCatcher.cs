/*
 * Sends any Clouds-layer object entering this trigger back to initialPosition's x, keeping its y
 * and z.
 */
using UnityEngine;

public class CloudCatcher : MonoBehaviour {

	public Transform initialPosition;
	
	void OnTriggerEnter(Collider C)
	{
		if(LayerMask.LayerToName(C.gameObject.layer) == "Clouds")
		{
			C.gameObject.transform.position = new Vector3(initialPosition.position.x, C.gameObject.transform.position.y, C.gameObject.transform.position.z);
		}
	}
}
