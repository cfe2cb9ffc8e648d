/*
 * Defends a spot by tracking one enemy collider from trigger events, turning its "gun" child
 * toward it and spawning a bullet whenever its FiringScript reports that it is loaded. Bullet
 * speed, damage and reload time come from CalculateBulletParams, which uses tower type and current
 * level and scales the result by the level's time speed. OnGUI draws a level icon above the tower,
 * plus an upgrade button when prestige, level and coins allow. Clicking the button pays the
 * level's cost and raises currTowerLevel. Prestige grows through OnPrestigeIncrease messages that
 * match this object's instance id.
 */
using UnityEngine;

public class TowerScript : MonoBehaviour
{
	public enum TowerType 
	{
		Rocket_Type = 0,
		MachineGun_Type = 1, 
		Laser_Type = 2
	}
	
	public int							cost = 100;
	
	/// <summary>
	/// Current target; null means no target. It is set by the trigger callbacks and cleared when
	/// that collider leaves.
	/// </summary>
	public Collider 					enemyCollider = null;
	
	public GameObject					bullet;
	
	public HUD.GuiState 				state;
	
	public int							maxLevels = 5;
	
	/// <summary>
	/// Index into the per-level arrays below and into the cases of CalculateBulletParams (0 to 4).
	/// </summary>
	public int							currTowerLevel = 0;

	/// <summary>
	/// buttonLevel is read at currTowerLevel+1 and the other three arrays at currTowerLevel, so
	/// each needs maxLevels entries for the upgrade check to stay in range.
	/// </summary>
	public Texture2D[]					buttonLevel;
	public float[]						levelPrestige; 
	public int[]						levelCost;
	public string[]						levelTooltip; 
	public Texture2D					background; 
	
	public float buttonWidth = 25;
	public float buttonHeight = 25;
	public float iconWidth = 10;
	public float iconHeight = 10;
	
	public TowerType					towerType;
	
	/// <summary>
	/// Screen-pixel offsets added to the tower's projected position before the y flip, so a
	/// positive vertical offset moves the icon up.
	/// </summary>
	private float 						iconLevelVerticalOffset = 55;
	private float 						iconLevelHorizontalOffset = -10;
	private float						buttonLevelVerticalOffset = 60;
	private float						buttonLevelHorizontalOffset = 10;
	
	/// <summary>
	/// Raises the aim point above the enemy's pivot.
	/// </summary>
	private float 						enemyHalfHeight = 10;
	
	private	float						currPrestige = 0;
	
	// Use this for initialization
	void Start () {
		
		GameData.Register(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		if( GameData.Pause ) {
			return;
		}
		
		if( enemyCollider == null) {
			return;
		}
		
		Vector3 enemyLookPoint 
			= new Vector3(
		                enemyCollider.transform.position.x,
		                enemyCollider.transform.position.y + enemyHalfHeight,
		                enemyCollider.transform.position.z
			);
		
		// Without a "gun" child the tower neither aims nor fires.
		Transform gunTransform = transform.Find("gun");
		if (gunTransform) {
			iTween.LookUpdate(gunTransform.gameObject,iTween.Hash("looktarget",enemyLookPoint,"time",0.8f));			
		}
		
		// These starting values are always overwritten, because every case of
		// CalculateBulletParams assigns all three out parameters.
		float 	loadingTime 	= 3.0f;
		float 	damage 			= 30.0f;
		int 	bulletSpeed 	= 30;
		
		CalculateBulletParams( out loadingTime, out damage, out bulletSpeed );
		
		
		FiringScript firingScript = (FiringScript)GetComponent("FiringScript");
		if (firingScript && firingScript.IsLoaded() ) {
			
			if( bullet && gunTransform ){
	
				// Written before each shot, so a level-up or time-speed change applies from the
				// next reload.
				firingScript.loadingTime = loadingTime;
				
				Transform spawnPoint = gunTransform.Find("spawnPoint");
				
				// The bullet spawns at the gun's spawnPoint but takes the tower's rotation, not
				// the gun's.
				GameObject b = (GameObject)Instantiate(bullet, new Vector3(spawnPoint.position.x,
					                              	spawnPoint.position.y,
					                               	spawnPoint.position.z), 
											transform.rotation );
				
				BulletScript bulletScript = (BulletScript)b.GetComponent("BulletScript");
				if( bulletScript ) {
					bulletScript.InitBullet(this, bulletSpeed, damage );
				}
				
				firingScript.Fired();
			}
		}
		
	}
	
	/// <summary>
	/// Enter and Stay both take a new enemy only when there is no target, so the tower keeps its
	/// first enemy. Stay also picks up an enemy already in range after the previous target leaves.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{	
		if( !LevelScript.IsEnemy(other) ) {
			return;
		}
		
		if( enemyCollider == null ) {
			enemyCollider = other;
		}
	}
	
