/*
 * Each of four parameterless methods loads one fixed scene by name via Application.LoadLevel.
 */
using UnityEngine;

public class ButtonBehaviours : MonoBehaviour {

	void LoadLake()
	{
		Application.LoadLevel("LakeJump");
	}
	
	void LoadMilk()
	{
		Application.LoadLevel("MilkTheCow");
	}
	
	void LoadMusic()
	{
		Application.LoadLevel("Music"); 
	}
	
	void LoadHorse()
	{
		Application.LoadLevel("HorseRace");
	}

}
