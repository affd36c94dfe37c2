/*
 * Captures what the attached camera renders as a JPEG when the screenshot button is tapped or
 * Space is pressed, keeping the bytes and writing them under the persistent data path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MyScreenshotManager : MonoBehaviour 
{
    public GUIText texttoset;
    public GUITexture screenshotButton;
    public byte[] bytes;

    public string lastScreenShotURL = string.Empty;

    void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began ||
		Input.GetKeyDown(KeyCode.Space))
        {
			// Space is tested first, so with the key pressed and no touch the GetTouch call is
			// never reached.
			if(Input.GetKeyDown(KeyCode.Space) || screenshotButton.HitTest(Input.GetTouch(0).position))
			{
				StartCoroutine(TakeCapture());
			}
        }
    }

    IEnumerator TakeCapture()
    {
        // Waiting for the end of the frame lets rendering finish before the capture starts.
        yield return new WaitForEndOfFrame();
        string filename = Application.persistentDataPath + "/Screenshots" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".jpg";
        texttoset.text = filename;
     
        
        // The camera renders once into a temporary render texture, the pixels are read back, then
        // camera target and active render texture are cleared and the temporary texture is freed.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        camera.targetTexture = rt;
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        camera.Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        bytes = screenShot.EncodeToJPG();
        Destroy(screenShot);
		lastScreenShotURL = filename;
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
    }
	
}