	void OnTriggerStay(Collider other)
	{	
		if( !LevelScript.IsEnemy(other) ) {
			return;
		}
		
		if( enemyCollider == null ) {
			enemyCollider = other;
		}
	}	
	
	void OnTriggerExit(Collider other)
	{		
		if( !LevelScript.IsEnemy(other) ) {
			return;
		}
		
		// Only the tracked target leaving clears it. Other enemies leaving are ignored.
		if( enemyCollider == other ) {
			// force a reaquire of enemies close by
			enemyCollider = null;
		}
	}
	
	void OnGUI() {
		
		GUI.skin = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetGlobalGUISkin();
		
		float currCoins = LevelScript.GetMoneyManager(GameObject.Find("level")).Coins;
		
		// Level 0 has no icon.
		if( currTowerLevel > 0 ) {
			
			// show level icon
			Vector3 objPos = gameObject.transform.position;
    		objPos = Camera.mainCamera.WorldToScreenPoint(objPos);
			
			objPos.x += iconLevelHorizontalOffset;
			objPos.y += iconLevelVerticalOffset;
			
			// WorldToScreenPoint measures y from the bottom, while GUI rects measure it from the
			// top, hence the subtraction from pixelHeight.
			Rect rect = new Rect( objPos.x, Camera.mainCamera.pixelHeight - objPos.y,iconWidth, iconHeight );
			
			GUI.DrawTexture(rect,buttonLevel[currTowerLevel],ScaleMode.ScaleAndCrop );			
		}
		
		// Example with maxLevels 5 at level 1: the button appears when Prestige is at least
		// levelPrestige[1] and coins are at least levelCost[1], and it shows buttonLevel[2]. At
		// level 4 the second test fails, so no further upgrade is offered.
		if( Prestige >= levelPrestige[currTowerLevel] && currTowerLevel < (maxLevels-1) && currCoins >= levelCost[currTowerLevel] ) {
			
			// show level icon
			Vector3 objPos = gameObject.transform.position;
    		objPos = Camera.mainCamera.WorldToScreenPoint(objPos);
			
			objPos.x += buttonLevelHorizontalOffset;
			objPos.y += buttonLevelVerticalOffset;
			
			Rect rect = new Rect( objPos.x, Camera.mainCamera.pixelHeight - objPos.y,buttonWidth, buttonHeight );
			
			string text =  "LEvel Upgrade" + "\n" + levelTooltip[currTowerLevel] + "\n" + "Cost " + levelCost[currTowerLevel].ToString(); 
			
			// The tooltip text in GUIContent becomes GUI.tooltip while the button is hovered.
			bool level = GUI.Button(rect,new GUIContent(buttonLevel[currTowerLevel+1],text) );

			GUI.DrawTexture(rect,buttonLevel[currTowerLevel+1],ScaleMode.ScaleAndCrop );			

			Rect rectText = new Rect(rect.x,rect.y + 20,90,40);
			if(GUI.tooltip!=string.Empty) {
				GUI.DrawTexture(rectText,background);
			}
			GUI.Label( rectText,GUI.tooltip);

			if( level ) {
				IncreaseLevel();
			}
			
			// Cleared so the tooltip is not carried into controls drawn later.
			GUI.tooltip = string.Empty;
		}
	}

	
	// #################	Functionality	#########################
	public float Prestige {
		
		get {
			return currPrestige;
		}
		
		set {
			currPrestige = value;
		}
	}
	
	/// <summary>
	/// Message handler: every receiver gets the same message, and only the tower whose instance id
	/// matches adds the prestige.
	/// </summary>
	void OnPrestigeIncrease(GameData.msgParamPrestige	param )
	{
		if( this.gameObject.GetInstanceID() == param.instanceId) {
			Prestige += param.prestige;
		}
	}
	
	/// <summary>
	/// The cost is read before the increment, so levelCost[n] is the price of moving from level n
	/// to n+1.
	/// </summary>
	private void IncreaseLevel( ) {
		
		// substract money
		LevelScript.GetMoneyManager(GameObject.Find("level")).SubstractCoins(levelCost[currTowerLevel]);
		
		// upgrade level
		++currTowerLevel;
	}
	
