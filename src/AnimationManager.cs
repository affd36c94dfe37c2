using UnityEngine;

public class AnimationManager : MonoBehaviour 
{
	public static AnimationManager instance { get; private set; }

	public GameObject[] animations;
	
	void Start () 
	{
		instance = this;
	}
	
	/// <summary>
	/// Makes animation number the only active one; -1 stops them all.
	/// </summary>
	public void PlayAnimationNumber(int number)
	{
		for(int i=0; i<animations.Length; i++)
		{
			animations[i].SetActive(i == number);
		}
	}
}
