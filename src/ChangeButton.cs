using UnityEngine;

public class ChangeButton : MonoBehaviour 
{
	public Texture firstTexture;
	
	/// <summary>
	/// Puts the first texture back and shows the button again, undoing GUIManager.UpdateApercuButton.
	/// </summary>
	public void ResetButtons()
	{
		guiTexture.texture = firstTexture;
		guiTexture.enabled = true;
	}
}
