using UnityEngine;

public class LifeScript : MonoBehaviour {

	private		float	life;
	public 		float	maxLife = 100.0f;
	
	// Use this for initialization
	void Start (){
		life 		= maxLife;
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	public float MaxLife {
		
		get {
			return maxLife;
		}
	}

	public float Life {
		
		get {
			return life;
		}
		
		set {
			
			if( value < 0 ) {
				life = 0;
			}
			else if( value > maxLife) {
				life = maxLife;
			}
			else
				life = value;
		}
	}
	
	public void ApplyDamage(float damage) {
		
		if( life <= 0 ) {
			return;
		}
		
		life -= damage;
		
		// do not allow to go under zero
		if( life <= 0.0f ) {
			life = 0.0f;
			
			// send msg
			GameData.SendNotification("ObjectDestroyed", gameObject.GetInstanceID() );
		} 
		else if( life > maxLife ) {
			life = maxLife;
		}
	}	
}
