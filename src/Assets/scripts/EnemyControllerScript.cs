using UnityEngine;
using System.Collections;

public class EnemyControllerScript : MonoBehaviour {
	
	// graphics for enemy health bar
	public Texture2D background;
	public Texture2D foreground;
	
	public bool runIfInjured;
	
	// start position is supplied to give a starting point for enemy movement
	private string pathName = string.Empty;
	
	// speed of eneny when walking
	public float walkSpeed = 20.0f;
	
	// speed of enemy when running
	public float runSpeed = 27.0f;
	
	// how much damage can the monstrosity do (when attacking other units with a melee weapon)?
	public float damage = 50.0f;
	
	private bool initialized = false;
	private float pathPositionAsPercentage;
	
	// control of the animations that control this enemy's animations
	private LevelScript.EnemyState state = LevelScript.EnemyState.walk;
	
	// during state transitions, the enemy has a speed corresponding to the current animation state
	private float currSpeed;
	private float adjustedCurrSpeed;
	
	// when the enemy is attacking a tower, this is the collider of the tower
	private Collider fireTarget = null;
	
	// if the enemy managed to break into the castle, each of the towers nearby will be a target
	private int fireTargetID;

	// animation controllers for this monster
	string idleAnimation = "idle";
	string walkAnimation = "walk";
	string runAnimation = "run";
	string attackAnimation = "attack";
	
	HealthBar healthbar = new HealthBar();
	
	float healthBarVerticalOffset = 22.0f;
	
	float healthBarHorizontalOffset = -5.0f;
	
	void  Start (){
		GameData.Register(gameObject);
		
		// when an enemy is finished with an animation, it should just keep playing it.  (until updated state logic explicitly changes the animation)
		// this is really to overcome the fact that attack animations are mostly bugged (literally broken skeleton, bad rig, etc)
		animation.wrapMode = WrapMode.Loop;
	}
	
	void FixedUpdate ()
	{
		// strictly depends on the animation stopping for frame rates and speeds to work
		if(GameData.Pause)
		{
			animation.Stop();
			
			// do not process anything else below (other than what the environment is doing by itself)
			return;
		}
		
		// finished animation; update its state to the next one in the queue
		if(!animation.isPlaying)
		{
			DoUpdateState(state);
		}
		
		// not done initialization; dont do any processing, quit for now...
		if(!initialized)
		{
			return;
		}
		
		// update position along path for next frame
		iTween.PutOnPath( gameObject, iTweenPath.GetPath(pathName), pathPositionAsPercentage);
		
		// orient self to look in the direction that it will be heading next (use center of path to smooth-out turns)
		transform.LookAt(iTween.PointOnPath2(iTweenPath.GetPath(pathName), ( pathPositionAsPercentage+0.01f)));
		
		// update speeds involving % complete
		UpdatePercentage();
		
		// if enemy is injured & walking along a path, there is change that it might transition into a running animation
		LifeScript life = LevelScript.GetLifeScript(gameObject);
		if(runIfInjured && life.Life < life.MaxLife && state == LevelScript.EnemyState.walk){
			
			UpdateState(LevelScript.EnemyState.run);
		}
	}
	
	void  LateUpdate (){
	}
	
	void  OnTriggerEnter ( Collider other  ){
		// initiates an attack on a ourself
		if(LevelScript.IsWall(other)){
			InitializeTarget(other);
		}
	}
	
	void  OnTriggerStay ( Collider other  ){
		// continues to attack ourselves...
		if(LevelScript.IsWall(other)){
			UpdateTarget(other);
		}
	}
	
	void  OnTriggerExit ( Collider other  ){
	}
	
	void OnDisable()
	{
		// a enemy just got destroyed; tell the cruncher to update its list of targets to get rid of this one, such that it can begin tracking others!!
		GameData.SendNotification("OnEnemyDestroyed");
	}
	
	public void  InitEnemy ( int pathIndex  ){
		// update path, state, attributes
		InitializePath(pathIndex);
		InitializeAttributes(0.2f);
		
		// constructs a health bar for the enemy
		LifeScript ls = LevelScript.GetLifeScript(gameObject);
		if(ls){
			healthbar.InitHealthBar(9f,20.0f,ls.MaxLife,background,foreground);
		}
		
		// finished initializing this enemy
		initialized = true;
	}
	
	public System.Collections.IEnumerator ObjectDestroyed(int objID)
	{
		// enemies can be destroyed during a watchtower attack
		if(gameObject.GetInstanceID() == objID)
		{
			yield return new WaitForEndOfFrame();
			
			GameData.Unregister(gameObject);
			Destroy(gameObject);
		}
		
		// destruction occurred but a tower is in the process of attacking this enemy:
		// the targeted target is destroyed, so the enemy has to look for other alternatives ; i.e. start walking!
		if(fireTarget && fireTargetID == objID)
		{
			yield return new WaitForEndOfFrame();
			
			fireTarget = null;
			fireTargetID = 0;
			
			UpdateState(LevelScript.EnemyState.idle);
			
			// add a random pause before scanning for more targets
			yield return new WaitForSeconds(Random.Range(0f,1f));
			
			// at this point, there is no fireTarget associated with this enemy.  in the case below,...a new watchtower **just came and camped by the castle**...
			if(fireTarget)
			{
				UpdateState(LevelScript.EnemyState.attack);
			}
			// else transition back to walk towards the castle
			
			// after walk animation ends, enemy gets destroyed...and you lose.  :p
			else
			{
				UpdateState(LevelScript.EnemyState.walk);
			}
		}
	}

