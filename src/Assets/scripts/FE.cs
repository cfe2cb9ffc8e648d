using UnityEngine;

public class FE : MonoBehaviour {
	
	// the level cleared trigger sends a signal to the front end so that it can display the victory window
	private bool bDisplaySuccess;
	public bool DisplaySuccess 
	{
		get 
		{
			return bDisplaySuccess;
		}
		set {
			bDisplaySuccess = value;
		}
	}
	
	// signals the front end so that it can display the defeat window
	private bool bDisplayDefeated;
	public bool DisplayDefeated 
	{
		get 
		{
			return bDisplayDefeated;
		}
		set {
			bDisplayDefeated = value;
		}
	}
	
	// signals the front end so that it can display the pause menu
	private bool bDisplayPauseMenu;
	public bool DisplayPauseMenu 
	{
		get 
		{
			return bDisplayPauseMenu;
		}
		set {
			bDisplayPauseMenu = value;
		}
	}

	public Texture button;

	private Rect  windowRect;
	
	// Use this for initialization
	void Start () {
		// initialize the layout for the window in the center of the screen:
		float w = Screen.width/6;
		float h = Screen.height/4;
		windowRect = new Rect(w,h,4*w,2*h);
	}

	void  OnGUI (){
		GUI.skin = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetGlobalGUISkin();
		
		if(DisplaySuccess){
			// when the front end appears, always pause the game...
			GameData.Pause = true;
			
			GUI.Window(0,windowRect,DoSuccessWindow,"Victory!");
		}	

		if(DisplayDefeated){
			// when the front end appears, always pause the game...
			GameData.Pause = true;
			
			GUI.Window(0,windowRect,DoDefeatedWindow,"Failure!");
		}	
		
		if(DisplayPauseMenu)
		{
			GUI.Window(0,windowRect,DoPauseMenuWindow,"Pause Menu");
		}

	}
	
