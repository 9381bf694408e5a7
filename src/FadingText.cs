/*
 * Fades a tk2d text's alpha over time: Start hides the text and picks lerp endpoints from type,
 * then Update advances fadeLerpStep until it reaches 1.
 */
using UnityEngine;

public class FadingText : MonoBehaviour {
	
	public tk2dTextMesh text;
	public FadeType type;
	public float fade;
	private float fadeTo = 1.0f;	
	public float fadeLerpStep;
	/// <summary>
	/// Rate per second of fadeLerpStep; at 1 the fade lasts one second, at 0.5 two seconds.
	/// </summary>
	public float fadeStep = 1.0f;
	
	void Start () {
		Color color = text.color;
		color.a = 0.0f;
		text.color = color;
		SetFadeMethod();
	}
	
	void SetFadeMethod(){
		// FadeIn lerps alpha from 0 to 1; any other type lerps from 1 to 0.
		fade = (type == FadeType.FadeIn ? 0 : 1);
		fadeTo = (type == FadeType.FadeIn ? 1 : 0);
	}
	
	void Update () {
		if(fadeLerpStep < 1.0f){
		fadeLerpStep += Time.deltaTime * fadeStep;
			Color color = text.color;
		color.a = Mathf.Lerp(fade, fadeTo, fadeLerpStep);
		text.color = color;
		}
		
		fadeLerpStep = Mathf.Clamp(fadeLerpStep, 0.0f, 1.0f);
	}
}
