/*
 * Cycles three gear textures while active and, after nine seconds enabled, shows the feedback
 * object and hides itself if canStop is set.
 */
using UnityEngine;

public class Wait : MonoBehaviour 
{
	public float speed = 1f;
	public Texture rouage1, rouage2, rouage3;
	public float timer;
	
	private float lifeTimer;

	public GameObject feedbackFB;
	public bool canStop = true;
	
	void OnEnable()
	{
		// Restarting the lifetime on each enable gives every activation its own nine-second limit.
		lifeTimer = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		lifeTimer += Time.deltaTime;

		if(lifeTimer > 9)
		{
			if(canStop)
			{
				feedbackFB.SetActive(true);
				gameObject.SetActive(false);
			}
			lifeTimer = 0;

		}

		// Each texture shows for a third of speed; at speed 1 the first lasts until about 0.33
		// seconds, the second until 0.67, the third until 1, then the cycle restarts.
		if(timer < speed/3)
		{
			guiTexture.texture = rouage1;
		}
		else if(timer < (speed/3)*2)
		{
			guiTexture.texture = rouage2;
		}
		else if(timer < speed)
		{
			guiTexture.texture = rouage3;
		}
		else
		{
			timer = 0;
		}
	}
}
