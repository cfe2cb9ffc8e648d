/*
 * Plays a timed title sequence over a full-screen background: an always-visible top strip, then
 * after `title` seconds the game title and story, then after `menu` seconds a start button and a
 * link button. Update keeps two timers running from when the component starts, and OnGUI reads
 * them every frame to decide which blocks to draw. All layout is in fractions of the screen, so it
 * scales with resolution. Font sizes are set by changing the skin's shared TextArea style in place
 * and putting the original size back at the end of each OnGUI pass.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour {
	
	public Texture2D background;
	public Texture2D semitransparentBackground;
	public Texture2D button;
	public GUISkin globalSkin;
	public float title = 2f;
	public float menu = 5f;
	public int websiteFontSize = 36;
	public int titleFontSize = 36;
	public int storyFontSize = 24;
	public int buttonFontSize = 30;
	public int buttonLongTextFontSize = 24;
	/// <summary>
	/// Seconds since the component started updating; compared with `title` and `menu` in OnGUI.
	/// </summary>
	private float elapseTimeTitle;
	private float elapseTimeMenu;
	
	// Use this for initialization
	void Start () { 		
	}
	
	// Update is called once per frame
	void Update () {
		elapseTimeTitle += Time.deltaTime;
		elapseTimeMenu += Time.deltaTime;
	}
	
	void OnGUI() { 
		// Layout grid: a fifth of the width as side margin and a twentieth of the height as row
		// unit. For example, at 1920x1080 each box is 384 px from the left, 1152 px wide, and one
		// row is 54 px tall.
		int hSpacing = Screen.width/5;
		int vSpacing = Screen.height/20;
		
		GUI.skin = globalSkin;
		// This is the skin's own style object, so changing fontSize affects every control drawn
		// with it until it is restored.
		GUIStyle defaultStyle = globalSkin.GetStyle("TextArea");
		int defaultFontSize = defaultStyle.fontSize;
		
		Rect ScreenRect = new Rect(0,0, Screen.width,Screen.height);
		GUI.DrawTexture(ScreenRect, background, ScaleMode.ScaleAndCrop);
		
		
		Rect buttonPosWebsite = new Rect (hSpacing, vSpacing, Screen.width-2*hSpacing, vSpacing);
		// A toggle drawn with a constant false state returns true only in the frame it is clicked,
		// so it works as a one-shot click detector.
		if(GUI.Toggle(buttonPosWebsite, false, semitransparentBackground)){
			Application.OpenURL("http://www.gamestudio.example");
		}
		defaultStyle.fontSize = websiteFontSize;
		GUI.DrawTexture(buttonPosWebsite,semitransparentBackground,ScaleMode.ScaleAndCrop);
		// The edited text returned by TextArea is discarded, so the label stays fixed.
		GUI.TextArea (buttonPosWebsite, "www.gamestudio.example presents");
		
		if( elapseTimeTitle > title ){		
			defaultStyle.fontSize = titleFontSize;
			buttonPosWebsite = new Rect (hSpacing, vSpacing*3, Screen.width-2*hSpacing, vSpacing*2);
			GUI.DrawTexture(buttonPosWebsite,semitransparentBackground,ScaleMode.ScaleAndCrop);
			GUI.TextArea(buttonPosWebsite, "The Defender of the Organic Salad");
		  	
			defaultStyle.fontSize = storyFontSize;
			// The story box spans rows 7 to 14, leaving rows 16 and 18 free for the buttons.
			buttonPosWebsite = new Rect (hSpacing, vSpacing*7, Screen.width-2*hSpacing, vSpacing*7);
			GUI.DrawTexture(buttonPosWebsite,semitransparentBackground,ScaleMode.ScaleAndCrop);
			GUI.TextArea(buttonPosWebsite, 
				"You know the story. The bad guys are up to no good. " +
				"They want to get inside your castle to feast on organic salad which " +
				"for some reason you have plenty ( maybe because of its taste?). So, your job is to " +
				"stop them at all costs. Build defensive towers on the roads that lead to your castle. Build walls to stop their advance. " +
				"Don't forget to repair your walls and to level up your towers. Enjoy!" );
		}
		
		if( elapseTimeMenu > menu ){
			
			defaultStyle.fontSize = buttonFontSize;
			buttonPosWebsite = new Rect (hSpacing, vSpacing*16, Screen.width-2*hSpacing, vSpacing);
			if(GUI.Toggle(buttonPosWebsite, false, button)){
				LoadNextLevel();
		  	}
			GUI.DrawTexture(buttonPosWebsite,button,ScaleMode.ScaleAndCrop);
			GUI.TextArea (buttonPosWebsite, "START");
			
			defaultStyle.fontSize = buttonLongTextFontSize;
			buttonPosWebsite = new Rect (hSpacing, vSpacing*18, Screen.width-2*hSpacing, vSpacing);
			if(GUI.Toggle(buttonPosWebsite, false, button)){
				Application.OpenURL("http://gamestudio.example");
		  	}
			GUI.DrawTexture(buttonPosWebsite,button,ScaleMode.ScaleAndCrop);
			GUI.TextArea (buttonPosWebsite, "Visit gamestudio.example for exclusive content");
		}
		
		
		// Restores the size read at the start of this pass; otherwise the next frame would capture
		// the last size set here as its default.
		defaultStyle.fontSize = defaultFontSize;
	}
	
	void LoadNextLevel () {
		Application.LoadLevel ("scene_all_levels_0");
	}
}
