/*
 * Draws the level-select screen: a stretched background, a 5-by-3 grid of level buttons and a wide
 * link button beneath them. Layout uses units of one sixteenth of the screen width and one tenth
 * of its height. OnGUI calls DisplayLevelButton for levels 1 to 15 in order and passes a ref flag
 * from call to call. A level is clickable when the level before it is completed, when it is
 * completed itself, or when enableAllLevels is set. Completion flags and best scores are read from
 * PlayerPrefs, keyed by scene name.
 */
using UnityEngine;

public class AllLevelsScript : MonoBehaviour {

	public Texture2D background;
	public Texture2D level1;
	public Texture2D level2;
	public Texture2D level3;
	public Texture2D level4;
	public Texture2D level5;
	public Texture2D level6;
	public Texture2D level7;
	public Texture2D level8;
	public Texture2D level9;
	public Texture2D level10;
	public Texture2D level11;
	public Texture2D level12;
	public Texture2D level13;
	public Texture2D level14;
	public Texture2D level15;

	public Texture2D website;

	public GUISkin globalSkin;
	
	/// <summary>
	/// When true, a level stays clickable even if the previous one was not completed.
	/// </summary>
	public bool enableAllLevels;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void  OnGUI (){
		GUI.skin = globalSkin;

		// Starts true so level 1 is always enabled; each DisplayLevelButton call overwrites it
		// with that level's completion, so the calls must stay in level order.
		bool bPrevLevelCompleted = true;
		Rect bgRect = new Rect(0,0,Screen.width,Screen.height);
		GUI.DrawTexture(bgRect,background,ScaleMode.StretchToFill) ;
		
		// level rows and columns
		//	5 buttons across
		//	3 buttons down
		int NUM_COLUMNS = Screen.width/16;	// 32/16 => 2
		int NUM_ROWS = Screen.height/10;		// 32/10 => 3
		
		// row 0, columns [0..4]
		DisplayLevelButton(0,0,NUM_COLUMNS,NUM_ROWS,"scene_level1_1","level 1",level1,ref bPrevLevelCompleted);
		DisplayLevelButton(0,1,NUM_COLUMNS,NUM_ROWS,"scene_level1_2","level 2",level2,ref bPrevLevelCompleted);
		DisplayLevelButton(0,2,NUM_COLUMNS,NUM_ROWS,"scene_level1_3","level 3",level3,ref bPrevLevelCompleted);
		DisplayLevelButton(0,3,NUM_COLUMNS,NUM_ROWS,"scene_level1_4","level 4",level4,ref bPrevLevelCompleted);
		DisplayLevelButton(0,4,NUM_COLUMNS,NUM_ROWS,"scene_level1_5","level 5",level5,ref bPrevLevelCompleted);
		
		// row 1, columns [0..4]
		DisplayLevelButton(1,0,NUM_COLUMNS,NUM_ROWS,"scene_level1_6","level 6",level6,ref bPrevLevelCompleted);
		DisplayLevelButton(1,1,NUM_COLUMNS,NUM_ROWS,"scene_level1_7","level 7",level7,ref bPrevLevelCompleted);
		DisplayLevelButton(1,2,NUM_COLUMNS,NUM_ROWS,"scene_level1_8","level 8",level8,ref bPrevLevelCompleted);
		DisplayLevelButton(1,3,NUM_COLUMNS,NUM_ROWS,"scene_level1_9","level 9",level9,ref bPrevLevelCompleted);
		DisplayLevelButton(1,4,NUM_COLUMNS,NUM_ROWS,"scene_level1_10","level 10",level10,ref bPrevLevelCompleted);

		// row 2, columns [0..4]
		DisplayLevelButton(2,0,NUM_COLUMNS,NUM_ROWS,"scene_level1_11","level 11",level11,ref bPrevLevelCompleted);
		DisplayLevelButton(2,1,NUM_COLUMNS,NUM_ROWS,"scene_level1_12","level 12",level12,ref bPrevLevelCompleted);
		DisplayLevelButton(2,2,NUM_COLUMNS,NUM_ROWS,"scene_level1_13","level 13",level13,ref bPrevLevelCompleted);
		DisplayLevelButton(2,3,NUM_COLUMNS,NUM_ROWS,"scene_level1_14","level 14",level14,ref bPrevLevelCompleted);
		DisplayLevelButton(2,4,NUM_COLUMNS,NUM_ROWS,"scene_level1_15","level 15",level15,ref bPrevLevelCompleted);

		DisplayWebsiteButton(NUM_COLUMNS,NUM_ROWS);
	}
	
	void  DisplayLevelButton(int row,int index,int widthMargin,int heightMargin, string levelName, string levelDisplayName, Texture2D button,ref bool bPrevLevelCompleted){
		bool bCurrLevelCompleted = false;

		// A level counts as completed only when the stored string is exactly "true"; otherwise no
		// best-score text is shown.
		string currLevelCompleted = PlayerPrefs.GetString(levelName+"complete");
		string currLevelScore = string.Empty;
		if(currLevelCompleted == "true")
		{
			bCurrLevelCompleted = true;
			currLevelScore = PlayerPrefs.GetInt(levelName+"score").ToString();
		}

		// if this level is enabled && the previous level was completed...then enable this level
		if(bPrevLevelCompleted)
		{
			GUI.enabled = true;	
		}
		else if (!bCurrLevelCompleted && !enableAllLevels)
		{
			GUI.enabled = false;	
		}

		// else this level is allowed to be clicked on, always
		else
		{
			GUI.enabled = true;
		}

		string extraScoreText = string.Empty;
		if(currLevelScore != string.Empty)
		{
			extraScoreText = "\n\nBest Score\n"+currLevelScore;
		}

		// Passes this level's status on to the next call.
		bPrevLevelCompleted = bCurrLevelCompleted;	// normalize level completion status
		// Each cell spans 3 units, 2 for the button and 1 for the gap; e.g. an 800x600 screen
		// gives 50x60-pixel units, so level 15 sits at (650,420) and is 100x120 pixels.
		Rect levelButtonRect = new Rect((3*index+1)*widthMargin,(3*row+1)*heightMargin,2*widthMargin,2*heightMargin);
		// The toggle is drawn with state false every frame, so it returns true only on the click
		// and acts as a button.
		if(GUI.Toggle(levelButtonRect,false,button))
		{
			Application.LoadLevel(levelName);
		}
		GUI.DrawTexture(levelButtonRect,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(levelButtonRect,levelDisplayName+extraScoreText);

		// Restores GUI.enabled so a disabled level does not grey out the controls drawn after it.
		GUI.enabled = true;
	}

	void DisplayWebsiteButton(int widthMargin, int heightMargin)
	{
		string buttonTxt = "Visit www.example-studio.example for more levels";
		// Sits below row 2, which ends at 9 units; it is 0.4 units tall with one-unit side
		// margins.
		Rect websiteButtonRect = new Rect(widthMargin,9.3f*heightMargin,Screen.width-2*widthMargin,0.4f*heightMargin);
		if(GUI.Toggle(websiteButtonRect,false,website))
		{
			Application.OpenURL("http://example-studio.example");
		}
		GUI.DrawTexture(websiteButtonRect,website,ScaleMode.StretchToFill) ;
		GUI.TextArea(websiteButtonRect,buttonTxt);
	}
}
