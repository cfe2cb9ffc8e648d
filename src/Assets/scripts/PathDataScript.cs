using UnityEngine;

public class PathDataScript : MonoBehaviour
{	
	public string[]	 paths;
	
	// Use this for initialization
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	void FixedUpdate (){
	}
}
