using UnityEngine;

public class BulletScript : MonoBehaviour {
	
	// here so that we can compute prestige increases when the bullet hits enemies
	public TowerScript parentTower;
	
	public enum BulletType{MachineGun_Type,Rocket_Type,Laser_Type};
	public BulletType bulletType;
	
	private float elapsedLife = 0;
	private bool countElapsedLife = false;
	
	public float damage = 15;
	public float coinBonus = 5;
	public float strayBulletLifeExpectancy = 1;
	public int speed = 30;
	
	// information about target
	private Collider enemyCollider;
	private float distanceToTarget;
	
	// information for laser shake algorithms
	private float shakeTime = 0.1f;
	private float currShakeTime;
	
	// used for computations related to target and its speed
	private float enemyHalfHeight = 10;
	
	void  Start (){
		// register this asset so it listens to broadcast notifications
		GameData.Register(gameObject);
	}
	
	public void  InitBullet (TowerScript tower, int sp,float dm){
		parentTower = tower;
		enemyCollider = parentTower.enemyCollider;
		speed = sp;
		damage = dm;
		// Coins are 40% of damage, so 15 damage gives 6 coins.
		coinBonus = damage*0.4f;
		
		// Baseline for the rocket speed-up; the tower must already hold a target, or this
		// dereferences a null collider.
		distanceToTarget = Vector3.Distance(transform.position,enemyCollider.transform.position);
	}
	
	void  Update (){
		// everything stops when the game pauses
		if(GameData.Pause)
		{
			// Returning before the lifetime check means a paused bullet does not age.
			return;
		}
		
		// method for destroying stray bullets that have exceeded their life time
		// also destroy rogue bullets hanging around (even before expected life time), like during enemy spawns
		// when the enemy is out of the scene, destroy the bullet...
		if(countElapsedLife){
			elapsedLife+=Time.deltaTime;
		}
		// elapsedLife only grows after countElapsedLife is set, so a bullet with a live target
		// never times out.
		if(elapsedLife>strayBulletLifeExpectancy || enemyCollider == null){
			GameData.Unregister(gameObject);
			Destroy(gameObject);
			return;
		}
		// Without a tower, steering stops and the rigidbody keeps its last velocity.
		if(parentTower==null)
		{
			return;
		}
		
		float currDistance = Vector3.Distance(transform.position,enemyCollider.transform.position);

		switch(bulletType)
		{
			case BulletType.Rocket_Type:
			// Any unlisted type steers like a rocket.
			default:
				float fSpeed;
				float t;
				// Fraction of the starting distance already covered, clamped to 0..1 so
				// overshooting or drifting away cannot push the speed outside its range.
				float perc = (distanceToTarget-currDistance)/distanceToTarget;
				if(perc < 0)
				{
					perc = 0;
				}
				if(perc > 1)
				{
					perc = 1;
				}
				// speed/2 is integer division. With speed 30 and perc 0.5: 30 + 15*0.5 = 37.5,
				// rising to 45 at the target.
				fSpeed = speed+speed/2*perc;
				t = 0.1f;
				
				// Aim enemyHalfHeight above the enemy's pivot.
				Vector3 rocketLookVector = new Vector3(enemyCollider.transform.position.x,enemyCollider.transform.position.y+enemyHalfHeight,enemyCollider.transform.position.z);
				iTween.LookUpdate(gameObject,iTween.Hash("looktarget",rocketLookVector,"time",t));
				GetComponent<Rigidbody>().velocity=transform.TransformDirection(Vector3.forward)*fSpeed;
				break;
	
			case BulletType.MachineGun_Type:
				fSpeed = speed;
				t = 0.1f;
				
				Vector3 v = new Vector3(enemyCollider.transform.position.x,enemyCollider.transform.position.y+enemyHalfHeight,enemyCollider.transform.position.z);
				iTween.LookUpdate(gameObject,iTween.Hash("looktarget",v,"time",t));
				GetComponent<Rigidbody>().velocity=transform.TransformDirection(Vector3.forward)*fSpeed;
	
				break;
			
			case BulletType.Laser_Type:	
				// Zero lifetime means a laser is destroyed on the first counted frame once its
				// target is lost with no fallback.
				strayBulletLifeExpectancy = 0;
				
				fSpeed = speed;
				t = 0.1f;
				
				currShakeTime = currShakeTime + Time.deltaTime;
				if(currShakeTime>shakeTime)
				{
					currShakeTime = 0;	
				}
				
				Vector3 laserLookVector = new Vector3(enemyCollider.transform.position.x,enemyCollider.transform.position.y+enemyHalfHeight,enemyCollider.transform.position.z);
				iTween.LookUpdate(gameObject,iTween.Hash("looktarget",laserLookVector,"time",t));
				GetComponent<Rigidbody>().velocity=transform.TransformDirection(Vector3.forward)*fSpeed;
												
				break;
		}
	}
	
	// when bullet collides with its target
	void OnTriggerEnter (Collider other){
		// Only the assigned target counts as a hit; other colliders are ignored.
		if(enemyCollider==other){
			
			// damage the enemy's life
			LifeScript life = LevelScript.GetLifeScript(other.gameObject);
			if(life)
			{
				life.ApplyDamage(damage);
				
				// collecting money from this tower; money is proportional to the damage dealt
				MoneyManager mm = LevelScript.GetMoneyManager(GameObject.Find("level"));
				mm.AddCoins(coinBonus);
			}
			
			// send a message to Prestige Manager so that it can credit this tower with a prestige increase
			if(parentTower){
				GameData.msgParamPrestige message;
				message.instanceId = parentTower.gameObject.GetInstanceID();
				message.prestige = damage;
				GameData.SendNotification("OnPrestigeIncrease", message);
			}
			
			// done with bullet...destroy it
			GameData.Unregister(gameObject);
			Destroy(gameObject);
		}
	}
	void OnTriggerStay (Collider other){
	}
	void OnTriggerExit (Collider other){
	}

	public void ObjectDestroyed(int objID)
	{
		if(GetInstanceID() == objID)
		{
			// send a message to Prestige Manager so that it can credit this tower with a prestige increase
			if(parentTower){
				GameData.msgParamPrestige message;
				message.instanceId = parentTower.gameObject.GetInstanceID();
				message.prestige = damage;
				GameData.SendNotification("OnPrestigeIncrease", message);
			}
			
			GameData.Unregister(gameObject);
			Destroy(gameObject);
			return;
		}
		
		if (enemyCollider)
		{
			if(enemyCollider.gameObject.GetInstanceID()==objID)
			{
				// enemy has died, and target enemy collider is wrong
				enemyCollider = null;
				
				// there is another target to fallback to
				if(parentTower && parentTower.enemyCollider && parentTower.enemyCollider.gameObject.GetInstanceID()!=objID){

					// client tower has another target in its hand...reassign it
					enemyCollider = parentTower.enemyCollider;
				}
				else{
					// client tower has no target to fallback to
					countElapsedLife = true;
				}
			}
		}
	}
}
