/*
 * Counts timer down each frame once a scene name is queued in sceneToLaunch, then loads that scene
 * when it reaches zero.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour 
{
	public static SceneManager instance { get; private set; }

	[HideInInspector]public string sceneToLaunch;
	public float timer = 1.5f;
	
	void Start () 
	{
		instance = this;
	
	}
	
	void Update () 
	{
		if(sceneToLaunch != string.Empty)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				Application.LoadLevel(sceneToLaunch);
			}
		}
	}
}
