using UnityEngine;

/// <summary>
/// Holds the German text of the GUIText it sits on.
/// </summary>
public class ChangeTXT : MonoBehaviour 
{
	public string germanTXT;
}
