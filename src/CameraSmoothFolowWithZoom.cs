using UnityEngine;

/// <summary>
/// Eases the camera's orthographic size toward zoomedSize while zoomIn is set, and back otherwise.
/// </summary>
public class CameraSmoothFolowWithZoom : MonoBehaviour {

	public static CameraSmoothFolowWithZoom instance;

	public bool zoomIn;
	public float zoomedSize = 200f;
	public float zoomSpeed = 2f;

	private float normalSize;

	void Awake () {
		instance = this;
		normalSize = GetComponent<Camera>().orthographicSize;
	}

	void Update () {
		Camera cam = GetComponent<Camera>();
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, zoomIn ? zoomedSize : normalSize, zoomSpeed * Time.deltaTime);
	}
}
