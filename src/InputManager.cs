/*
 * Reads the first touch each frame and, when a touch begins and canTouch is set, passes its
 * position to the GUIManager hit check for the loaded scene.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	/// <summary>
	/// Cleared by GUIManager while a scene change is pending, so taps during the fade are ignored.
	/// </summary>
	public bool canTouch = true;
	
	public static InputManager instance { get; private set; }
	
	void Start () 
	{
		instance = this;
	
	}
	
	void Update () 
	{

		if(canTouch && Input.touchCount != 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			if(Application.loadedLevelName == "MainMenu")
			{
				GUIManager.instance.CheckHitMainMenu(Input.GetTouch(0).position);
			}
			else if(Application.loadedLevelName == "App")
			{
				GUIManager.instance.CheckHitApp(Input.GetTouch(0).position);
			}
			else if(Application.loadedLevelName == "Pictures" && canTouch)
			{
				GUIManager.instance.CheckHitInPictures(Input.GetTouch(0).position);
			}
		}
	}
}
