/*
 * Build spot for towers. HUD state messages show or hide its child towerMarkerMesh. While the mesh
 * is visible and the game is unpaused, holding the left mouse button over the marker places the
 * tower picked in the HUD. Placement takes the prefab from LevelScript.towers and pays its cost
 * from the level's MoneyManager. The marker then unregisters from GameData and destroys itself, so
 * each marker yields one tower.
 */
using UnityEngine;

public class TowerMarker : MonoBehaviour {
	
	/// <summary>
	/// Raycasts see only layer 8, so objects on other layers in front of the marker neither block
	/// nor take the click.
	/// </summary>
	private int  layerMask = 1 << 8;

	// Use this for initialization
	void Start (){
		GameData.Register(this.gameObject);		
	}
	
	// Update is called once per frame
	void Update (){
		
		if( GameData.Pause ) {
			return;
		}
		
		ProcessMouseClick();		
	}
	
	void OnMouseDown(){
		
	}
	
	void ProcessMouseClick () {
		
		if( !Input.GetMouseButton(0) ) {
			return;
		}
			
		if( transform.Find("towerMarkerMesh").renderer.enabled == false ) {
			return;
		}
		
		
        Ray ray  = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
        	
			// The first layer-8 hit must be this marker's own collider. If another marker is hit
			// first, the click belongs to that marker.
			if( hit.collider != collider ) {
				return;
			}
			
			GameObject levelObj = GameObject.Find("level");
			LevelScript levelScript = (LevelScript)levelObj.GetComponent("LevelScript");
			
			if( levelScript != null ) {
				
				GameObject 	HUDObj = GameObject.Find("HUD");
				HUD hudScript = (HUD)HUDObj.GetComponent("HUD");
				
				int currTowerState = hudScript.GetCurrentTowerStateIndex();
				// A negative HUD index means no tower is selected. Otherwise the index goes
				// straight into towers, so 0 picks towers[0].
				if( currTowerState < 0 ) {
					return;
				}
				
				TowerScript	towerScript = (TowerScript)levelScript.towers[currTowerState].GetComponent("TowerScript");
				
				if( towerScript != null) {

					if( towerScript.cost <= LevelScript.GetMoneyManager(levelObj).Coins ) {
						Instantiate(levelScript.towers[currTowerState], transform.position, Quaternion.identity);
							
						// substract coins
						LevelScript.GetMoneyManager(GameObject.Find("level")).SubstractCoins(towerScript.cost);	
						
						GameData.Unregister(gameObject);						
						Destroy(gameObject);	
					}
				}
			}
        }
        
	}
	// #################	Msg Receiveing	#########################
	// NoSelection
	public void OnHUDState_NoSelection()
	{
		transform.Find("towerMarkerMesh").renderer.enabled = false;
	}
	
	public void OnHUDState_Normal()
	{
		transform.Find("towerMarkerMesh").renderer.enabled = false;
	}

	// Tower1
	public void OnHUDState_Tower1()
	{
		transform.Find("towerMarkerMesh").renderer.enabled = true;
	}
	
	// Tower2
	public void OnHUDState_Tower2()
	{
		transform.Find("towerMarkerMesh").renderer.enabled = true;
	}
	
	// Tower3
	public void OnHUDState_Tower3()
	{
		transform.Find("towerMarkerMesh").renderer.enabled = true;
	}
}
