using UnityEngine;

/// <summary>
/// This has no behaviour of its own, and the background is sized in GUIManager.
/// </summary>
public class MainMenuBackground : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
