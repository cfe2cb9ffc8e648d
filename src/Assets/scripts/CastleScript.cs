/*
 * Counts an enemy that enters the castle trigger, then broadcasts ObjectDestroyed with its
 * instance ID so that enemy destroys itself.
 */
using UnityEngine;

public class CastleScript : MonoBehaviour {
	
	void  OnTriggerEnter ( Collider other  ){
		if(LevelScript.IsEnemy(other)){
			GameObject levelObj = GameObject.Find("level");
			WaveManagerScript wm = (WaveManagerScript)levelObj.GetComponent("WaveManagerScript");
			wm.EnemyInCastle();
			
			GameData.SendNotification("ObjectDestroyed",other.gameObject.GetInstanceID());
		}
	}
}
