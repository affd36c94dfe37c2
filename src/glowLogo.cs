/*
 * Pulses this object's texture alpha between minGlow and maxGlow by easing toward fully opaque or
 * fully clear and reversing direction at each limit.
 */
using UnityEngine;

public class glowLogo : MonoBehaviour 
{
	public float fadeSpeed = 0.4f;
	public float maxGlow = 0.9f;
	public float minGlow = 0.4f;
	public bool fadeIn = false;
	
	private float alpha = 0;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(!fadeIn)
		{

			// Lerp by fadeSpeed times frame time moves a fixed fraction of the gap each frame;
			// from 0.5 with speed 0.4 and a 0.02 second frame the alpha becomes 0.504.
			alpha = Mathf.Lerp(alpha, 1, fadeSpeed*Time.deltaTime);
			guiTexture.color = new Color(1, 1, 1, alpha);
			
			if(alpha > maxGlow)
			{
				fadeIn = !fadeIn;
			}
		}
		else
		{
			alpha = Mathf.Lerp(alpha, 0, fadeSpeed*Time.deltaTime);
			guiTexture.color = new Color(1, 1, 1, alpha);
			
			if(alpha < minGlow)
			{
				fadeIn = !fadeIn;
			}
		}
	}
}
