/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI and tracks which build item
 * the player has picked. Start sizes a panel in the bottom-right corner from the screen width.
 * Each unpaused OnGUI pass then draws money and score, the exit, pause and speed controls, the
 * wall and tower buttons the level type allows, and a wave status strip along the bottom edge.
 * Clicking a build button calls ChangeState, which sends a notification through GameData and
 * stores the new GuiState. UpdateCursor then swaps the system cursor for that item's image, and
 * holding the left mouse button returns the selection to Normal_Selection in LateUpdate.
 */
using UnityEngine;

public class HUD : MonoBehaviour 
{
	/// <summary>
	/// Textures set on the component: each build item has a button image, a cursor image and a
	/// disabled cursor image that is shown when the player's coins fall short of the item's cost.
	/// </summary>
	public Texture2D background;
	public Texture2D currency;
	public Texture2D prestige;
	public Texture2D tower1;
	public Texture2D tower1cursor;
	public Texture2D tower1cursorDisabled;
	public Texture2D tower2;
	public Texture2D tower2cursor;
	public Texture2D tower2cursorDisabled;
	public Texture2D tower3;
	public Texture2D tower3cursor;
	public Texture2D tower3cursorDisabled;
	public Texture2D wall1;
	public Texture2D wall1cursor;
	public Texture2D wall1cursorDisabled;
	public Texture2D wall2;
	public Texture2D wall2cursor;
	public Texture2D wall2cursorDisabled;
	public Texture2D wall3;
	public Texture2D wall3cursor;
	public Texture2D wall3cursorDisabled;
	public Texture2D exit;
	public Texture2D pause;
	public Texture2D play;
	public Texture2D fastforward;
	public Texture2D nextWave;

	/// <summary>
	/// A GuiState field defaults to No_Selection, the first member, so the ChangeState call in
	/// Start is never skipped by the same-state check.
	/// </summary>
	public enum GuiState {No_Selection,  Normal_Selection, Tower1_Selection, Tower2_Selection, Tower3_Selection,
		Wall1_Selection, Wall2_Selection, Wall3_Selection};
	
	/// <summary>
	/// Current selection; only ChangeState writes it, while UpdateCursor and the query methods read
	/// it.
	/// </summary>
	private GuiState state;
	
	/// <summary>
	/// Layout sizes set once in Start, all in multiples of margin; nothing in this class recomputes
	/// them after a screen resize.
	/// </summary>
	private float margin;
	private float HudWidth;
	private float HudHeight;
	
	private float labelWidth;
	private float labelHeight;
	
	private float buttonWidth;
	private float buttonHeight;
	
	private float cursorWidth;
	private float cursorHeight;
	
	/// <summary>
	/// Fixed pixel height of the wave status strip; unlike the panel sizes it does not scale with
	/// the screen.
	/// </summary>
	private float textHeight;
	
	// Use this for initialization
	void Start () 
	{
		// Screen.width is an int, so this division truncates before the float assignment. margin
		// then splits the panel into 19 units across (three 5-unit buttons and four margins, or
		// two 8-unit labels and three margins) and 21 units down (label row, three button rows and
		// five margins). For a 1330-pixel screen: HudWidth 190, margin 10, HudHeight 210.
		HudWidth = Screen.width / 7;
		margin = HudWidth / 19;
		HudHeight = 21 * margin;
		
		buttonWidth = 5 * margin;
		buttonHeight = 4 * margin;
		
		labelWidth = 8 * margin;
		labelHeight = 4 * margin;
		
		// Selection cursors reuse the button size, so the image following the mouse matches the
		// button it came from.
		cursorWidth = buttonWidth;
		cursorHeight = buttonHeight;
		
		textHeight = 40.0f;
		
		// Leaves the default No_Selection, so at startup the system cursor is shown and
		// OnHUDState_Normal is sent.
		ChangeState(GuiState.Normal_Selection);
	}
	
	void LateUpdate()
	{
		// While the left button is held the selection drops back to Normal_Selection; ChangeState
		// ignores the repeat calls on later frames, so the notification goes out once per press.
		if(Input.GetMouseButton(0))
		{
			ChangeState(GuiState.Normal_Selection);
		}
	}
	
