/*
 * Shows a scale slider while the left panel is active and the marker is on screen, and scales the
 * model from its starting scale by the slider value.
 */
using UnityEngine;

public class Sizebar : MonoBehaviour {
	
	public float hSliderValue = 1.5f;
	public Transform modelToScale;
	[HideInInspector]public Vector3 modelScale;
	public Transform marqueur;
	
	public float lastSliderValue;

	public GUISkin barSkin;
	
	// Use this for initialization
	void Start () {
	
		// The model is scaled from its starting scale.
		modelScale = modelToScale.localScale;
		// Starting from the x scale rather than the slider value means the first Update applies
		// the slider whenever they differ; a unit x scale with the default 1.5 grows the model by
		// half at once.
		lastSliderValue = modelToScale.localScale.x;
	}
	
	void OnGUI ()
	{
		if(GUIManager.instance.leftPanelActive)
		{
			// The slider is drawn only when the marker's screen position is strictly inside the
			// screen on both axes.
			if(Camera.main.WorldToScreenPoint(marqueur.position).x > 0)
			{
				if(Camera.main.WorldToScreenPoint(marqueur.position).x < Screen.width)
				{
					if(Camera.main.WorldToScreenPoint(marqueur.position).y > 0)
					{
						if(Camera.main.WorldToScreenPoint(marqueur.position).y < Screen.height)
						{
							GUI.skin = barSkin;
						
							// Slider range is 0.5 to 3.5 times the starting scale.
							hSliderValue = GUI.HorizontalSlider (new Rect (Screen.width/4, 50, Screen.width/2, 50), hSliderValue, 0.5f, 3.5f);
						}
					}
				}
			}
		}
	}
	
	void Update ()
	{
		if(lastSliderValue != hSliderValue)
		{
			// Always multiplies the stored starting scale, so repeated changes do not compound.
			modelToScale.localScale = modelScale * hSliderValue;
		}
		
		lastSliderValue = hSliderValue;
	}
}