	void DoSuccessWindow(int windowID)
	{
		// numbe of rows for the buttons
		int numRows = 1;
		
		// each window will be divided into the maximum number of buttons that will be created
		//	the buttons can either span rows, or columns.  
		//	window, x,...means the column span
		//	window, y,...means the row span
		float btnWindowDivisionWidth = windowRect.width/6.0f;
		float btnWindowDivisionHeight = windowRect.height/((20*numRows)+1);	// i.e. 20 buttons are per screen at a time; so divie by rows plus space used for the title bar
		
		// display the score
		int playerScore =(int)LevelScript.GetMoneyManager(GameObject.Find("level")).Prestige;
		
		Rect rowScorePos1 = new Rect(btnWindowDivisionWidth,2*btnWindowDivisionHeight,3*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowScorePos1,"Points");
		
		Rect rowScorePos2 = new Rect(4*btnWindowDivisionWidth,2*btnWindowDivisionHeight,btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowScorePos2,playerScore.ToString());
		

		// display the coin purse
		int playerMoney =(int)LevelScript.GetMoneyManager(GameObject.Find("level")).Coins;
		int multiplier = LevelScript.GetMoneyManager(GameObject.Find("level")).MoneyMultiplier;
		
		Rect rowCoinsPos1 = new Rect(btnWindowDivisionWidth,6*btnWindowDivisionHeight,3*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowCoinsPos1,"Money");
		
		Rect rowCoinsPos2 = new Rect(4*btnWindowDivisionWidth,6*btnWindowDivisionHeight,btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowCoinsPos2,"+ "+playerMoney.ToString()+" X "+multiplier.ToString());
		
		// display the penalties for enemies in the castle
		GameObject levelObj = GameObject.Find("level");
		WaveManagerScript wm = (WaveManagerScript)levelObj.GetComponent("WaveManagerScript");
		int enemies  = wm.GetEnemyInCastleCount();
		int enemyMultiplier = LevelScript.GetMoneyManager(GameObject.Find("level")).EnemyMultiplier;

		Rect rowEnemiesInCastlePos1 = new Rect(btnWindowDivisionWidth,10*btnWindowDivisionHeight,3*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowEnemiesInCastlePos1,"Enemies In the Castle");

		Rect rowEnemiesInCastlePos2 = new Rect(4*btnWindowDivisionWidth,10*btnWindowDivisionHeight,btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowEnemiesInCastlePos2,"- "+enemies.ToString()+" X "+enemyMultiplier);
		
		// total the score from all levels
		int totalScore = LevelScript.GetMoneyManager(GameObject.Find("level")).Score;
	
		Rect rowTotalPos1 = new Rect(btnWindowDivisionWidth,14*btnWindowDivisionHeight,3*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowTotalPos1,"TOTAL");
		
		Rect rowTotalPos2 = new Rect(4*btnWindowDivisionWidth,14*btnWindowDivisionHeight,btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		GUI.TextArea(rowTotalPos2,totalScore.ToString());
		
		// continue to next level button
		int row = 17;
		Rect scorePlayAgainPos1 = new Rect(btnWindowDivisionWidth,row*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(scorePlayAgainPos1,false,button)){
			// hide this window again
			DisplaySuccess = false;
			GameData.Pause = false;
			
			// to get out of the loop
			Application.LoadLevel("scene_all_levels_0");
		}
		GUI.DrawTexture(scorePlayAgainPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(scorePlayAgainPos1,"Continue");
	}
	
	void DoDefeatedWindow(int windowID)
	{
		// numbe of rows for the buttons
		// each window will be divided into the maximum number of buttons that will be created
		//	the buttons can either span rows, or columns.  
		//	window, x,...means the column span
		//	window, y,...means the row span
		int numRows = 2;
		float btnWindowDivisionWidth = windowRect.width/6.0f;
		float btnWindowDivisionHeight = windowRect.height/(3*numRows+1);
		
		int row = 0;
		Rect defeatedRetryPos1 = new Rect(btnWindowDivisionWidth,(3*row+1)*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(defeatedRetryPos1,false,button)){
			// hide this window again
			DisplayDefeated = false;
			GameData.Pause = false;
			
			Application.LoadLevel(Application.loadedLevelName);
		}
		GUI.DrawTexture(defeatedRetryPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(defeatedRetryPos1,"Retry");
		
		row = 1;
		Rect defeatedExitPos1 = new Rect(btnWindowDivisionWidth,(3*row+1)*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(defeatedExitPos1,false,button)){
			// hide this window again
			DisplayDefeated = false;
			GameData.Pause = false;
			
			Application.LoadLevel("scene_all_levels_0");
		}
		GUI.DrawTexture(defeatedExitPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(defeatedExitPos1,"Exit");
	}
	
	void DoPauseMenuWindow(int windowID)
	{
		// numbe of rows for the buttons
		// each window will be divided into the maximum number of buttons that will be created
		//	the buttons can either span rows, or columns.  
		//	window, x,...means the column span
		//	window, y,...means the row span
		int numRows = 3;
		float btnWindowDivisionWidth = windowRect.width/6.0f;
		float btnWindowDivisionHeight = windowRect.height/(3*numRows+1);

		// back to game the game button
		int row = 0;
		Rect backToGameAgainPos1 = new Rect(btnWindowDivisionWidth,(3*row+1)*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(backToGameAgainPos1,false,button)){
			// whether before destroying gui texture or open windows (set appropriate values for globals)			
			DisplayPauseMenu = false;
			GameData.Pause = false;
		}
		GUI.DrawTexture(backToGameAgainPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(backToGameAgainPos1,"Continue");
		
		// restart game
		row = 1;
		Rect restartAgainPos1 = new Rect(btnWindowDivisionWidth,(3*row+1)*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(restartAgainPos1,false,button)){
			GameData.Pause = false;
			DisplayPauseMenu = false;
			Application.LoadLevel(Application.loadedLevelName);
		}
		GUI.DrawTexture(restartAgainPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(restartAgainPos1,"Restart");
		
		row = 2;
		Rect exitAgainPos1 = new Rect(btnWindowDivisionWidth,(3*row+1)*btnWindowDivisionHeight,4*btnWindowDivisionWidth,2*btnWindowDivisionHeight);
		if(GUI.Toggle(exitAgainPos1,false,button)){
			GameData.Pause = false;
			DisplayPauseMenu = false;
			
			// to get out of the loop
			Application.LoadLevel("scene_all_levels_0");
		}
		GUI.DrawTexture(exitAgainPos1,button,ScaleMode.StretchToFill) ;
		GUI.TextArea(exitAgainPos1,"Exit");
	}
}
