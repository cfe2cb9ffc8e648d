using UnityEngine;
using System.Collections;

// provide data that multiple object can access/
public class GameData {
	private static GameData instance;	// singleton instance
	
	// game data:
	private static int score;
	private static bool pause;
	
	// keep track of officers who are listening to updates
	private ArrayList listeners;

	public GameData()
   {
      if (instance != null) 
      {
         Debug.LogError ("Cannot have two instances of singleton.Self destruction in 3...");
         return;
      }
	
      instance = this;
	  listeners = new ArrayList();
   }
   
	public static GameData Instance
   	{
      get 
      {
         if (instance == null)
		{
            new GameData ();
         }
         return instance;
	}
	}

	// kongregate code for highscore submissions...
	private static kongregate kon;
	
	public static void  SubmitHighscore ( int highscore  ){
		Application.ExternalCall("kongregate.stats.submit", "HighScore", highscore);
	}
	
	public static int  Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;	
		}
	}
	
	public static bool  Pause
	{
		get
		{
			return pause;
		}
		set
		{
			pause = value;
		}
	}

	public static GameObject Register(GameObject listener)
	{
		Instance.listeners.Add(listener);
		return listener;
	}
	public static bool Unregister(GameObject listener)
	{
		if (!Instance.listeners.Contains(listener))
		{	 
			return false;
		} 
		 
		Instance.listeners.Remove(listener);
		return true;
	}
	
	// send notification to all objects that id's these types of notifications
	public static bool SendNotification(string notification)
	{
		foreach (GameObject gameObject in Instance.listeners)
		{
			if (gameObject != null)
			{
				gameObject.SendMessage(notification,SendMessageOptions.DontRequireReceiver);
			}
		}
		return true;
	}
	
	// send notification to all objects that id's these types of notifications
	public static bool SendNotification(string notification,object value)
	{
		foreach (GameObject gameObject in Instance.listeners)
		{
			if (gameObject != null)
			{
				gameObject.SendMessage(notification,value,SendMessageOptions.DontRequireReceiver);
			}
		}
		return true;
	}
	
// support message passing with parameters...	
	public struct msgParamPrestige{
		public int instanceId;
		public float  prestige;
	}
}
