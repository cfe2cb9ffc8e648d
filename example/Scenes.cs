// The host's part that Unity's scenes would hold: the intro, the level select and the fifteen levels, built from
// the game's scripts with their fields set, and the prefabs that the levels instantiate. Art is blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Both paths start 180 units left of the origin, 80 to either side, run straight to x = 0 and
	/// end at (150, 0, 0), where Level puts the castle; the wall markers at (-140, ±80) sit on
	/// their first legs.
	/// </summary>
	public static readonly Vector3[] PathA = { new Vector3(-180, 0, 80), new Vector3(0, 0, 80), new Vector3(150, 0, 0) };
	public static readonly Vector3[] PathB = { new Vector3(-180, 0, -80), new Vector3(0, 0, -80), new Vector3(150, 0, 0) };

	public static void Register()
	{
		Engine.AddScene("scene_intro", Intro);
		Engine.AddScene("scene_all_levels_0", AllLevels);
		for (int n = 1; n <= 15; n++)
		{
			// Integer division groups the levels in fives: levels 1–5 give type 0, 6–10 type 1 and
			// 11–15 type 2, e.g. n = 7 gives 6 / 5 = 1.
			LevelScript.LevelType type = (LevelScript.LevelType)((n - 1) / 5);
			// type is declared inside the loop body, so each lambda captures its own copy;
			// capturing n, which the for loop shares across iterations, would leave every level
			// seeing 16.
			Engine.AddScene("scene_level1_" + n, () => Level(type));
		}
	}

	/// <summary>
	/// The name is what GUI listings print for an image, so each placeholder shows which field or
	/// slot it fills.
	/// </summary>
	static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

	// every texture field left empty gets a blank placeholder named after the field
	static T Art<T>(T script)
	{
		// typeof(T) decides which public fields are looked at, and only single Texture fields
		// qualify: a Texture2D[] field is not a Texture, so arrays such as buttonLevel are filled
		// by Textures instead. Fields the caller already set are kept.
		foreach (FieldInfo field in typeof(T).GetFields())
			if (typeof(Texture).IsAssignableFrom(field.FieldType) && field.GetValue(script) == null)
				field.SetValue(script, Tex(field.Name));
		return script;
	}

	/// <summary>
	/// Names run from name0 upward, e.g. Textures("wallLevel", 3) gives wallLevel0, wallLevel1 and
	/// wallLevel2.
	/// </summary>
	static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
			textures[i] = Tex(name + i);
		return textures;
	}

	static GameObject Place(string name, float x, float z, Transform parent = null)
	{
		GameObject obj = new GameObject(name);
		// The parent is set before localPosition so the offset is taken relative to the parent;
		// with no parent it is the world position. y stays 0, on the ground plane.
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, 0, z);
		return obj;
	}

	static void Intro()
	{
		Art(Place("intro", 0, 0).AddComponent<IntroScript>()).globalSkin = new GUISkin();
	}

	static void AllLevels()
	{
		Art(Place("levels", 0, 0).AddComponent<AllLevelsScript>()).globalSkin = new GUISkin();
	}

	static void Level(LevelScript.LevelType type)
	{
		Camera camera = Place("Main Camera", 0, 0).AddComponent<Camera>();
		// 100 units above the origin with orthographicSize 150: on the 800×600 screen that is 600
		// / 300 = 2 pixels per world unit, so the castle at x = 150 shows at 400 + 300 = 700
		// pixels across.
		camera.transform.position = new Vector3(0, 100, 0);
		camera.orthographicSize = 150;

		GameObject level = Place("level", 0, 0);
		LevelScript levelScript = level.AddComponent<LevelScript>();
		levelScript.levelType = type;
		levelScript.globalGUISkin = new GUISkin();
		// One wall marker, built and at once taken out of the scene as a prefab, is handed to all
		// three wall prefabs below; out of the scene it neither runs nor is hit by raycasts.
		GameObject marker = Engine.Prefab(WallMarkerAt(0, 0));
		levelScript.towers = new[] {
			Tower("machineGunTower", TowerScript.TowerType.MachineGun_Type, 100, 30, BulletScript.BulletType.MachineGun_Type),
			Tower("rocketTower", TowerScript.TowerType.Rocket_Type, 150, 40, BulletScript.BulletType.Rocket_Type),
			Tower("laserTower", TowerScript.TowerType.Laser_Type, 200, 50, BulletScript.BulletType.Laser_Type)
		};
		levelScript.walls = new[] {
			Wall("barbedWire", WallScript.WallType.Wood_Type, 150, marker),
			Wall("brickWall", WallScript.WallType.Fence_Type, 300, marker),
			Wall("stoneWall", WallScript.WallType.Stone_Type, 600, marker)
		};

		WaveManagerScript waves = level.AddComponent<WaveManagerScript>();
		waves.waveEnemyType = new[] { Enemy("soldier", false), Enemy("runner", true) };
		waves.waveEnemyCount = new[] { 4, 4 };
		waves.waveTimeBetweenEnemies = new[] { 2f, 2f };
		waves.waveTimeBetweenWaves = new[] { 5f, 5f };
		waves.wavePathIndex = new[] { 0, -1 };
		waves.enemiesInsideCastle = 3;

		MoneyManager money = level.AddComponent<MoneyManager>();
		money.WallCost = new[] { 30, 60, 100 };
		money.initialCoins = 250;
		money.MoneyMultiplier = 2;
		money.EnemyMultiplier = 10;
		// These must match the pathName values that Path gives the two iTweenPath objects below,
		// since iTweenPath.GetPath looks paths up by pathName in the loaded scene.
		level.AddComponent<PathDataScript>().paths = new[] { "pathA", "pathB" };
		Art(level.AddComponent<FE>());
		Art(Place("HUD", 0, 0).AddComponent<HUD>());

		Path("pathA", PathA);
		Path("pathB", PathB);
		GameObject castle = Place("castle", 150, 0);
		castle.AddComponent<CastleScript>();
		// A trigger box, so the physics step pairs it with overlapping colliders; the Renderer
		// makes it appear in listings.
		castle.AddComponent<BoxCollider>().size = new Vector3(20, 40, 20);
		castle.collider.isTrigger = true;
		castle.AddComponent<Renderer>();

		// Tower markers go on layer 8 and wall markers on layer 9, so a raycast's layer mask can
		// pick one kind; each marker's visible part has its renderer disabled, keeping it out of
		// listings.
		TowerMarkerAt("towerMarker1", -100, 55);
		TowerMarkerAt("towerMarker2", -100, -55);
		TowerMarkerAt("towerMarker3", 80, 0);
		// WallMarkerAt names every marker wallMarker, so these two are renamed afterwards.
		WallMarkerAt(-140, 80).name = "wallMarker1";
		WallMarkerAt(-140, -80).name = "wallMarker2";
	}

	static void Path(string name, Vector3[] nodes)
	{
		iTweenPath path = Place(name, 0, 0).AddComponent<iTweenPath>();
		path.pathName = name;
		// The List constructor copies the Vector3 values, so changes to a path's nodes never reach
		// the shared PathA or PathB arrays.
		path.nodes = new List<Vector3>(nodes);
	}

	static void TowerMarkerAt(string name, float x, float z)
	{
		GameObject marker = Place(name, x, z);
		marker.layer = 8;
		marker.AddComponent<TowerMarker>();
		marker.AddComponent<BoxCollider>().size = new Vector3(20, 10, 20);
		Place("towerMarkerMesh", 0, 0, marker.transform).AddComponent<Renderer>().enabled = false;
	}

	static GameObject WallMarkerAt(float x, float z)
	{
		GameObject marker = Place("wallMarker", x, z);
		marker.layer = 9;
		marker.AddComponent<WallMarker>();
		marker.AddComponent<BoxCollider>().size = new Vector3(8, 20, 30);
		marker.AddComponent<Renderer>().enabled = false;
		return marker;
	}

	static GameObject Tower(string name, TowerScript.TowerType type, int cost, float range, BulletScript.BulletType bulletType)
	{
		// The bullet is its own root object, not a child of the tower, so Prefab(bullet) takes it
		// out of the scene by itself before the tower holds it in its bullet field.
		GameObject bullet = Place(name + "Bullet", 0, 0);
		bullet.AddComponent<BulletScript>().bulletType = bulletType;
		// The Rigidbody lets the physics step move it by its velocity each frame.
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<SphereCollider>().radius = 3;
		bullet.collider.isTrigger = true;
		bullet.AddComponent<Renderer>();
		Engine.Prefab(bullet);

		GameObject tower = Place(name, 0, 0);
		TowerScript script = Art(tower.AddComponent<TowerScript>());
		script.towerType = type;
		script.cost = cost;
		script.bullet = bullet;
		script.buttonLevel = Textures(name + "Level", 5);
		script.levelPrestige = new[] { 20f, 60f, 150f, 300f, 600f };
		script.levelCost = new[] { 20, 40, 80, 160, 320 };
		script.levelTooltip = new[] { "Level 2", "Level 3", "Level 4", "Level 5", "" };
		tower.AddComponent<FiringScript>();
		// The trigger sphere's radius is the tower's range (30, 40 or 50), so its bounds reach
		// that far on each axis.
		tower.AddComponent<SphereCollider>().radius = range;
		tower.collider.isTrigger = true;
		tower.AddComponent<Renderer>();
		GameObject gun = Place("gun", 0, 0, tower.transform);
		// Place puts every object at y = 0, so the gun's height of 10 is set afterwards.
		gun.transform.localPosition = new Vector3(0, 10, 0);
		Place("spawnPoint", 0, 5, gun.transform);
		// Prefab walks the whole tree, so the gun and spawnPoint children leave the scene with the
		// tower.
		return Engine.Prefab(tower);
	}

	static GameObject Wall(string name, WallScript.WallType type, float life, GameObject marker)
	{
		GameObject wall = Place(name, 0, 0);
		WallScript script = Art(wall.AddComponent<WallScript>());
		script.wallType = type;
		// All three walls share the names wallLevel0 to wallLevel2 for their button textures.
		script.buttonLevel = Textures("wallLevel", 3);
		script.wallMarker = marker;
		wall.AddComponent<LifeScript>().maxLife = life;
		// The same 8×20×30 size as a wall marker's box.
		wall.AddComponent<BoxCollider>().size = new Vector3(8, 20, 30);
		wall.AddComponent<Renderer>();
		return Engine.Prefab(wall);
	}

	static GameObject Enemy(string name, bool runIfInjured)
	{
		GameObject enemy = Place(name, 0, 0);
		Art(enemy.AddComponent<EnemyControllerScript>()).runIfInjured = runIfInjured;
		enemy.AddComponent<LifeScript>().maxLife = 10;
		enemy.AddComponent<FiringScript>();
		CapsuleCollider body = enemy.AddComponent<CapsuleCollider>();
		body.height = 40;
		// As a trigger, the physics step pairs it with any overlapping collider, such as a tower's
		// range sphere or the castle box.
		body.isTrigger = true;
		enemy.AddComponent<Animation>().clips = new[] { "idle", "walk", "run", "attack" };
		enemy.AddComponent<Renderer>();
		return Engine.Prefab(enemy);
	}
}
