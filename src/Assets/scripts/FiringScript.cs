using UnityEngine;

// this component represent the loading/firing characteristics of the turret assigned to the user

public class FiringScript : MonoBehaviour {
	private float timeEllapsedSinceLastFire;
	public float loadingTime = 2.0f;
	private bool loaded = true;
	
	void  Start (){
	}
	
	void  Update (){
		if(timeEllapsedSinceLastFire>loadingTime){
			loaded = true;
		}
		else{
			timeEllapsedSinceLastFire+=Time.deltaTime;
		}
	}
	
	public void  Fired (){
		loaded = false;
		timeEllapsedSinceLastFire = 0;
	}
	
	// client code should fire only when this method returns true
	public bool  IsLoaded (){
		return loaded;
	}
}