	void OnMouseUp () 
	{
	}
	
	void OnGUI() 
	{
		// While paused nothing is drawn, including the selection cursor from UpdateCursor.
		if(GameData.Pause)
			return;
		
		// Only one tooltip is shown per pass: each control block overwrites these three when the
		// mouse is over it, and the box is drawn after every control so it sits on top.
		bool showTooltip = false;
		string tooltip = string.Empty;
		Rect tooltipRect = new Rect(0,0,0,0);
		
		// The skin and level type come from the LevelScript on the object named level, which this
		// method looks up again for most sections.
		GUI.skin = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetGlobalGUISkin();
		LevelScript.LevelType lvlType = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetLevelType();
		
		// Everything up to EndGroup is placed relative to this bottom-right panel, so the rects
		// below are in panel coordinates.
		GUI.BeginGroup(new Rect(Screen.width - HudWidth, Screen.height - HudHeight, HudWidth, HudHeight));
		
		GUI.DrawTexture(new Rect(0, 0, HudWidth, HudHeight), background, ScaleMode.StretchToFill);
		
		
		// money
		string money = ((int)LevelScript.GetMoneyManager(GameObject.Find("level")).Coins).ToString();
		string moneyTooltip = "MONEY";
		Rect moneyBoundsRect = new Rect(margin, margin, labelWidth, labelHeight);
		// The button only supplies the hover tooltip; its click result is ignored and the texture
		// and coin count are drawn over it.
		GUI.Button(moneyBoundsRect, new GUIContent(currency, moneyTooltip));
		GUI.DrawTexture(moneyBoundsRect, currency, ScaleMode.StretchToFill);
		GUI.TextArea(moneyBoundsRect, money);
		// GUI.tooltip holds the tooltip of the control under the mouse, so reading it right after
		// this control and clearing it afterwards ties the text to this control alone.
		if(GUI.tooltip != string.Empty)
		{
			showTooltip = true;
			tooltip = GUI.tooltip;
			
			float HeightTooltip = 15.0f;
			float WidthTooltip = 50.0f;
			
			float renderSpaceWidth = HudWidth - moneyBoundsRect.x;
			float renderSpaceHeight = HudHeight - (moneyBoundsRect.y + labelHeight);
			
			// If the tooltip would run past the panel's right or bottom edge it is moved left or
			// up by the overflow so it ends on that edge; otherwise it starts at the control's
			// left edge, just below it.
			float TooltipX = renderSpaceWidth < WidthTooltip ? moneyBoundsRect.x - (WidthTooltip - renderSpaceWidth) : moneyBoundsRect.x;
			float TooltipY = renderSpaceHeight < HeightTooltip ? moneyBoundsRect.y + labelHeight  - (HeightTooltip - renderSpaceHeight): moneyBoundsRect.y + labelHeight; 
			tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
		}
		// Cleared so the next block's check sees only its own control's tooltip.
		GUI.tooltip = string.Empty;
		
		// score
		string score = ((int)LevelScript.GetMoneyManager(GameObject.Find("level")).Prestige).ToString();
		string scoreTooltip = "SCORE";
		// Second label sits one margin right of the first: with margin 10, x = 20 + 80 = 100.
		Rect scoreBoundsRect = new Rect(2*margin + labelWidth, margin, labelWidth, labelHeight);
		GUI.Button(scoreBoundsRect, new GUIContent(prestige, scoreTooltip));
		GUI.DrawTexture(scoreBoundsRect, prestige, ScaleMode.StretchToFill);
		GUI.TextArea(scoreBoundsRect, score);
		if(GUI.tooltip != string.Empty)
		{
			showTooltip = true;
			tooltip = GUI.tooltip;
			
			float HeightTooltip = 15.0f;
			float WidthTooltip = 50.0f;
			
			float renderSpaceWidth = HudWidth - scoreBoundsRect.x;
			float renderSpaceHeight = HudHeight - (scoreBoundsRect.y + labelHeight);
			
			float TooltipX = renderSpaceWidth < WidthTooltip ? scoreBoundsRect.x - (WidthTooltip - renderSpaceWidth) : scoreBoundsRect.x;
			float TooltipY = renderSpaceHeight < HeightTooltip ? scoreBoundsRect.y + labelHeight  - (HeightTooltip - renderSpaceHeight): scoreBoundsRect.y + labelHeight; 
			tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
		}
		GUI.tooltip = string.Empty;
		
		// Exit
		string exitText = "EXIT";
		// Bottom row at y = 16 margins, below the label, tower and wall rows and their margins.
		Rect exitBoundsRect = new Rect(margin, margin + labelHeight + margin + buttonHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
		// A toggle fed false on every pass returns true only in the pass it is clicked, so it acts
		// as a one-shot button.
		bool exitPressed = GUI.Toggle(exitBoundsRect, false, new GUIContent(exit, exitText));
		GUI.DrawTexture(exitBoundsRect, exit, ScaleMode.StretchToFill);
		if(GUI.tooltip != string.Empty)
		{
			showTooltip = true;
			tooltip = GUI.tooltip;
			
			float HeightTooltip = 15.0f;
			float WidthTooltip = 50.0f;
			
			float renderSpaceWidth = HudWidth - exitBoundsRect.x;
			float renderSpaceHeight = HudHeight - (exitBoundsRect.y + buttonHeight);
			
			float TooltipX = renderSpaceWidth < WidthTooltip ? exitBoundsRect.x - (WidthTooltip - renderSpaceWidth) : exitBoundsRect.x;
			float TooltipY = renderSpaceHeight < HeightTooltip ? exitBoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): exitBoundsRect.y + buttonHeight; 
			tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
		}
		GUI.tooltip = string.Empty;
		if(exitPressed)
		{
			Application.LoadLevel("scene_all_levels_0");
		}
		
		// Pause
		string pauseText = "PAUSE";
		Rect pauseBoundsRect = new Rect(2*margin + buttonWidth, margin + labelHeight + margin + buttonHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
		bool pausePressed = GUI.Toggle(pauseBoundsRect, false, new GUIContent(pause, pauseText));
		GUI.DrawTexture(pauseBoundsRect, pause, ScaleMode.StretchToFill);
		if(GUI.tooltip != string.Empty)
		{
			showTooltip = true;
			tooltip = GUI.tooltip;
			
			float HeightTooltip = 15.0f;
			float WidthTooltip = 50.0f;
			
			float renderSpaceWidth = HudWidth - pauseBoundsRect.x;
			float renderSpaceHeight = HudHeight - (pauseBoundsRect.y + buttonHeight);
			
			float TooltipX = renderSpaceWidth < WidthTooltip ? pauseBoundsRect.x - (WidthTooltip - renderSpaceWidth) : pauseBoundsRect.x;
			float TooltipY = renderSpaceHeight < HeightTooltip ? pauseBoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): pauseBoundsRect.y + buttonHeight; 
			tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
		}
		GUI.tooltip = string.Empty;
		if(pausePressed)
		{
			((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).PauseMenu();
		}
		
		
		// fast forward/normal time
		int normalTimeSpeed = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();
		Texture2D texture = fastforward;
		string tooltipText = "2X Speed";
		// The button shows the action it will perform: at speed 2 it offers a return to 1X with
		// the play image, and at any other speed it offers 2X.
		if(normalTimeSpeed == 2)
		{
			texture = play;
			tooltipText = "1X Speed";
		}
		Rect ffBoundsRect = new Rect(3*margin + 2*buttonWidth, margin + labelHeight + margin + buttonHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
		bool ffPressed = GUI.Toggle(ffBoundsRect, false, new GUIContent(texture, tooltipText));
		GUI.DrawTexture(ffBoundsRect, texture, ScaleMode.StretchToFill);
		if(GUI.tooltip != string.Empty)
		{
			showTooltip = true;
			tooltip = GUI.tooltip;
			
			float HeightTooltip = 15.0f;
			float WidthTooltip = 65.0f;
			
			float renderSpaceWidth = HudWidth - ffBoundsRect.x;
			float renderSpaceHeight = HudHeight - (ffBoundsRect.y + buttonHeight);
			
			// With margin 10 this button sits at x 130, y 160: only 60 of the 65-pixel width fits,
			// so the tooltip moves to x 125, and only 10 of its 15 pixels fit below, so it moves
			// to y 195.
			float TooltipX = renderSpaceWidth < WidthTooltip ? ffBoundsRect.x - (WidthTooltip - renderSpaceWidth) : ffBoundsRect.x;
			float TooltipY = renderSpaceHeight < HeightTooltip ? ffBoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): ffBoundsRect.y + buttonHeight; 
			tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
		}
		GUI.tooltip = string.Empty;
		if(ffPressed)
		{
			((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).ToggleTimeSpeed();
		}
		
		
		// wall 3 (stone)
		if(lvlType >= LevelScript.LevelType.Hard_Type)
		{
			// Shown only when the level type compares at or above Hard_Type. WallCost is indexed 0
			// to 2 for wire, brick and stone, the same order GetCurrentWallStateIndex returns.
			string wall3Cost = LevelScript.GetMoneyManager(GameObject.Find("level")).WallCost[2].ToString();
			// Wall row at y = 11 margins; the three columns start at 1, 7 and 13 margins.
			Rect wall3BoundsRect = new Rect(3*margin + 2*buttonWidth, margin + labelHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
			string wall3Tooltip = "STONE WALL\nCost " + wall3Cost;
			bool wall3Pressed = GUI.Button(wall3BoundsRect, new GUIContent(wall3, wall3Tooltip));
			GUI.DrawTexture(wall3BoundsRect, wall3, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				// Taller than the label tooltips because the text has two lines, name and cost.
				float HeightTooltip = 30.0f;
				float WidthTooltip = 75.0f;
				
				float renderSpaceWidth = HudWidth - wall3BoundsRect.x;
				float renderSpaceHeight = HudHeight - (wall3BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? wall3BoundsRect.x - (WidthTooltip - renderSpaceWidth) : wall3BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? wall3BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): wall3BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(wall3Pressed)
			{
				// Selecting a build item leaves the system cursor visible until the next
				// UpdateCursor call hides it.
				ChangeState(GuiState.Wall3_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		// wall 2 (brick)
		if(lvlType >= LevelScript.LevelType.Intermediate_Type)
		{
			string wall2Cost = LevelScript.GetMoneyManager(GameObject.Find("level")).WallCost[1].ToString();
			Rect wall2BoundsRect = new Rect(2*margin + buttonWidth, margin + labelHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
			string wall2Tooltip = "BRICK WALL\nCost " + wall2Cost;
			bool wall2Pressed = GUI.Button(wall2BoundsRect, new GUIContent(wall2, wall2Tooltip));
			GUI.DrawTexture(wall2BoundsRect, wall2, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				float HeightTooltip = 30.0f;
				float WidthTooltip = 80.0f;
				
				float renderSpaceWidth = HudWidth - wall2BoundsRect.x;
				float renderSpaceHeight = HudHeight - (wall2BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? wall2BoundsRect.x - (WidthTooltip - renderSpaceWidth) : wall2BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? wall2BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): wall2BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(wall2Pressed)
			{
				ChangeState(GuiState.Wall2_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		// wall 1 (barbed wire)
		if(lvlType >= LevelScript.LevelType.Beginner_Type)
		{
			string wall1Cost = LevelScript.GetMoneyManager(GameObject.Find("level")).WallCost[0].ToString();
			Rect wall1BoundsRect = new Rect(margin, margin + labelHeight + margin + buttonHeight + margin, buttonWidth, buttonHeight);
			string wall1Tooltip = "BARBED WIRE\nCost " + wall1Cost;
			bool wall1Pressed = GUI.Button(wall1BoundsRect, new GUIContent(wall1, wall1Tooltip));
			GUI.DrawTexture(wall1BoundsRect, wall1, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				float HeightTooltip = 30.0f;
				float WidthTooltip = 90.0f;
				
				float renderSpaceWidth = HudWidth - wall1BoundsRect.x;
				float renderSpaceHeight = HudHeight - (wall1BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? wall1BoundsRect.x - (WidthTooltip - renderSpaceWidth) : wall1BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? wall1BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): wall1BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(wall1Pressed)
			{
				ChangeState(GuiState.Wall1_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		
		// Fetched once here for the tower blocks and the wave strip below.
		GameObject level = GameObject.Find("level");
		LevelScript levelScript = (LevelScript)level.GetComponent("LevelScript");
		
		// tower3 (laser)
		if(lvlType >= LevelScript.LevelType.Hard_Type)
		{	
			// towers is indexed in the same order GetCurrentTowerStateIndex returns: 0 to 2 for
			// machine gun, rocket and laser.
			TowerScript tower3Script = (TowerScript)levelScript.towers[2].GetComponent("TowerScript");
			string tower3cost = tower3Script.cost.ToString();
			Rect tower3BoundsRect = new Rect(3*margin + 2*buttonWidth, margin + labelHeight + margin, buttonWidth, buttonHeight);
			float loadingTime,damage;
			int bulletSpeed;
			tower3Script.CalculateBulletParams(out loadingTime, out damage, out bulletSpeed);
			// 60 / loadingTime is shown as the fire rate and damage * fireRate as the damage, both
			// cut to int; loadingTime 0.5 and damage 3 give 120 and 360. The range line is fixed
			// text, not read from the tower.
			float fireRate = 60f/loadingTime;
			string tower3Tooltip = "LASER GUN" + "\nFire Rate "+(int)fireRate+"\nDamage "+(int)(damage*fireRate)+"\nRange 15\nCost "+ tower3cost;
			bool tower3Pressed = GUI.Button(tower3BoundsRect, new GUIContent(tower3, tower3Tooltip));
			GUI.DrawTexture(tower3BoundsRect, tower3, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				// Five text lines need the 60-pixel height.
				float HeightTooltip = 60.0f;
				float WidthTooltip = 90.0f;
				
				float renderSpaceWidth = HudWidth - tower3BoundsRect.x;
				float renderSpaceHeight = HudHeight - (tower3BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? tower3BoundsRect.x - (WidthTooltip - renderSpaceWidth) : tower3BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? tower3BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): tower3BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(tower3Pressed)
			{
				ChangeState(GuiState.Tower3_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		// tower2 (rocket)
		if(lvlType >= LevelScript.LevelType.Intermediate_Type)
		{	
			TowerScript tower2Script = (TowerScript)levelScript.towers[1].GetComponent("TowerScript");
			string tower2cost = tower2Script.cost.ToString();
			Rect tower2BoundsRect = new Rect(2*margin + buttonWidth, margin + labelHeight + margin, buttonWidth, buttonHeight);
			float loadingTime,damage;
			int bulletSpeed;
			tower2Script.CalculateBulletParams(out loadingTime, out damage, out bulletSpeed);
			float fireRate = 60f/loadingTime;
			string tower2Tooltip = "ROCKET LAUNCHER" +  "\nFire Rate "+(int)fireRate+"\nDamage "+(int)(damage*fireRate)+"\nRange 12\nCost "+ tower2cost;
			bool tower2Pressed = GUI.Button(tower2BoundsRect, new GUIContent(tower2, tower2Tooltip));
			GUI.DrawTexture(tower2BoundsRect, tower2, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				float HeightTooltip = 60.0f;
				float WidthTooltip = 130.0f;
				
				float renderSpaceWidth = HudWidth - tower2BoundsRect.x;
				float renderSpaceHeight = HudHeight - (tower2BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? tower2BoundsRect.x - (WidthTooltip - renderSpaceWidth) : tower2BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? tower2BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): tower2BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(tower2Pressed)
			{
				ChangeState(GuiState.Tower2_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		// tower1 (machine)
		if(lvlType >= LevelScript.LevelType.Beginner_Type)
		{	
			TowerScript tower1Script = (TowerScript)levelScript.towers[0].GetComponent("TowerScript");
			string tower1cost = tower1Script.cost.ToString();
			Rect tower1BoundsRect = new Rect(margin, margin + labelHeight + margin, buttonWidth, buttonHeight);
			float loadingTime,damage;
			int bulletSpeed;
			tower1Script.CalculateBulletParams(out loadingTime, out damage, out bulletSpeed);
			float fireRate = 60f/loadingTime;
			string tower1Tooltip = "MACHINE GUN" + "\nFire Rate "+(int)fireRate+"\nDamage "+(int)(damage*fireRate)+"\nRange 9\nCost "+ tower1cost;
			bool tower1Pressed = GUI.Button(tower1BoundsRect, new GUIContent(tower1, tower1Tooltip));
			GUI.DrawTexture(tower1BoundsRect, tower1, ScaleMode.StretchToFill);
			if(GUI.tooltip != string.Empty)
			{
				showTooltip = true;
				tooltip = GUI.tooltip;
				
				float HeightTooltip = 60.0f;
				float WidthTooltip = 90.0f;
				
				float renderSpaceWidth = HudWidth - tower1BoundsRect.x;
				float renderSpaceHeight = HudHeight - (tower1BoundsRect.y + buttonHeight);
				
				float TooltipX = renderSpaceWidth < WidthTooltip ? tower1BoundsRect.x - (WidthTooltip - renderSpaceWidth) : tower1BoundsRect.x;
				float TooltipY = renderSpaceHeight < HeightTooltip ? tower1BoundsRect.y + buttonHeight  - (HeightTooltip - renderSpaceHeight): tower1BoundsRect.y + buttonHeight; 
				tooltipRect = new Rect( TooltipX, TooltipY, WidthTooltip, HeightTooltip);
			}
			if(tower1Pressed)
			{
				ChangeState(GuiState.Tower1_Selection);
			}
			GUI.tooltip = string.Empty;
		}
		
		
		
		if(showTooltip)
		{
			// The panel background texture doubles as the tooltip box.
			GUI.DrawTexture(tooltipRect, background);
			GUI.Label(tooltipRect, tooltip);
		}
		
		GUI.EndGroup();
		
		
		// show text stuff
		GUI.BeginGroup(new Rect(0, Screen.height-textHeight, Screen.width-HudWidth, textHeight));
		
			// The strip runs along the bottom edge across the screen width left of the panel; its
			// top half shows wave timing and its bottom half the castle count.
			GUI.DrawTexture(new Rect(0, 0, Screen.width-HudWidth, textHeight), nextWave, ScaleMode.StretchToFill);
			
			WaveManagerScript waveManager = (WaveManagerScript)level.GetComponent("WaveManagerScript");
			// Between waves, unless on the last wave, the line gives the current wave's index,
			// size and type with a countdown; "s" is added to the type name when the size exceeds
			// 1 and to "second" when the time exceeds 1.
			if(!waveManager.InsideWave() && !waveManager.LastWave())
			{
				string sPlus = string.Empty;
				if(waveManager.GetCurrentWaveSize() > 1)
				{
					sPlus = "s";
				}
				string text = "Next wave " + waveManager.GetCurrentWaveIndex() + " out of " + waveManager.GetTotalNumberOfWaves() + " : " +waveManager.GetCurrentWaveSize() + " " + waveManager.GetCurrentWaveTypeName() + 
					sPlus + " in " + waveManager.GetTimeToNextWave() + " second";
				if(waveManager.GetTimeToNextWave() >1)
					text += "s";
				
				GUI.Label(new Rect(0, 0, Screen.width-HudWidth, textHeight/2), text);
			}
			else
				if(waveManager.InsideWave() && !waveManager.LastWave() && waveManager.GetNextWaveIndex()!=(-1))
			{
				// During a wave the line previews the following wave without a countdown, and is
				// skipped when GetNextWaveIndex returns -1; in every other case the first line
				// stays blank.
				string sPlus = string.Empty;
				if(waveManager.GetNextWaveSize() > 1)
				{
					sPlus = "s";
				}
				string text = "Next wave " + waveManager.GetNextWaveIndex() + " out of " + waveManager.GetTotalNumberOfWaves() + " : " +waveManager.GetNextWaveSize() + " " + waveManager.GetNextWaveTypeName() + 
					sPlus;
				GUI.Label(new Rect(0, 0, Screen.width-HudWidth, textHeight/2), text);
			}
		
		
		// Drawn on every unpaused pass, even when the first line is blank.
		string textLine2 = "Enemies in the Castle: " + waveManager.GetInsideEmenies() + " / " + waveManager.GetTotalInsideEnemies();
		GUI.Label(new Rect(0,textHeight/2, Screen.width-HudWidth, textHeight/2), textLine2);
		GUI.EndGroup();
		
		// Called after both groups end, so the cursor rect is in full-screen GUI coordinates and
		// drawn over the HUD.
		UpdateCursor();
	}
	
	/// <summary>
	/// Draws the selected item's cursor image at the mouse on each GUI pass; the two non-build
	/// states draw nothing and leave the system cursor as ChangeState set it.
	/// </summary>
	void UpdateCursor()
	{
		switch(state)
		{
		case GuiState.No_Selection:
		{
			break;
		}
		case GuiState.Normal_Selection:
		{
			break;
		}
		case GuiState.Tower1_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			// Input.mousePosition counts y from the bottom and GUI from the top, hence
			// Screen.height - y. Tower cursors are centred horizontally with their bottom edge on
			// the pointer: mouse (400, 100) on a 600-pixel-high screen with a 50x40 cursor gives a
			// rect at (375, 460).
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight, cursorWidth, cursorHeight);
			
			// Picks the disabled image when the coins do not cover the selected tower's cost.
			if(EnoughFundsToBuyTower())
				GUI.Label(cursorRect, tower1cursor);
			else
				GUI.Label(cursorRect, tower1cursorDisabled);
			
			break;
		}
		case GuiState.Tower2_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight, cursorWidth, cursorHeight);
			
			if(EnoughFundsToBuyTower())
				GUI.Label(cursorRect, tower2cursor);
			else
				GUI.Label(cursorRect, tower2cursorDisabled);
			
			break;
		}
		case GuiState.Tower3_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight, cursorWidth, cursorHeight);
			
			if(EnoughFundsToBuyTower())
				GUI.Label(cursorRect, tower3cursor);
			else
				GUI.Label(cursorRect, tower3cursorDisabled);
			
			break;
		}
		case GuiState.Wall1_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			// Wall cursors are centred on the pointer in both axes: the same example gives a rect
			// at (375, 480).
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight/2, cursorWidth, cursorHeight);
			
			if(EnoughFundsToBuyWall())
				GUI.Label(cursorRect, wall1cursor);
			else
				GUI.Label(cursorRect, wall1cursorDisabled);
			break;
		}
		case GuiState.Wall2_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight/2, cursorWidth, cursorHeight);
			
			if(EnoughFundsToBuyWall())
				GUI.Label(cursorRect, wall2cursor);
			else
				GUI.Label(cursorRect, wall2cursorDisabled);
			break;
		}
		case GuiState.Wall3_Selection:
		{
			Screen.showCursor = false;
			Vector3 position = Input.mousePosition;
			Rect cursorRect = new Rect(position.x - cursorWidth/2, Screen.height - position.y - cursorHeight/2, cursorWidth, cursorHeight);
			
			if(EnoughFundsToBuyWall())
				GUI.Label(cursorRect, wall3cursor);
			else
				GUI.Label(cursorRect, wall3cursorDisabled);
			break;
		}
		}
	}
	
	/// <summary>
	/// Returns early on the same state, so each notification is sent only on a real change. The two
	/// non-build states restore the system cursor, while the build states leave hiding it to
	/// UpdateCursor.
	/// </summary>
	public void ChangeState(GuiState newstate)
	{
		if(state == newstate)
			return;
		
		switch(newstate)
		{
		case GuiState.No_Selection:
		{
			Screen.showCursor = true;
			GameData.SendNotification("OnHUDState_NoSelection");
			break;
		}
		case GuiState.Normal_Selection:
		{
			Screen.showCursor = true;
			GameData.SendNotification("OnHUDState_Normal");
			break;
		}
		case GuiState.Tower1_Selection:
		{
			GameData.SendNotification("OnHUDState_Tower1");
			break;
		}
		case GuiState.Tower2_Selection:
		{
			GameData.SendNotification("OnHUDState_Tower2");
			break;
		}
		case GuiState.Tower3_Selection:
		{
			GameData.SendNotification("OnHUDState_Tower3");
			break;
		}
		case GuiState.Wall1_Selection:
		{
			GameData.SendNotification("OnHUDState_Wall1");
			break;
		}
		case GuiState.Wall2_Selection:
		{
			GameData.SendNotification("OnHUDState_Wall2");
			break;
		}
		case GuiState.Wall3_Selection:
		{
			GameData.SendNotification("OnHUDState_Wall3");
			break;
		}
		}
		state = newstate;
	}
	
	public GuiState GetCurrentState()
	{
		return state;
	}
	
	/// <summary>
	/// Maps Tower1 to Tower3 onto 0 to 2, matching LevelScript.towers, and every other state onto
	/// -1.
	/// </summary>
	public int GetCurrentTowerStateIndex()
	{
		int towerIndex = -1;
		switch(state)
		{
		case GuiState.Tower1_Selection:
		{
			towerIndex = 0;
			break;
		}
		case GuiState.Tower2_Selection:
		{
			towerIndex = 1;
			break;
		}
		case GuiState.Tower3_Selection:
		{
			towerIndex = 2;
			break;
		}
		}
		return towerIndex;
	}
	
	/// <summary>
	/// Maps Wall1 to Wall3 onto 0 to 2, matching the WallCost array, and every other state onto -1.
	/// </summary>
	public int GetCurrentWallStateIndex()
	{
		int wallIndex = -1;
		switch(state)
		{
		case GuiState.Wall1_Selection:
		{
			wallIndex = 0;
			break;
		}
		case GuiState.Wall2_Selection:
		{
			wallIndex = 1;
			break;
		}
		case GuiState.Wall3_Selection:
		{
			wallIndex = 2;
			break;
		}
		}
		return wallIndex;
	}
	
	public bool AreTowerMarkersVisible()
	{
		// True exactly when GetCurrentTowerStateIndex would return something other than -1.
		return state == GuiState.Tower1_Selection || state == GuiState.Tower2_Selection || state == GuiState.Tower3_Selection;
	}
	
	public bool AreWallMarkersVisible()
	{
		// True exactly when GetCurrentWallStateIndex would return something other than -1.
		return state == GuiState.Wall1_Selection || state == GuiState.Wall2_Selection || state == GuiState.Wall3_Selection;
	}
	
	public bool EnoughFundsToBuyTower()
	{
		// The coins are cast to int before comparison, so any fractional part is dropped; a cost
		// equal to the coins counts as affordable.
		int money = (int)LevelScript.GetMoneyManager(GameObject.Find("level")).Coins;
		int towerIndex = GetCurrentTowerStateIndex();
		// Outside a tower state there is nothing to price, so the answer is false.
		if(towerIndex == -1) return false;
		
		GameObject o = GameObject.Find("level");
		LevelScript lvlScript = (LevelScript)o.GetComponent("LevelScript");
		TowerScript tower = (TowerScript)lvlScript.towers[towerIndex].GetComponent("TowerScript");
		// The tower test uses Unity's object-to-bool conversion, so a missing TowerScript
		// component gives false instead of throwing.
		if(tower && tower.cost <= money)
			return true;
		return false;
	}
	
	public bool EnoughFundsToBuyWall()
	{
		int money = (int)LevelScript.GetMoneyManager(GameObject.Find("level")).Coins;
		int wallIndex = GetCurrentWallStateIndex();
		// Outside a wall state the answer is false, which also keeps the index into WallCost
		// within 0 to 2.
		if(wallIndex == -1) return false;
		
		int[] cost = LevelScript.GetMoneyManager(GameObject.Find("level")).WallCost;
		
		if(cost[wallIndex] <= money)
			return true;
		return false;
	}
}