	/// <summary>
	/// First picks a per-type multiplier, then a per-level, per-type table. Example: a Laser tower
	/// at level 2 gets normType 2.0, so damage is 2.0*12 = 24, loadingTime 2.5 and speed 110.
	/// </summary>
	public void CalculateBulletParams( out float loadingTime, out float damage, out int bulletSpeed ) {
		
		float		normType = 3.0f;
			
		switch( towerType ) {
			
		case TowerType.Rocket_Type:
			normType = 2.5f;
			break;
			
		case TowerType.MachineGun_Type:
			normType = 3.0f;
			break;
		
		case TowerType.Laser_Type:
			normType = 2.0f;
			break;
			
		default:
			normType = 2.5f;
			break;
			
		}
		
			
		// Level 0 and any level outside 1 to 4 use the level-0 values.
		switch( currTowerLevel ) {
			
		case 0: 
		default:
			
			switch( towerType ) {
				
			case TowerType.Rocket_Type:
				loadingTime 	= 3.0f;
				bulletSpeed 	= 30;
				damage 			= normType * 8.0f;
				break;
				
			case TowerType.MachineGun_Type:
				loadingTime 	= 0.25f;
				bulletSpeed 	= 60;
				damage 			= normType * 0.5f;
				break;
			
			case TowerType.Laser_Type:
				loadingTime 	= 3.0f;
				bulletSpeed 	= 80;
				damage 			= normType * 10.0f;
				break;
				
			default:
				loadingTime 	= 3.0f;
				bulletSpeed 	= 30;
				damage 			= normType * 8.0f;
				break;
			}
			
			
			break;
			
		case 1: 
			
			switch( towerType ) {
				
			case TowerType.Rocket_Type:
				loadingTime 	= 3.0f;
				bulletSpeed 	= 30;
				damage 			= normType * 10.0f;
				break;
				
			case TowerType.MachineGun_Type:
				loadingTime 	= 0.23f;
				bulletSpeed 	= 60;
				damage 			= normType * 0.5f;
				break;
			
			case TowerType.Laser_Type:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 100;
				damage 			= normType * 10.0f;
				break;
				
			default:
				loadingTime 	= 3.0f;
				bulletSpeed 	= 30;
				damage 			= normType * 10.0f;
				break;
			}
			
			
			break;
			
		case 2: 
			
			switch( towerType ) {
				
			case TowerType.Rocket_Type:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 30;
				damage 			= normType * 10.0f;
				break;
				
			case TowerType.MachineGun_Type:
				loadingTime 	= 0.2f;
				bulletSpeed 	= 60;
				damage 			= normType * 0.5f;
				break;
			
			case TowerType.Laser_Type:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 110;
				damage 			= normType * 12.0f;
				break;
				
			default:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 30;
				damage 			= normType * 10.0f;
				break;
			}
			
			
			break;
			
		case 3: 
			
			switch( towerType ) {
				
			case TowerType.Rocket_Type:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 35;
				damage 			= normType * 12.0f;
				break;
				
			case TowerType.MachineGun_Type:
				loadingTime 	= 0.2f;
				bulletSpeed 	= 60;
				damage 			= normType * 0.7f;
				break;
			
			case TowerType.Laser_Type:
				loadingTime 	= 2.0f;
				bulletSpeed 	= 110;
				damage 			= normType * 12.0f;
				break;
				
			default:
				loadingTime 	= 2.5f;
				bulletSpeed 	= 35;
				damage 			= normType * 12.0f;
				break;
			}
			
			break;
			
		case 4: 
			switch( towerType ) {
				
			case TowerType.Rocket_Type:
				loadingTime 	= 2.0f;
				bulletSpeed 	= 35;
				damage 			= normType * 12.0f;
				break;
				
			case TowerType.MachineGun_Type:
				loadingTime 	= 0.2f;
				bulletSpeed 	= 60;
				damage 			= normType * 1.0f;
				break;
			
			case TowerType.Laser_Type:
				loadingTime 	= 1.75f;
				bulletSpeed 	= 120;
				damage 			= normType * 12.0f;
				break;
				
			default:
				loadingTime 	= 2.0f;
				bulletSpeed 	= 35;
				damage 			= normType * 12.0f;
				break;
			}
			break;
		}
		
		// account for time speed
		int timeSpeed = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();
		
		// For example, timeSpeed 2 turns the laser's 2.5 s reload into 1.25 s and speed 110 into
		// 220. A timeSpeed of 0 would make loadingTime infinite (float division) and bulletSpeed
		// 0.
		loadingTime 	/= timeSpeed;
		bulletSpeed 	*= timeSpeed;
	}
}
