/*
 * Swaps this object's GUI texture to the over texture when a touch begins on it while it shows the
 * normal texture, and restores the normal texture once no finger is down.
 */
using UnityEngine;

public class ChangeOnTouch : MonoBehaviour 
{
	public Texture2D normalTEXT;
	public Texture2D overTEXT;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount != 0 && guiTexture.texture == normalTEXT)
		{
			if(gameObject.guiTexture.HitTest(Input.GetTouch(0).position))
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					guiTexture.texture = overTEXT;
				}
			}
		}
		else if(guiTexture.texture != normalTEXT && Input.touchCount == 0)
		{
			guiTexture.texture = normalTEXT;
		}
	}
}
