/*
 * Drives the on-screen UI: at start it localises the comment prompt, scales the buttons for the
 * screen height and fades the white overlay, and InputManager then forwards each new touch to the
 * CheckHit method for the loaded scene. Hits are matched against sceneGUI, by element name in the
 * menu and pictures scenes and by array index in the App scene, where leftPanelActive chooses
 * between the main buttons and the preview buttons 9 to 11. Scene changes set
 * SceneManager.sceneToLaunch and clear InputManager.canTouch, so the fade plays before the load.
 * The Facebook share flow runs across OnGUI, CheckHitApp and the SDK callbacks, which share
 * messageFB and hasClickOnShare.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start; other scripts call through it, so they must not use it before this Start has
	/// run.
	/// </summary>
	public static GUIManager instance { get; private set; }
	
	/// <summary>
	/// Full-screen overlay whose alpha FadeInWhite moves in or out; Start stretches it to cover the
	/// screen.
	/// </summary>
	public GUITexture whiteFader;
	
	public GUITexture backgroundMainmenu;
	/// <summary>
	/// Meaning of each slot depends on the scene: the App scene code relies on fixed indices up to
	/// 17, while the menu and pictures scenes look elements up by name.
	/// </summary>
	public GUITexture[] sceneGUI;
	public GUIText[] sceneTXT;

	/// <summary>
	/// Picked in Start from the three tiers below, then used to multiply pixel insets and font
	/// sizes once.
	/// </summary>
	[HideInInspector]public float screenScaleFactor = 1.0f;
	public float screenScaleFactorLow = 1.0f;
	public float screenScaleFactorMedium = 1.5f;
	public float screenScaleFactorHigh = 1.75f;

	/// <summary>
	/// Height thresholds in pixels: heights up to lowResHeight use the low factor, up to
	/// mediumResHeight the medium one, anything taller the high one.
	/// </summary>
	public int lowResHeight = 900;
	public int mediumResHeight = 1200;
	
	public Texture ButtonOnTEXT, ButtonOffTEXT, shareTEXT;
	/// <summary>
	/// While true, App taps go to the main buttons 0 to 7; while false, only the preview buttons
	/// from 9 up respond and OnGUI may show the comment field.
	/// </summary>
	public bool leftPanelActive = true;

	public GameObject waiting, addComment;
	/// <summary>
	/// messageFB holds the text being edited; messageFBBase keeps the localised prompt so an
	/// unedited comment can be detected and restored.
	/// </summary>
	public string messageFB = "Add a comment!";
	public string messageFBBase = "Add a comment!";

	/// <summary>
	/// One-shot request, set by the share button, to focus the comment field on the next OnGUI
	/// pass.
	/// </summary>
	public bool hasClickOnShare = false;
	public GUIStyle style;

	void Start ()
	{
		// Only a list with more than 15 entries has the slot 16 read below, so the prompt is
		// localised just for the scene that has that many elements.
		if(sceneGUI.Length > 15)
		{
			//fr
			if(Application.systemLanguage == SystemLanguage.French)
			{
				messageFB = "Ajouter un commentaire";
				messageFBBase = messageFB;
			}
			//it
			else if(Application.systemLanguage == SystemLanguage.Italian)
			{
				messageFB = "Aggiungi un commento";
				messageFBBase = messageFB;
			}
			//de
			else if(Application.systemLanguage == SystemLanguage.German)
			{
				// German text is taken from the ChangeTXT component on the first child of element
				// 16 instead of a literal.
				messageFB = sceneGUI[16].transform.GetChild(0).GetComponent<ChangeTXT>().germanTXT;
				messageFBBase = messageFB;
			}
			//es
			else if(Application.systemLanguage == SystemLanguage.Spanish)
			{
				messageFB = "Añade un comentario";
				messageFBBase = messageFB;
			}
			//en as default
			else
			{
				messageFB = "Add a comment";
				messageFBBase = messageFB;
			}
		}


		// Assigned before the fade and resize calls, which go through instance and through this
		// object's state.
		instance = this;
		// SetInit and OnHideUnity are handed to the SDK as its init and visibility callbacks.
		FB.Init(SetInit, OnHideUnity, null );
		whiteFader.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		// The overlay starts at whatever alpha the scene gives it, and FadeInWhite picks the
		// direction from that alpha.
		instance.StartCoroutine("FadeInWhite", 1.0f);
		screenScaleFactor = 1f+((1f-Screen.height/960f));

		// Example: a 1080 pixel tall screen is above 900 but not above 1200, so the medium factor
		// of 1.5 is used.
		if (Screen.height <= lowResHeight)
		{
			screenScaleFactor = screenScaleFactorLow;
		}
		else if (Screen.height <= mediumResHeight)
		{
			screenScaleFactor = screenScaleFactorMedium;
		}
		else
		{
			screenScaleFactor = screenScaleFactorHigh;
		}

		//resize BG & logo
		if(Application.loadedLevelName == "MainMenu")
		{
			ResizeMainMenu();
		}
		else if(Application.loadedLevelName == "App")
		{
			ResizeApp();
		}

	}

	void Update()
	{

	}

	void OnGUI ()
	{
		// Focusing here, inside OnGUI, lets the field named MyTextField take keyboard focus on the
		// pass after the share tap.
		if(hasClickOnShare)
		{
			GUI.FocusControl("MyTextField");
			hasClickOnShare = false;
		}
		
		// Applied every pass so the text field drawn below always uses the inspector style.
		GUI.skin.textField = style;
		// The comment field appears only in preview mode, while the parent of element 8 is active
		// and a Facebook session exists.
		if(!leftPanelActive && sceneGUI[8].transform.parent.gameObject.activeInHierarchy && FB.IsLoggedIn)
		{
			GUI.SetNextControlName("MyTextField");         
			// Field spans 70% of the screen width at 75% of its height and accepts at most 25
			// characters.
			messageFB = GUI.TextField(new Rect(Screen.width*0.15f,Screen.height*0.75f, Screen.width*0.7f,40), messageFB, 25);
			
		}
		
	}

	/// <summary>
	/// Only the first element whose texture contains the touch is handled; the return stops later
	/// overlapping elements from also firing.
	/// </summary>
	public void CheckHitMainMenu(Vector2 touchPosition)
	{
		for(int i=0; i<sceneGUI.Length; i++)
		{
			if(sceneGUI[i].guiTexture.HitTest(touchPosition))
			{				
				//start
				if(sceneGUI[i].guiTexture.name == "Start")
				{
					// Start fades the overlay, queues the App scene for SceneManager and blocks
					// further taps until the load.
					StartCoroutine("FadeInWhite", 1.0f);
					SceneManager.instance.sceneToLaunch = "App";
					InputManager.instance.canTouch = false;
				}
				//FREE MARKERS
				else if(sceneGUI[i].guiTexture.name == "Marqueurs")
				{
					Application.OpenURL("http://bit.ly/syberiaAR");
				}
				//TUTORIAL
				else if(sceneGUI[i].guiTexture.name == "Tutorial")
				{
					Application.OpenURL("http://bit.ly/syberiaARtuto");
				}
				//GET SYBERIA
				else if(sceneGUI[i].guiTexture.name == "GetSyberia")
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorvevik.syberia");
				}
				//GLASTRESS
				else if(sceneGUI[i].guiTexture.name == "Glasstress")
				{
					Application.OpenURL("http://www.art-exhibition.example/home");
				}
				//JOIN US
				else if(sceneGUI[i].guiTexture.name == "JoinUs")
				{
					Application.OpenURL("https://www.facebook.com/syberia.series");
				}

				return;
			}
		}
	}
	
	/// <summary>
	/// Tap handling for the App scene, with two modes chosen by leftPanelActive.
	/// </summary>
	public void CheckHitApp(Vector2 touchPosition)
	{
		if(leftPanelActive)
		{
			for(int i=0; i<sceneGUI.Length; i++)
			{
				if(sceneGUI[i].guiTexture.HitTest(touchPosition))
				{				
					//HOME BUTTON
					if(i == 0)
					{
						StartCoroutine("FadeInWhite", 1.2f);
						leftPanelActive = false;
						SceneManager.instance.sceneToLaunch = "MainMenu";
						InputManager.instance.canTouch = false;
					}
					//ON/OFF AR Effect
					else if(i == 1)
					{
						// Buttons 1 and 2 act as a pair: switching one on forces the other's
						// texture off and plays that button's animation number, switching it off
						// passes -1.
						SwapTexture(i);
						if(sceneGUI[i].guiTexture.texture == ButtonOnTEXT)
						{
							AnimationManager.instance.PlayAnimationNumber(0);
							sceneGUI[2].guiTexture.texture = ButtonOffTEXT;
						}
						else
						{
							AnimationManager.instance.PlayAnimationNumber(-1);
						}
					}
					//ON/OFF Video
					else if(i == 2)
					{
						SwapTexture(i);
						if(sceneGUI[i].guiTexture.texture == ButtonOnTEXT)
						{
							AnimationManager.instance.PlayAnimationNumber(1);
							sceneGUI[1].guiTexture.texture = ButtonOffTEXT;
						}
						else
						{
							AnimationManager.instance.PlayAnimationNumber(-1);
						}
					}
					//BACKGROUND
					else if(i == 3)
					{
						// The animation call comes before the swap, so it runs on every tap
						// whatever the button's current texture.
						AnimationManager.instance.PlayAnimationNumber(2);
						SwapTexture(i);
					}
					//JOIN US
					else if(i == 4)
					{
						SwapTexture(i);
					}
					//PICTURES
					else if(i == 5)
					{
						SwapTexture(i);
					}
					//FACEBOOK PAGE
					else if(i == 6)
					{
						Application.OpenURL("https://www.facebook.com/syberia.series");
					}
					//GET SYBERIA
					else if(i == 7)
					{
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.lorvevik.syberia");
					}
					return;
				}
			}
		}
		else
		{
			// Preview mode skips slots 0 to 8 and ignores elements whose parent object is
			// inactive.
			for(int i=9; i<sceneGUI.Length; i++)
			{
				if(sceneGUI[i].guiTexture.HitTest(touchPosition) && sceneGUI[i].guiTexture.transform.parent.gameObject.activeInHierarchy)
				{				
					//FB share button
					if(i == 9 && !waiting.activeInHierarchy)
					{
						print ("Facebook pressed");

						if(!FB.IsLoggedIn)
						{
							// First tap with no session starts a login asking for publish
							// permission; AuthCallback then swaps the button to the share texture.
							FB.Login("publish_actions", AuthCallback);
						}
						//enter comment if it's unchanged
						else if(!isCommentValid())
						{
							// Logged in but with the prompt still unedited: element 15 is hidden,
							// the add-comment object is shown and the field is focused for typing.
							sceneGUI[15].gameObject.SetActive(false);
							addComment.SetActive(true);
							hasClickOnShare = true;
						}
						//share on FB if it's login AND if comment is valid
						else
						{
							// The upload sends the preview image bytes from ScreenshoterTest under
							// the ScreenshotManager path name, plus the typed message, as a POST
							// to the user's photos.
							var wwwForm = new WWWForm();
							wwwForm.AddBinaryData("image", ScreenshoterTest.instance.bytes, ScreenshotManager.path);
							wwwForm.AddField("message", messageFB);
							FB.API( "me/photos", Facebook.HttpMethod.POST, LogCallback, wwwForm );
							waiting.SetActive(true);
						}
					}
					//picture
					else if(i == 10 && !sceneGUI[10].GetComponent<ChangeButton>().enabled && sceneGUI[10].texture == sceneGUI[10].GetComponent<ChangeButton>().firstTexture)
					{
						ScreenshoterTest.instance.SavePicture();
					}
					//mail
					else if(i == 11 && !sceneGUI[10].GetComponent<ChangeButton>().enabled && !waiting.activeInHierarchy)
					{
						// Discards the preview, resets both preview buttons and puts the prompt
						// back, so the next share needs a fresh comment.
						ScreenshoterTest.instance.ClearApercu();
						sceneGUI[10].GetComponent<ChangeButton>().ResetButtons();
						sceneGUI[11].GetComponent<ChangeButton>().ResetButtons();
						messageFB = messageFBBase;
					}

					return;
				}
			}
		}
	}

	/// <summary>
	/// A comment counts as valid only when it differs from the localised prompt; an empty text is
	/// therefore valid.
	/// </summary>
	bool isCommentValid()
	{
		if(messageFB != messageFBBase)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	#region FB Stuff
	private void SetInit()
	{
		// Re-enables this component once the Facebook SDK has finished initialising.
		enabled = true;
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Game time is frozen while the Facebook overlay hides the game and resumed when it is
			// shown again.
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	private void AuthCallback (FBResult result)
	{
		if (FB.IsLoggedIn)
		{
			// A successful login replaces the empty Facebook texture on element 9 with the share
			// texture.
			sceneGUI[9].texture = shareTEXT;
			Debug.Log(FB.UserId);
		}
		else
		{
			print("User cancelled login");
		}
	}
	
	private void LogCallback (FBResult response)
	{
		Debug.Log("Share =" + response.Text);
		// On error the message is shown in ScreenshoterTest's text and the waiting indicator is
		// hidden so the share button works again; on success this method leaves the indicator as
		// it is.
		if (response.Error.Length != 0)
		{
			ScreenshoterTest.instance.texttoset.text = response.Error;
			
			waiting.SetActive(false);
		}
	}
	#endregion
	
	void SwapTexture(int i)
	{
		// Toggles between the two button textures; any texture other than the off texture is
		// treated as on and becomes off.
		if(sceneGUI[i].guiTexture.texture == ButtonOffTEXT)
		{
			sceneGUI[i].guiTexture.texture = ButtonOnTEXT;
		}
		else
		{
			sceneGUI[i].guiTexture.texture = ButtonOffTEXT;
		}
	}

	/// <summary>
	/// Only an element named HomeButton reacts: it fades out and queues the main menu; any other
	/// hit just ends the search.
	/// </summary>
	public void CheckHitInPictures(Vector2 touchPosition)
	{
		for(int i=0; i<sceneGUI.Length; i++)
		{
			if(sceneGUI[i].guiTexture.HitTest(touchPosition))
			{				
				//home Button
				if(sceneGUI[i].guiTexture.name == "HomeButton")
				{
					StartCoroutine("FadeInWhite", 1.0f);
					SceneManager.instance.sceneToLaunch = "MainMenu";
					InputManager.instance.canTouch = false;
				}
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Hides the picture and email preview buttons by disabling their textures.
	/// </summary>
	public void UpdateApercuButton()
	{
		sceneGUI[10].guiTexture.enabled = false;
		sceneGUI[11].guiTexture.enabled = false;
	}

	void ResizeMainMenu()
	{
		//START
		ScaleGUIElement(sceneGUI[0], screenScaleFactor);
		ScaleTXT(sceneTXT[0], screenScaleFactor);
		// Shifts the start label left by half the button width less 40 pixels; for a 240 pixel
		// wide button that is an offset of -100.
		sceneTXT[0].pixelOffset = new Vector2(-(sceneGUI[0].pixelInset.width-40)/2,0);

		//MARQUEURS
		ScaleGUIElement(sceneGUI[1], screenScaleFactor);
		ScaleTXT(sceneTXT[1], screenScaleFactor);
		
		//TUTORIAL
		ScaleGUIElement(sceneGUI[2], screenScaleFactor);
		ScaleTXT(sceneTXT[2], screenScaleFactor);
		
		//GET SYBERIA
		ScaleGUIElement(sceneGUI[3], screenScaleFactor);
		ScaleTXT(sceneTXT[3], screenScaleFactor);

		//FACEBOOK
		ScaleGUIElement(sceneGUI[4], screenScaleFactor);

		//GLASSTRESS
		ScaleGUIElement(sceneGUI[5], screenScaleFactor);

		//glow logo
		ScaleGUIElement(sceneGUI[6], screenScaleFactor);

		//CHAT
		ScaleGUIElement(sceneGUI[7], screenScaleFactor);

		//SYBERIA
		ScaleGUIElement(sceneGUI[8], screenScaleFactor);

		//META
		ScaleGUIElement(sceneGUI[9], screenScaleFactor);
		
		//BG
		float ratio = Screen.width / backgroundMainmenu.pixelInset.width;
		Debug.Log("ratio ==" + (1+ratio/10) + "new size" + backgroundMainmenu.pixelInset.height*(1+ratio/10));
		// Stretches the background to the screen width keeping its aspect ratio and places it just
		// below its anchor; a 540 pixel wide image on a 1080 pixel screen gives ratio 2, so its
		// height doubles.
		backgroundMainmenu.pixelInset = new Rect(0, -backgroundMainmenu.pixelInset.height*ratio, Screen.width, backgroundMainmenu.pixelInset.height*ratio);
		
		//logo
		ScaleGUIElement(sceneGUI[10], screenScaleFactor);
	}
	
	void ResizeApp()
	{
		//home
		ScaleGUIElement(sceneGUI[0], screenScaleFactor);
		
		//ar
		ScaleGUIElement(sceneGUI[1], screenScaleFactor);
		
		//video
		ScaleGUIElement(sceneGUI[2], screenScaleFactor);
		
		//bg
		ScaleGUIElement(sceneGUI[3], screenScaleFactor);
		
		//join
		ScaleGUIElement(sceneGUI[4], screenScaleFactor);
		
		//picture
		ScaleGUIElement(sceneGUI[5], screenScaleFactor);
		
		//syberia
		ScaleGUIElement(sceneGUI[6], screenScaleFactor);
		
		//glasstress
		ScaleGUIElement(sceneGUI[7], screenScaleFactor);
		
		// Elements 12 to 14 are scaled like the main buttons; 8 to 11 and 15 to 17 instead get
		// insets computed directly from the screen size.
		ScaleGUIElement(sceneGUI[12], screenScaleFactor);
		
		ScaleGUIElement(sceneGUI[13], screenScaleFactor);
		
		ScaleGUIElement(sceneGUI[14], screenScaleFactor);
		
		
		
		//apercu photo ouvert
		sceneGUI[8].guiTexture.pixelInset = new Rect(-Screen.width*0.7f/2f, -Screen.height*0.75f, Screen.width*0.7f, Screen.height*0.7f);
		
		//EMPTY TEXTURE FB
		sceneGUI[9].guiTexture.pixelInset = new Rect(-Screen.width*0.4f,Screen.width*0.2f/2f,Screen.width*0.2f,Screen.width*0.2f);
		
		//PICTURE BUTTON
		sceneGUI[10].guiTexture.pixelInset = new Rect(-Screen.width*0.1f,Screen.width*0.2f/2f,Screen.width*0.2f,Screen.width*0.2f);
		
		//EMAIL BUTTON
		sceneGUI[11].guiTexture.pixelInset = new Rect(Screen.width*0.2f,Screen.width*0.2f/2f,Screen.width*0.2f,Screen.width*0.2f);

		//waiting GUI
		sceneGUI[15].guiTexture.pixelInset = new Rect(-Screen.width*0.6f/2f, -Screen.width*0.3f/2f,Screen.width*0.6f,Screen.width*0.3f);

		// Elements 16 and 17 share the waiting panel's rectangle: centred, 60% of the screen width
		// wide and half that tall.
		sceneGUI[16].guiTexture.pixelInset = new Rect(-Screen.width*0.6f/2f, -Screen.width*0.3f/2f,Screen.width*0.6f,Screen.width*0.3f);

		sceneGUI[17].guiTexture.pixelInset = new Rect(-Screen.width*0.6f/2f, -Screen.width*0.3f/2f,Screen.width*0.6f,Screen.width*0.3f);



		//scale texts from scenario
		print("avant" + sceneTXT[0].fontSize*(Screen.width*0.6f/300f));
		// Scenario texts scale with screen width against a 300 pixel reference for 60% of the
		// width; a 1000 pixel wide screen gives factor 2, turning size 14 into 28.
		sceneTXT[0].fontSize = Mathf.RoundToInt(sceneTXT[0].fontSize*(Screen.width*0.6f/300f));
		sceneTXT[1].fontSize = Mathf.RoundToInt(sceneTXT[1].fontSize*(Screen.width*0.6f/300f));
		sceneTXT[2].fontSize = Mathf.RoundToInt(sceneTXT[2].fontSize*(Screen.width*0.6f/300f));
	}
	
	/// <summary>
	/// Rounds to the nearest whole font size, so small factors on small fonts may leave the size
	/// unchanged.
	/// </summary>
	void ScaleTXT(GUIText textToScale, float scaleFactor)
	{
		textToScale.fontSize = Mathf.RoundToInt(textToScale.fontSize * scaleFactor);
	}
	
	void ScaleGUIElement(GUITexture guiToScale, float scaleFactor)
	{
		// Position and size are both multiplied, so an element's offset from its anchor grows with
		// it and the layout keeps its proportions.
		guiToScale.pixelInset = new Rect(guiToScale.pixelInset.x * scaleFactor, guiToScale.pixelInset.y * scaleFactor, guiToScale.pixelInset.width * scaleFactor, guiToScale.pixelInset.height * scaleFactor);
	}

	/// <summary>
	/// Direction comes from the current alpha: any alpha above zero fades to clear, only a fully
	/// clear overlay fades to opaque.
	/// </summary>
	IEnumerator FadeInWhite(float fadeSpeed)
	{
		if(whiteFader.guiTexture.color.a > 0f)
		{
			// The loop counter moves by the same step as the alpha, so a fade lasts about
			// 1/fadeSpeed seconds; at speed 1.2 that is roughly 0.83 seconds.
			for(float time = 1f; time >= 0; time -= fadeSpeed * Time.deltaTime)
			{
				Color newColor = whiteFader.guiTexture.color;
				newColor.a -= fadeSpeed * Time.deltaTime;
				whiteFader.guiTexture.color = newColor;
				yield return null;
			}
		}
		else if(whiteFader.guiTexture.color.a < 1f)
		{
			for(float time = 0f; time <= 1f; time += fadeSpeed * Time.deltaTime)
			{
				Color newColor = whiteFader.guiTexture.color;
				newColor.a += fadeSpeed * Time.deltaTime;
				whiteFader.guiTexture.color = newColor;
				yield return null;
			}
		}
	}
	
}
