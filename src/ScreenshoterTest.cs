/*
 * Takes a screenshot through ScreenshotManager when this object's texture is tapped, then shows
 * the saved image as a preview that GUIManager's preview buttons share, save or discard.
 */
using UnityEngine;
using System.IO;

public class ScreenshoterTest : MonoBehaviour 
{
	public static ScreenshoterTest instance { get; private set; }

	public GameObject HUDApercuGroup, otherButtons;
	public GUITexture HUDApercu;
	public GameObject pictureSaved;
	public Camera myCamera;
	public byte[] bytes;
	bool savedExistingImage;
	bool savedScreenshot;
	public GUIText texttoset;
	public Texture2D lastScreenShotText;

	public GameObject wait;

	public string lastScreenShotURL = string.Empty;

	void Start () 
	{
		instance = this;
		// The save events are subscribed here and removed in OnDestroy so they stop calling into
		// this object once it is gone.
		ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
		ScreenshotManager.ImageFinishedSaving += ImageAssetSaved;
	}

	void OnDestroy()
	{
		ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotSaved;
		ScreenshotManager.ImageFinishedSaving -= ImageAssetSaved;
	}

	void Update () 
	{
		if(Input.touchCount > 0)
		{
			if(gameObject.guiTexture.HitTest(Input.GetTouch(0).position))
			{
				// A tap only counts while this texture is enabled; disabling it right away stops a
				// second capture before the first one is saved.
				if(Input.GetTouch(0).phase == TouchPhase.Began && gameObject.guiTexture.enabled)
				{
					otherButtons.SetActive(false);
					// Switching GUIManager to preview mode makes its later taps go to the share,
					// picture and email buttons.
					GUIManager.instance.leftPanelActive = false;

					gameObject.guiTexture.enabled = false;
					wait.SetActive(false);
					StartCoroutine(ScreenshotManager.Save("MyScreenshot", "Syberia AR - Meet Kate Walker", true));
				}
			}
		}


		// The event only sets a flag; loading the file and changing the preview happens here, on
		// the next frame the file exists.
		if (savedScreenshot && File.Exists(ScreenshotManager.path)) 
		{
			texttoset.text = ScreenshotManager.path;
			lastScreenShotURL = ScreenshotManager.path;
			// The bytes are kept for the Facebook upload and SavePicture in addition to being
			// decoded for the preview.
			bytes = File.ReadAllBytes(ScreenshotManager.path);
			// The 2 by 2 size is only a starting size; LoadImage resizes the texture to the
			// decoded image.
			Texture2D previewTexture = new Texture2D(2, 2);
			previewTexture.LoadImage(bytes);
			HUDApercu.guiTexture.texture = previewTexture;
			HUDApercuGroup.SetActive(true);
			pictureSaved.SetActive(true);

			gameObject.guiTexture.enabled = false;
			
			Debug.Log ("Screenshot was successfully saved");
			savedScreenshot = false;
		}
	}
	
	public void ClearApercu()
	{
		HUDApercuGroup.SetActive(false);

		// The preview texture is created in Update, so it is destroyed here before the reference
		// is cleared to release its memory.
		Destroy(HUDApercu.guiTexture.texture);
		lastScreenShotText = null;
		HUDApercu.guiTexture.texture = lastScreenShotText;
	
		gameObject.guiTexture.enabled = true;
		otherButtons.SetActive(true);
		GUIManager.instance.leftPanelActive = true;
	}
	
	public void SavePicture()
	{
		Debug.Log ("saving");
		// Saves the preview bytes again under a name stamped with the current date and time.
		StartCoroutine(ScreenshotManager.SaveExisting(bytes, "SyberiaAR_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"), true));
	}

	/// <summary>
	/// This runs from the ScreenshotManager event, and the flag hands the work over to Update.
	/// </summary>
	void ScreenshotSaved(string path) 
	{
		Debug.Log ("screenshot finished saving to " + path);

		savedScreenshot = true;
	}

	void ImageAssetSaved(string path) 
	{
		Debug.Log (" finished saving to " + path);

		savedExistingImage = true;
	}

	public void DeleteLastScreenShot()
	{
		File.Delete(lastScreenShotURL);
	}
}
