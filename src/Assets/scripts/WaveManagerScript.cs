/*
 * Spawns enemies in timed waves and decides whether the level is won or lost. Update adds unpaused
 * frame time and calls UpdateWave, which alternates between a wait before each wave and a spawn
 * phase. In the spawn phase it instantiates the current wave's prefab on that wave's path. Other
 * objects report kills through OnEnemyDestroyed and castle arrivals through EnemyInCastle. The
 * level is won once all waves have spawned and every enemy is dead, and lost when the castle count
 * reaches its limit.
 */
using UnityEngine;

public class WaveManagerScript : MonoBehaviour
{
	/// <summary>
	/// Parallel per-wave arrays indexed by currWave, where wave i uses entry i of each array; the
	/// length of waveEnemyType sets how many waves run.
	/// </summary>
	public GameObject[] waveEnemyType;
	public int[] waveEnemyCount;
	public float[] waveTimeBetweenEnemies;
	public float[] waveTimeBetweenWaves;
	public int[] wavePathIndex;
	/// <summary>
	/// Number of enemies reaching the castle that ends the level in defeat.
	/// </summary>
	public int enemiesInsideCastle = 10;

	/// <summary>
	/// Reset to zero when a wave starts, when a wave ends and after each spawn, so it measures time
	/// since the last of these.
	/// </summary>
	private float timeSinceLastAction;
	private int enemiesSpawned;
	private int currWave = 0;
	private bool insideWave = false;
	private int deadEnemyCount = 0;
	private int currEnemiesInsideCastle = 0;
	private bool levelFinished = false;
	/// <summary>
	/// When true, a single enemy is spawned and the wave schedule is skipped.
	/// </summary>
	private bool onlyOneEnemy = false;

	void Start () 
	{
	}

	void Update () 
	{						
		if (GameData.Pause)
		{
			return;
		}

		timeSinceLastAction += Time.deltaTime;
		UpdateWave();
	}

	void UpdateWave()
	{
		if (levelFinished)
		{
			return;
		}

		if (onlyOneEnemy)
		{
			if (enemiesSpawned == 0)
			{
				SpawnEnemy();
				enemiesSpawned++;
			}
			return;
		}

		// Past the last wave, so the level counts as won only when the dead count reaches the sum
		// of all wave sizes.
		if (currWave > waveEnemyType.Length - 1)
		{
			int totalEnemyCount = GetTotalEnemyCount();
			if (deadEnemyCount >= totalEnemyCount)
			{		
				((LevelScript)GetComponent("LevelScript")).Success();
				levelFinished = true;
			}
			return;
		}
			
		int timeSpeed = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();	
		if (!insideWave)
		{
			// Delays are divided by the level's time speed, so a 10 s wait at speed 2 lasts 5 s.
			if (timeSinceLastAction >= waveTimeBetweenWaves[currWave] / timeSpeed)
			{
				insideWave = true;
				timeSinceLastAction = 0;			
			}
		}	
		else //inside wave
		{
			// A wave ends after its last spawn, and the next wave's wait starts from zero.
			if (enemiesSpawned >= waveEnemyCount[currWave])
			{
				insideWave = false;
				currWave += 1;
				enemiesSpawned = 0;
				timeSinceLastAction = 0;
			}
			else
			{
				if (timeSinceLastAction >= waveTimeBetweenEnemies[currWave] / timeSpeed)
				{
					timeSinceLastAction = 0;
					enemiesSpawned++;
					SpawnEnemy();
				}
			}
		}
	}

	void SpawnEnemy()
	{
		LevelScript levelScript = (LevelScript)GetComponent("LevelScript");	
		if (levelScript)
		{	
			GameObject enemy = (GameObject)Instantiate(waveEnemyType[currWave], Vector3.zero, Quaternion.identity);	
			EnemyControllerScript enemyController = (EnemyControllerScript)enemy.GetComponent("EnemyControllerScript");			
			if (enemyController)
			{
				enemyController.InitEnemy(wavePathIndex[currWave]);
			}
		}
	}

	public void OnEnemyDestroyed()
	{
		//one enemy died!
		deadEnemyCount++;
	}

	public int GetTotalEnemyCount()
	{
		int totalCount = 0;
		for (int i =0; i<waveEnemyCount.Length; i++)
		{
			totalCount += waveEnemyCount[i];
		}
		return totalCount;
	}

	public int GetEnemyInCastleCount()
	{
		return currEnemiesInsideCastle;
	}

	public void EnemyInCastle()
	{
		currEnemiesInsideCastle++;
		
		if (currEnemiesInsideCastle >= enemiesInsideCastle)
		{	
			//game over lost level!
			((LevelScript)GetComponent("LevelScript")).Defeated();			
			
			levelFinished = true;
		}
	}

	public bool InsideWave()
	{
		return insideWave;
	}

	public bool LastWave()
	{
		// True once currWave has advanced past the final wave.
		return currWave == waveEnemyType.Length;
	}

	public int GetCurrentWaveSize()
	{
		return waveEnemyCount[currWave];
	}

	public int GetCurrentWaveIndex()
	{
		// Wave numbers are shown one-based.
		return (currWave+1);
	}

	public int GetNextWaveSize()
	{
		if (currWave + 1 < waveEnemyType.Length)
		{
			return waveEnemyCount[currWave+1];
		}
		
		return -1;
	}

	public string GetNextWaveTypeName()
	{
		if (currWave + 1 < waveEnemyType.Length)
		{
			return waveEnemyType[currWave+1].name;
		}	
		
		return string.Empty;
	}

	public int GetNextWaveIndex()
	{
		if (currWave + 1 < waveEnemyType.Length)
		{
			return (currWave+2);
		}
		
		return -1;	
	}

	public int GetTotalNumberOfWaves()
	{
		return waveEnemyCount.Length;
	}

	public string GetCurrentWaveTypeName()
	{
		return waveEnemyType[currWave].name;
	}

	public int GetTimeToNextWave()
	{
		int timeSpeed = ((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();
		float timeDiff = waveTimeBetweenWaves[currWave] / timeSpeed - timeSinceLastAction;
		// Adding 1 before truncating rounds a positive remainder up, so 1.6 s left is shown as 2.
		return (int)(timeDiff+1);
	}

	public int GetInsideEmenies()
	{
		return currEnemiesInsideCastle;
	}

	public int GetTotalInsideEnemies()
	{
		return enemiesInsideCastle;
	}
}
