/*
 * Drives whole scenes of the game through the engine stub's frame loop and checks what a player
 * would see: the Engine.Listing text, lines printed to the captured output, PlayerPrefs, and
 * values read from the level's scripts. Each test loads a scene through Play, advances time with
 * Engine.Wait, Engine.Frame or WaitUntil, and clicks at pixels measured from the top left. A click
 * lasts one frame, and a level load requested during that frame happens at its end. So the scene
 * name can be checked right after the click.
 */
using UnityEngine;
using Xunit;

// one test a job of the game, played through the example's scenes
public class JobTests : Play
{
	[Fact]
	public void IntroShowsTitleThenMenuAndStartLoadsTheLevelSelect()
	{
		Load("scene_intro");
		// Listing holds only the GUI calls of the last frame, so these checks see just what the
		// intro drew in the single frame Load ran.
		Assert.Contains("www.gamestudio.example presents", Engine.Listing());
		Assert.DoesNotContain("The Defender of the Organic Salad", Engine.Listing());
		Engine.Wait(2);
		Assert.Contains("The Defender of the Organic Salad", Engine.Listing());
		Assert.DoesNotContain("START", Engine.Listing());
		Engine.Wait(3);
		// Click flips y against the 600-pixel screen height, so 555 from the top becomes
		// mousePosition.y 45; the link's URL then appears in the captured output.
		Engine.Click(400, 555);
		Assert.Contains("open URL: http://gamestudio.example", output.ToString());
		Engine.Click(400, 495);
		// The load requested during the click's frame is carried out at that frame's end, so
		// loadedLevelName already names the new scene.
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectOpensALevelOnceTheOneBeforeIsComplete()
	{
		// Play's constructor empties PlayerPrefs, so these two entries are the only saved progress
		// the level select reads when it starts.
		PlayerPrefs.SetString("scene_level1_1complete", "true");
		PlayerPrefs.SetInt("scene_level1_1score", 321);
		Load("scene_all_levels_0");
		Assert.Contains("level 1 /  / Best Score / 321", Engine.Listing());
		Assert.Contains("TextArea 350,60 100x120 level 3 (disabled)", Engine.Listing());
		// 400,120 falls inside level 3's area (350..450 by 60..180), which is disabled because
		// level 2 has no complete entry, so the scene stays.
		Engine.Click(400, 120);
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
		Engine.Click(400, 570);
		Assert.Contains("open URL: http://example-studio.example", output.ToString());
		// Level 2 opens because level 1 is marked complete.
		Engine.Click(250, 120);
		Assert.Equal("scene_level1_2", Application.loadedLevelName);
	}

	[Fact]
	public void WaveSpawnsItsEnemiesOnItsPathAndTheyWalkToTheCastle()
	{
		Load("scene_level1_1");
		Assert.Contains("Next wave 1 out of 2 : 4 soldiers in 5 seconds", Engine.Listing());
		Assert.Contains("Enemies in the Castle: 0 / 3", Engine.Listing());
		GameObject soldier = null;
		// Assigning inside the lambda keeps the soldier as soon as Find first sees it.
		WaitUntil(() => (soldier = GameObject.Find("soldier")) != null);
		// Engine.Frame starts unstarted behaviours at the top of each frame, so one more frame
		// lets the newly spawned soldier run Start before its position is checked.
		Engine.Frame();
		Assert.Equal(Scenes.PathA[0], soldier.transform.position);
		Assert.Contains("Next wave 2 out of 2 : 4 runners", Engine.Listing());
		// The variable keeps its reference, but the overloaded == reports the soldier as null once
		// the engine has disabled it.
		WaitUntil(() => soldier == null);
		Engine.Frame();
		Assert.Contains("Enemies in the Castle: 1 / 3", Engine.Listing());
	}

	[Fact]
	public void EnemiesAtTheLimitInTheCastleLoseTheLevel()
	{
		Load("scene_level1_1");
		WaitUntil(() => Front.DisplayDefeated);
		// Defeat comes with the castle count at the limit of 3 that the HUD showed at the start.
		Assert.Equal(3, Waves.GetEnemyInCastleCount());
		Assert.True(GameData.Pause);
		Assert.Contains("Window 133,150 532x300 Failure!", Engine.Listing());
		GameObject level = Level;
		Engine.Click(400, 230);
		// The restart reloads the scene, which marks every old object destroyed, so the old level
		// reads as null while Level finds the new one.
		Assert.True(level == null);
		Assert.Equal(0, Waves.GetEnemyInCastleCount());
		Assert.Equal("scene_level1_1", Application.loadedLevelName);
		WaitUntil(() => Front.DisplayDefeated);
		Engine.Click(400, 360);
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
	}

	[Fact]
	public void TowerIsBuiltOnAMarkerForItsCostAndNotWithoutTheCoins()
	{
		Load("scene_level1_1");
		// The tower button arms a cursor and shows the marker meshes, each listed at the screen
		// point of its world position.
		Click(Tower1Button);
		Assert.Contains("object towerMarker1/towerMarkerMesh at 200,190", Engine.Listing());
		Assert.Contains("[tower1cursor]", Engine.Listing());
		Click(TowerMarker1);
		Assert.Single(All("machineGunTower"));
		// Coins drop from the 250 the HUD shows at the start to 150, so a machine gun tower costs
		// 100.
		Assert.Equal(150, Money.Coins);
		Assert.DoesNotContain("towerMarkerMesh", Engine.Listing());
		Build(Tower1Button, TowerMarker2);
		Click(Tower1Button);
		Assert.Contains("[tower1cursorDisabled]", Engine.Listing());
		// With 50 coins, less than a tower's 100, the cursor is disabled and this click builds
		// nothing.
		Engine.Click(560, 300);
		Assert.Equal(2, All("machineGunTower").Count);
		Assert.Equal(50, Money.Coins);
	}

	[Fact]
	public void TowerShootsEnemiesForCoinsAndPrestige()
	{
		Load("scene_level1_1");
		Build(Tower1Button, TowerMarker1);
		TowerScript tower = Script<TowerScript>("machineGunTower");
		GameObject soldier = null;
		WaitUntil(() => (soldier = GameObject.Find("soldier")) != null);
		WaitUntil(() => Engine.Listing().Contains("[foreground]"));
		WaitUntil(() => soldier == null);
		Assert.Equal(0, Waves.GetEnemyInCastleCount());
		Assert.True(tower.Prestige >= 10);
		Assert.Equal(tower.Prestige, Money.Prestige);
		// Precision 3 compares to three decimals, because 0.4 times prestige carries float error;
		// for prestige 10 the coins would be 150 + 4 = 154.
		Assert.Equal(150 + 0.4f * tower.Prestige, Money.Coins, 3);
	}

	[Fact]
	public void TowerUpgradeTakesItsCostAndRaisesTheLevel()
	{
		Load("scene_level1_1");
		Build(Tower1Button, TowerMarker1);
		TowerScript tower = Script<TowerScript>("machineGunTower");
		Assert.DoesNotContain("Button 210,130 25x25", Engine.Listing());
		WaitUntil(() => tower.Prestige >= 20);
		// mousePosition is set raw, with the origin at the bottom left: y 458 is 600 - 458 = 142
		// from the top, inside the upgrade button at 210..235 by 130..155 that the click below
		// uses.
		Input.mousePosition = new Vector3(222, 458, 0);
		Engine.Frame();
		Assert.Contains("Button 210,130 25x25 [machineGunTowerLevel1]", Engine.Listing());
		Assert.Contains("LEvel Upgrade / Level 2 / Cost 20", Engine.Listing());
		float coins = Money.Coins, prestige = tower.Prestige;
		Engine.Click(222, 142);
		Assert.Equal(1, tower.currTowerLevel);
		// Shooting continues during the click's frame, so coins earned meanwhile at 0.4 per
		// prestige point are added back to the 20 taken.
		Assert.Equal(coins - 20 + 0.4f * (tower.Prestige - prestige), Money.Coins, 3);
		tower.CalculateBulletParams(out float loadingTime, out float damage, out int speed);
		Assert.Equal(0.23f, loadingTime);
	}

	[Fact]
	public void WallHoldsEnemiesUntilItFallsBackToAMarker()
	{
		Load("scene_level1_1");
		Build(Wall1Button, WallMarker1);
		// A barbed wire costs 30: 250 - 30 = 220.
		Assert.Equal(220, Money.Coins);
		Assert.Null(GameObject.Find("wallMarker1"));
		GameObject wall = GameObject.Find("barbedWire"), soldier = null;
		WaitUntil(() => (soldier = GameObject.Find("soldier")) != null);
		// Life below 150 shows the soldier is already attacking the wall, and for the next second
		// its x must not change.
		WaitUntil(() => LevelScript.GetLifeScript(wall).Life < 150);
		float x = soldier.transform.position.x;
		Engine.Wait(1);
		Assert.Equal(x, soldier.transform.position.x);
		WaitUntil(() => wall == null);
		// Once the wall falls, a wall marker stands again at this world position, and the soldier
		// then walks on more than 5 units in x.
		Assert.Equal(new Vector3(-140, 0, 80), GameObject.Find("wallMarker").transform.position);
		WaitUntil(() => soldier.transform.position.x > x + 5);
	}

	[Fact]
	public void WallUpgradesAndRepairsForCoins()
	{
		Load("scene_level1_6");
		Build(Wall1Button, WallMarker1);
		// Clicking the built wall replaces the barbed wire with a brick wall for 60 coins (220
		// before, 160 after).
		Engine.Click(150, 100);
		Assert.Null(GameObject.Find("barbedWire"));
		Assert.Equal(160, Money.Coins);
		GameObject wall = GameObject.Find("brickWall");
		LifeScript life = LevelScript.GetLifeScript(wall);
		Engine.Frame();
		// The frame before lets the new wall's scripts start; the damage then brings up the repair
		// button.
		life.ApplyDamage(100);
		Engine.Frame();
		Assert.Contains("Button 140,90 25x25 [buttonRepair]", Engine.Listing());
		Engine.Click(150, 100);
		Engine.Wait(3);
		Assert.True(life.Life > 200);
		// Each coin spent on repair restores 5 life above 200; for example, 10 coins spent give
		// life 250.
		Assert.Equal(life.Life - 200, (160 - Money.Coins) * 5);
	}

	[Fact]
	public void PauseMenuStopsTheGameAndContinuesRestartsOrExits()
	{
		Load("scene_level1_1");
		Click(PauseButton);
		Engine.Frame();
		Assert.True(GameData.Pause);
		Assert.Contains("Window 133,150 532x300 Pause Menu", Engine.Listing());
		// The wave timer stays frozen during 2 paused seconds, then drops by 2 after 2 running
		// ones.
		int toNextWave = Waves.GetTimeToNextWave();
		Engine.Wait(2);
		Assert.Equal(toNextWave, Waves.GetTimeToNextWave());
		// Pause menu buttons: 400,210 continues, 400,300 restarts, and 400,390 exits to the level
		// select, which also clears the pause.
		Engine.Click(400, 210);
		Assert.False(GameData.Pause);
		Engine.Wait(2);
		Assert.Equal(toNextWave - 2, Waves.GetTimeToNextWave());
		Click(PauseButton);
		Engine.Frame();
		GameObject level = Level;
		Engine.Click(400, 300);
		Assert.True(level == null);
		Assert.Equal("scene_level1_1", Application.loadedLevelName);
		Click(PauseButton);
		Engine.Frame();
		Engine.Click(400, 390);
		Assert.False(GameData.Pause);
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
	}

	[Fact]
	public void DoubleSpeedDoublesThePaceAndOneXUndoesIt()
	{
		Load("scene_level1_1");
		Click(SpeedButton);
		Assert.Equal(2, Script<LevelScript>("level").GetTimeSpeed());
		Engine.Frame();
		Assert.Contains("Toggle 764,570 30x24 [play]", Engine.Listing());
		Assert.Contains("1X Speed", Engine.Listing());
		GameObject soldier = null;
		// The 3.6 s limit is below the 5 s the first wave showed, so the soldier can only appear
		// in time at double speed.
		WaitUntil(() => (soldier = GameObject.Find("soldier")) != null, 3.6f);
		Engine.Frame();
		Engine.Wait(1);
		Assert.InRange(soldier.transform.position.x, -141f, -139f);
		Click(SpeedButton);
		Assert.Equal(1, Script<LevelScript>("level").GetTimeSpeed());
		float x = soldier.transform.position.x;
		Engine.Wait(1);
		// At 1X the soldier covers about 20 units of x in one second.
		Assert.InRange(soldier.transform.position.x - x, 19.5f, 20.5f);
	}

	[Fact]
	public void VictoryStoresTheBestScoreAndOpensTheNextLevel()
	{
		Load("scene_level1_1");
		Build(Tower1Button, TowerMarker1);
		Build(Tower1Button, TowerMarker2);
		// Both waves must finish, so the limit is 90 s instead of WaitUntil's default 60.
		WaitUntil(() => Front.DisplaySuccess, 90);
		Engine.Frame();
		int score = Money.Score;
		// Score is prestige + 2 × coins - 10 × enemies in the castle, each truncated to int;
		// prestige 40, coins 160.4 and one enemy give 40 + 320 - 10 = 350.
		Assert.Equal((int)Money.Prestige + 2 * (int)Money.Coins - 10 * Waves.GetEnemyInCastleCount(), score);
		Assert.Contains("Window 133,150 532x300 Victory!", Engine.Listing());
		Assert.Contains("+ " + (int)Money.Coins + " X 2", Engine.Listing());
		Assert.Contains("TextArea 488,350 89x29 " + score, Engine.Listing());
		// The saved win opens level 2 at the level select, while level 3 stays disabled.
		Assert.Equal("true", PlayerPrefs.GetString("scene_level1_1complete"));
		Assert.Equal(score, PlayerPrefs.GetInt("scene_level1_1score"));
		Engine.Click(400, 405);
		Engine.Frame();
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
		Assert.DoesNotContain("level 2 (disabled)", Engine.Listing());
		Assert.Contains("level 3 (disabled)", Engine.Listing());
	}

	[Fact]
	public void HudShowsMoneyScoreAndTooltipsAndExits()
	{
		Load("scene_level1_1");
		Assert.Contains("TextArea 692,480 48x24 250", Engine.Listing());
		Assert.Contains("TextArea 746,480 48x24 0", Engine.Listing());
		Input.mousePosition = new Vector3(716, 108, 0);
		Engine.Frame();
		Assert.Contains("Label 692,504 50x15 MONEY", Engine.Listing());
		Click(ExitButton);
		Assert.Equal("scene_all_levels_0", Application.loadedLevelName);
	}

	[Fact]
	public void WinningTheLastOpenLevelSubmitsTheSumOfBestScores()
	{
		// Levels 1 to 14 saved at 100 each sum to 1400, which the submitted total adds to this
		// win's score.
		for (int i = 1; i < 15; i++)
		{
			PlayerPrefs.SetString("scene_level1_" + i + "complete", "true");
			PlayerPrefs.SetInt("scene_level1_" + i + "score", 100);
		}
		Load("scene_level1_15");
		Build(Tower1Button, TowerMarker1);
		Build(Tower1Button, TowerMarker2);
		WaitUntil(() => Front.DisplaySuccess, 90);
		Assert.Contains("external call: kongregate.stats.submit(\"HighScore\", " + (1400 + Money.Score) + ")", output.ToString());
	}
}
