/*
 * Level-wide hub on the level object. It holds the level type, the tower and wall prefab arrays
 * that marker scripts index by HUD selection, the GUI skin, and a time speed of 1 or 2. Static
 * helpers classify colliders by the script they carry. Success saves completion and best score to
 * PlayerPrefs and may submit a total highscore. Defeated, Success and PauseMenu each set a flag on
 * the FE component beside it.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {
	
	
	public GUISkin globalGUISkin;
	
	public enum EnemyState
	{
		idle = 0,
		walk = 1,
		run = 2,
		attack = 3
	};
	
	public enum LevelType
	{
		Beginner_Type = 0,
		Intermediate_Type = 1,
		Hard_Type = 2
	};	
	
	public LevelType	levelType = LevelType.Hard_Type;

	public GameObject[] towers;
	public GameObject[] walls;

	// Timespeed
	private int			timeSpeed = 1;

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position, "Level Icon.tif");
	}
	
	// Use this for initialization
	void Start (){
	
	}

	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate(){
	}

	// TimeSpeed
	public int GetTimeSpeed() {
		return timeSpeed;
	}
	
		
	public LevelType GetLevelType() {
		return levelType;
	}
	
	/// <summary>
	/// Flips between 1 and 2, and any value other than 1 becomes 1. Listeners are told through the
	/// OnTimeSpeedChanged notification.
	/// </summary>
	public void ToggleTimeSpeed() {
		
		if( timeSpeed == 1 ) {
			timeSpeed = 2;
		} 
		else {
				timeSpeed = 1;
		}
		GameData.SendNotification( "OnTimeSpeedChanged" );
	}
	
	/// <summary>
	/// Looks the component up by type name, so a collider without that script yields null and the
	/// method returns false. IsTower and IsWall follow the same rule.
	/// </summary>
	public static bool IsEnemy( Collider other ) {
		
		EnemyControllerScript enemyControllerScript = (EnemyControllerScript)other.GetComponent( "EnemyControllerScript" );
		if( enemyControllerScript == null ) {
			return false;
		}
		return true;
	}
	
	public static bool IsTower( Collider other ) {
		
		TowerScript	towerScript = (TowerScript)other.GetComponent("TowerScript");
		if( towerScript == null ) {
			return false;
		}
		return true;		
	}

	public static bool IsWall(Collider other)
	{
		WallScript	wallScript = (WallScript)other.GetComponent("WallScript");
		if( wallScript != null ) {
			return true;
		}
		return false;		
	}	

	public static LifeScript GetLifeScript(GameObject gameObj) {
		return (LifeScript)gameObj.GetComponent("LifeScript");
	}
	
	public static MoneyManager GetMoneyManager(GameObject gameObj) {
		return (MoneyManager)gameObj.GetComponent("MoneyManager");
	}
	
	public GUISkin GetGlobalGUISkin(){
		return globalGUISkin;
	}

	public void Defeated() {
		((FE)GetComponent("FE")).DisplayDefeated = true;
	}
	
	public void Success() {
		
		PlayerPrefs.SetString(Application.loadedLevelName + "complete", "true");			
		
		// A level that was never finished before reads as 0, so any positive first score is
		// stored.
		int oldScore = PlayerPrefs.GetInt(Application.loadedLevelName + "score");
		int newScore = ((MoneyManager)gameObject.GetComponent("MoneyManager")).Score;
		if( newScore > oldScore ) {
			PlayerPrefs.SetInt(Application.loadedLevelName + "score", newScore);
		}
		SubmitHighscore();
		
		((FE)GetComponent("FE")).DisplaySuccess = true;
	}

	
	private void SubmitHighscore() {
		
		bool successAll = true;
		string leveNamePrefix;
		int score = 0;
		// Sums the saved scores of scene_level1_1 through scene_level1_15. If any one of these
		// levels has no saved completion, nothing is submitted at all.
		for(int i=1; i<16; ++i) {
			
			leveNamePrefix = "scene_level1_" + i;
			
			string success = PlayerPrefs.GetString(leveNamePrefix+"complete");
			
			if( success == "true" ) {
				score += PlayerPrefs.GetInt(leveNamePrefix+"score");
			} 
			else {
				successAll = false;
			}				
		}
		if( successAll ) {
			GameData.SubmitHighscore(score);
		}		
	}

	public void PauseMenu() {
		GameData.Pause = true;
		((FE)GetComponent("FE")).DisplayPauseMenu = true;
	}	
}
