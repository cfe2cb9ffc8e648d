/*
 * Build spot for walls, the counterpart of the tower marker. HUD state messages toggle its own
 * renderer. A held left click on it while unpaused places the HUD-selected wall prefab from
 * LevelScript.walls. The level and HUD objects are looked up once in Start and reused on each
 * click.
 */
using UnityEngine;

public class WallMarker : MonoBehaviour {
	
	
	private GameObject	mLevel;
	private GameObject	mHUD;
	/// <summary>
	/// Uses layer 9 only, which keeps wall clicks apart from tower markers on layer 8.
	/// </summary>
	private int  		layerMask = 1 << 9;
	
	// Use this for initialization
	void Start (){
		mLevel = GameObject.Find("level");
		mHUD = GameObject.Find("HUD");
	
		GameData.Register(this.gameObject);
	}
	
	// Update is called once per frame
	void Update (){
		
		if( GameData.Pause ) {
			return;
		}
		
		ProcessMouseClick();		
	}
	
	void ProcessMouseClick () {
		
		if( !Input.GetMouseButton(0) ) {
			return;
		}
			
		if( renderer.enabled == false ) {
			return;
		}
		
		
        Ray ray  = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
        	
			if( hit.collider != collider ) {
				return;
			}
			
			LevelScript levelScript = (LevelScript)mLevel.GetComponent("LevelScript");
			
			if( levelScript != null ) {
				
				HUD hudScript = (HUD)mHUD.GetComponent("HUD");
				
				int currWallState = hudScript.GetCurrentWallStateIndex();
				if( currWallState < 0 ) {
					return;
				}
				
				// Wall prices come from MoneyManager.WallCost at the same index as the prefab, so
				// walls and WallCost must line up. With 30 coins and WallCost[1] = 40, selection 1
				// places nothing.
				WallScript	wallScript = (WallScript)levelScript.walls[currWallState].GetComponent("WallScript");
				int[] wallCost = LevelScript.GetMoneyManager(mLevel).WallCost;
				if(wallScript != null && wallCost[currWallState] <= LevelScript.GetMoneyManager(mLevel).Coins) {
						// Unlike the tower marker, this keeps the marker's rotation as well as its
						// position.
						GameObject wall = (GameObject)Instantiate(levelScript.walls[currWallState], transform.position, transform.rotation);
						Debug.Log("create wall" + wall.collider.bounds);
						
						// substract money
						LevelScript.GetMoneyManager(mLevel).SubstractCoins(wallCost[currWallState]);	
						
						GameData.Unregister(gameObject);						
						Debug.Log("destroy wallMarker" + gameObject.collider.bounds);
						Destroy(gameObject);						
				}
			}
        }
        
	}
	
	void OnDisable() {
	}

	// #################	Msg Receiveing	#########################
	// NoSelection
	public void OnHUDState_NoSelection()
	{
		renderer.enabled = false;
	}
	
	public void OnHUDState_Normal()
	{
		renderer.enabled = false;
	}

	// Wall1
	public void OnHUDState_Wall1()
	{
		renderer.enabled = true;
	}
	
	// Wall2
	public void OnHUDState_Wall2()
	{
		renderer.enabled = true;
	}
	
	// Wall3
	public void OnHUDState_Wall3()
	{
		renderer.enabled = true;
	}
}
