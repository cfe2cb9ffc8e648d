/*
 * Drives a destructible wall that registers with GameData, draws its own health bar, and shows
 * upgrade and repair buttons beside itself through Unity's immediate-mode GUI. Once repair is
 * switched on, Update spends coins each cycle to restore life, and nothing here switches it off
 * again. The cycle length is divided by the level's time speed, so OnTimeSpeedChanged must be
 * called when that speed changes. An upgrade destroys this wall, broadcasts ObjectDestroyed with
 * its instance ID, and spawns the next tier's prefab in the same place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallScript : MonoBehaviour
{
	public Texture2D background;
	public Texture2D foreground;
	public WallType wallType;

	private HealthBar healthbar = new HealthBar();
	private float healthBarVerticalOffset = 20;
	private float healthBarHorizontalOffset = -5;

	public float buttonWidth = 25;
	public float buttonHeight = 25;

	public Texture2D[] buttonLevel;
	private float buttonLevelVerticalOffset = 50;
	private float buttonLevelHorizontalOffset = 20;

	public Texture2D buttonRepair;

	public int repairCostPerCicle = 1;
	public float repairCicle = 1.0f;
	public int repairLifePerCicle = 5;

	private float adjustedRepairCicle = 1.0f;
	private bool isRepairOn = false;
	private float currRepairTime;

	/// <summary>
	/// The ordinal order matters: ordinal plus one indexes the next tier in wallCost, buttonLevel
	/// and the level's walls array, and the ordinal is compared against LevelType's ordinal.
	/// </summary>
	public enum WallType {Wood_Type, Fence_Type, Stone_Type};

	void Start () {	
		GameData.Register(gameObject);	
		
		UpdateAdjustedRepairCicle();
		
		LifeScript lifeScript = LevelScript.GetLifeScript(gameObject);
		if (lifeScript)
		{
			healthbar.InitHealthBar(9,30,lifeScript.MaxLife, background, foreground);		
		}
	}

	void Update () 
	{
		if (GameData.Pause)
		{
			return;
		}
		
		if (isRepairOn)
		{
			currRepairTime += Time.deltaTime;
			// The timer resets after every elapsed cycle, even when no life was added because the
			// wall was full or coins ran short. Example: life 80 of 100 with 3 coins gives 85, 90,
			// 95 over three cycles, and then stops.
			if (currRepairTime > adjustedRepairCicle)
			{
				LifeScript lifeScript = LevelScript.GetLifeScript(gameObject);
				if (lifeScript.Life < lifeScript.MaxLife 															
					&& LevelScript.GetMoneyManager(GameObject.Find("level")).Coins >= repairCostPerCicle)
				{			
					lifeScript.Life += repairLifePerCicle;	
					LevelScript.GetMoneyManager(GameObject.Find("level")).SubstractCoins(repairCostPerCicle);						
				}		
				currRepairTime = 0;
			}
		}
	}

	public void OnTimeSpeedChanged()
	{
		UpdateAdjustedRepairCicle();
	}

	void UpdateAdjustedRepairCicle()
	{
		int timeSpeed = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();
		// Example: a repairCicle of 1.0 at time speed 2 gives a 0.5 second cycle, so repairs keep
		// pace with faster game time.
		adjustedRepairCicle = repairCicle / timeSpeed;
	}

	public GameObject wallMarker;
	public Texture2D tooltipBackground;

	/// <summary>
	/// Runs as a coroutine for every receiver of the broadcast, and only the wall whose instance ID
	/// matches leaves a marker behind and removes itself. The marker starts hidden or shown to
	/// match the HUD's current setting.
	/// </summary>
	public IEnumerator ObjectDestroyed(int objID)
	{
		if (gameObject.GetInstanceID() == objID)
		{
			yield return new WaitForEndOfFrame();
					
			GameObject HudObj = GameObject.Find("HUD");
			HUD hud = (HUD)HudObj.GetComponent("HUD");
			GameObject marker = (GameObject)Instantiate(wallMarker, transform.position, transform.rotation);
			marker.renderer.enabled = hud.AreWallMarkersVisible();

			GameData.Unregister(gameObject);
			Destroy (gameObject);
		}
	}

	void OnGUI()
	{	
		GUI.skin = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetGlobalGUISkin();
		LifeScript lifeScript = LevelScript.GetLifeScript(gameObject);
		// This early return also lets the repair check further down read lifeScript without a null
		// test.
		if (lifeScript == null)
		{
			return;
		}
		
		if (lifeScript.Life < lifeScript.MaxLife)
		{	
			Vector3 healthWorldPos = gameObject.transform.position;
			healthWorldPos.x += healthBarHorizontalOffset;
			healthWorldPos.y += healthBarVerticalOffset;
			healthWorldPos = Camera.mainCamera.WorldToScreenPoint(healthWorldPos);						
	 		// WorldToScreenPoint measures y from the bottom of the screen, while GUI rectangles
	 		// measure it from the top, so y is subtracted from pixelHeight.
	 		healthbar.UpdateHealthBar(healthWorldPos.x,Camera.mainCamera.pixelHeight-healthWorldPos.y, lifeScript.Life);
		}

		float coins = LevelScript.GetMoneyManager(GameObject.Find("level")).Coins;
		int[] wallCost = LevelScript.GetMoneyManager(GameObject.Find("level")).WallCost;
		
		GameObject levelObj = GameObject.Find("level");
		LevelScript levelScript = (LevelScript)levelObj.GetComponent("LevelScript");
		LevelScript.LevelType levelType = levelScript.GetLevelType();
		
		bool buttonLevelShown = false;
		if (wallType == WallType.Wood_Type || wallType == WallType.Fence_Type)
		{	
			// Only Wood and Fence can be upgraded. Example: a Wood wall has ordinal 0, so the
			// button needs wallCost[1] coins and a level type ordinal above 0.
			if (coins >= wallCost[(int)wallType + 1] && ((int)levelType  > (int)wallType))
			{	
				Vector3 levelWorldPos = gameObject.transform.position;
				levelWorldPos = Camera.mainCamera.WorldToScreenPoint(levelWorldPos);
				levelWorldPos.x += buttonLevelHorizontalOffset;						
				levelWorldPos.y += buttonLevelVerticalOffset;
					
				Rect rect = new Rect(levelWorldPos.x, Camera.mainCamera.pixelHeight-levelWorldPos.y, buttonWidth, buttonHeight);			
				string levelTooltip = "Wall Upgrade\nCost " + wallCost[(int)wallType + 1];			
				bool levelPressed = GUI.Button(rect, new GUIContent(buttonLevel[(int)wallType + 1], levelTooltip));
				GUI.DrawTexture(rect, buttonLevel[(int)wallType + 1]);
				
				//tooltip
				Rect tooltipRect = new Rect(rect.x, rect.y+20, 90, 40);		
				// GUI.tooltip holds the text of the button under the mouse, so the background is
				// drawn only while hovering.
				if (GUI.tooltip != string.Empty)
				{
					GUI.DrawTexture(tooltipRect, tooltipBackground);
				}
				GUI.Label(tooltipRect, GUI.tooltip);
			
				if (levelPressed)
				{					
					IncreaseLevel();
				}			
				
				buttonLevelShown = true;
			}
		}
			
		//clear tooltip worth from before
		GUI.tooltip = string.Empty;

		if (coins >= repairCostPerCicle	&& !isRepairOn && lifeScript.Life < lifeScript.MaxLife)
		{
			Vector3 repairWorldPos = gameObject.transform.position;					
			repairWorldPos = Camera.mainCamera.WorldToScreenPoint(repairWorldPos);
			// When the upgrade button is shown, the repair button moves right by one button width
			// so the two sit side by side.
			if (buttonLevelShown)
			{
				repairWorldPos.x += buttonLevelHorizontalOffset + buttonWidth;
			}
			else
			{
				repairWorldPos.x += buttonLevelHorizontalOffset;
			}
			repairWorldPos.y += buttonLevelVerticalOffset;
		
			Rect repairRect = new Rect(repairWorldPos.x, Camera.mainCamera.pixelHeight-repairWorldPos.y, buttonWidth, buttonHeight);
			string repairTooltip = "Wall Repairs\nCost " + repairCostPerCicle + " per\n" + adjustedRepairCicle + " seconds";	
			bool repairPressed = GUI.Button(repairRect, new GUIContent(buttonRepair, repairTooltip));
			GUI.DrawTexture(repairRect, buttonRepair);
			
			//tooltip
			Rect repairTooltipRect = new Rect(repairRect.x, repairRect.y+20, 90, 40);		
			if (GUI.tooltip != string.Empty)
			{
				GUI.DrawTexture(repairTooltipRect, tooltipBackground);
			}
			GUI.Label(repairTooltipRect, GUI.tooltip);
		
			if (repairPressed)
			{					
				TurnAutoRepairOn();
			}					
			
			//clear tooltip worth from before
			GUI.tooltip = string.Empty;
		}	
	}

	void TurnAutoRepairOn()
	{
		isRepairOn = true;
	}

	void IncreaseLevel()
	{
		GameObject levelObj = GameObject.Find("level");
		LevelScript levelScript = (LevelScript)levelObj.GetComponent("LevelScript");

		int levelIdx = ((int)wallType + 1);
		int[] wallCost = LevelScript.GetMoneyManager(levelObj).WallCost;

		GameData.Unregister(gameObject);
		Destroy(gameObject);	
		
		// Destroy only takes effect at the end of the frame, so the instance ID and transform can
		// still be read here.
		GameData.SendNotification("ObjectDestroyed", gameObject.GetInstanceID());
		Instantiate(levelScript.walls[levelIdx], transform.position, transform.rotation);				
		// The charge is the cost of the next tier, read before this wall was destroyed.
		LevelScript.GetMoneyManager(levelObj).SubstractCoins(wallCost[levelIdx]);
	}
}