	void  InitializePath ( int pathIndex  ){
		// retrieve the path
		GameObject levelObj = GameObject.Find("level");
		PathDataScript pd = (PathDataScript)levelObj.GetComponent("PathDataScript");
		if(pathIndex<0)
		{
			pathName = pd.paths[Random.Range(0,pd.paths.Length)];
		}
		else
		{
			pathName = pd.paths[pathIndex];
		}
		
		// update enemy monster state
		UpdateState(LevelScript.EnemyState.walk);
	}
	
	void  InitializeAttributes ( float colliderRadius  ){
		// the range at which the walk monster can fire at a wall, and under attack...
		CapsuleCollider cc = (CapsuleCollider)GetComponent("CapsuleCollider");
		if(cc){
			cc.radius = colliderRadius;
		}
	}
	
	void  InitializeTarget ( Collider other  ){
		LifeScript life = LevelScript.GetLifeScript(other.gameObject);
		if(life && !IsTargetInitialized()){
			// the enemy has encountered a tower, or the castle....it should either
			//	a) start the firing animation, or
			//	b) play a variation of the walk animation (i.e. squat)
			// -- this should be handled in the animation script updates
			
			// update target info (etc)
			fireTarget = other;
			fireTargetID = other.gameObject.GetInstanceID();
			UpdateState(LevelScript.EnemyState.attack);
		}
	}
	
	void  UpdateTarget ( Collider other  ){

		//	firing update 
		FiringScript fs = (FiringScript)GetComponent("FiringScript");
		if(fs && fs.IsLoaded() && fireTarget == other){
			fs.Fired();
			
			// apply damage per second to the target
			LifeScript life = LevelScript.GetLifeScript(other.gameObject);
			if(life){
				life.ApplyDamage(damage);
			}
		}
	}
	
	bool  IsTargetInitialized (){
		return fireTarget != null && fireTargetID != 0;
	}
	
	public void  OnTimeSpeedChanged (){
		UpdateAdjustedCurrSpeed();
	}
	
	void  UpdateAdjustedCurrSpeed (){
		int multiplier =((LevelScript)GameObject.Find("level").GetComponent("LevelScript")).GetTimeSpeed();
		adjustedCurrSpeed = currSpeed*multiplier;
	}

	void  UpdatePercentage (){
		if(pathPositionAsPercentage == 1.0f){
			return;
		}
		
		Vector3[] path = iTweenPath.GetPath(pathName);
		float oneFrame = Time.fixedDeltaTime*adjustedCurrSpeed;
		
		// determine the current sector
		float sectorSize = 1.0f/(path.Length-1);
		if(sectorSize == 0){
			return;
		}
		
		// determine the path segment relative to this percentage
		int floor = Mathf.FloorToInt(pathPositionAsPercentage/sectorSize);
		Vector3[] segment = {path[floor],path[floor+1]};
		
		// compute the length of that segment
		float segmentLength = iTween.PathLength(segment);
		
		// movement happens as a function of distance traveled
		pathPositionAsPercentage += (sectorSize*oneFrame/segmentLength);
		
		// upper bound this percentage if needed (and we are done!,...for this frame)
		if(pathPositionAsPercentage > 1.0f){
			pathPositionAsPercentage = 1.0f;
		}
	}

	// update the FSM accordingly
	void  UpdateState ( LevelScript.EnemyState newState  ){
		if(state == newState){
			return;
		}
		DoUpdateState(newState);
	}
	
	void  DoUpdateState ( LevelScript.EnemyState newState  ){
		switch(newState){
		case LevelScript.EnemyState.idle:
			animation.CrossFade(GetAnimationName(idleAnimation));
			currSpeed = 0.0f;
			break;
		case LevelScript.EnemyState.walk:
			animation.CrossFade(GetAnimationName(walkAnimation));
			currSpeed = walkSpeed;
			break;
		case LevelScript.EnemyState.run:
			animation.CrossFade(GetAnimationName(runAnimation));
			currSpeed = runSpeed;
			break;
		case LevelScript.EnemyState.attack:
			animation.CrossFade(GetAnimationName(attackAnimation));
			currSpeed = 0.0f;
			break;
		}
		
		state = newState;
		UpdateAdjustedCurrSpeed();
	}
	
	// update health bar GUI stats and place bar on top
	void  OnGUI (){
		LifeScript ls = LevelScript.GetLifeScript(gameObject);
		if(ls == null)
		{
			return;
		}
		
		// don;t draw if health is full (dont even bother drawing)
		if(ls.Life == ls.MaxLife)
		{
			return;
		}
		
		// top positoin and offset
		Vector3 v = gameObject.transform.position;
		v.x += healthBarHorizontalOffset;
		v.y += healthBarVerticalOffset;
		
		// update GUI position and parameters
		v = Camera.mainCamera.WorldToScreenPoint(v);
		healthbar.UpdateHealthBar(v.x,Camera.mainCamera.pixelHeight-v.y,ls.Life);
	}
	
	// helper for indexing animations (ignores time prefix and takes the latest one made)
	string  GetAnimationName (string subName  ){
		string wholeName = string.Empty;
		foreach(AnimationState state in animation)
		{
			if(state.name.Contains(subName))
			{
				wholeName = state.name;
			}
		}
		return wholeName;	// whatever was found last
	} 
}
