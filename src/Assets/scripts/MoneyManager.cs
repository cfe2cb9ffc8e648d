/*
 * Keeps the level's coin balance and prestige and turns them into a score. Start seeds coins from
 * initialCoins and registers with GameData, and prestige grows through OnPrestigeIncrease.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour {
	
	public int[]			WallCost;
	
	public float 			initialCoins = 100;
	private float 			coins;

	public int 				MoneyMultiplier;
	
	private float 			prestige;
	
	public int 				EnemyMultiplier;

	public float Coins {
		
		get {
			return coins;
		}
		
		set {
			coins = value;
		}
	}

	public float Prestige {
		
		get {
			return prestige;
		}
		
		set {
			prestige = value;
		}
	}
	
	
	public int Score {
		
		get {
			
			GameObject	level = GameObject.Find("level");
			
			WaveManagerScript	waveManagerScript = (WaveManagerScript)level.GetComponent("WaveManagerScript");
			
			int enemyInCastleCount = waveManagerScript.GetEnemyInCastleCount();
			
			// The cast binds to Coins before the multiply. For example, prestige 12.7, coins 50.9,
			// multiplier 2 and three enemies in the castle at multiplier 5 gives 12 + 100 - 15 =
			// 97.
			return (int)Prestige + (int)Coins*MoneyMultiplier - enemyInCastleCount*EnemyMultiplier;
		}
	}

	// Use this for initialization
	void Start () {
		Coins = initialCoins;
		
		GameData.Register(gameObject);
	}
	
	public	void AddCoins(float add) {
		coins += add;
	}
	
	public	void SubstractCoins(float sub) {
		// A charge larger than the balance leaves coins unchanged rather than letting them go
		// negative.
		if( coins >= sub ) {
			coins -= sub;
		}
	}
	
	void OnPrestigeIncrease(GameData.msgParamPrestige	param )
	{
		Prestige += param.prestige;
	}
	
}
