/*
 * Checks the game's rules by loading a scene, advancing it with Engine waits, frames and clicks,
 * and asserting on scripts, on the named objects found, and on the text that Engine.Listing()
 * returns. Each test starts from a Load call, and any PlayerPrefs key a test depends on is written
 * before that Load. Helpers such as Build, Click, WaitUntil, All and Script come from the Play
 * base class.
 */
using UnityEngine;
using Xunit;

// the rules that the jobs rest on
public class RuleTests : Play
{
	[Fact]
	public void WaveWaitAndSpawnIntervalsHalveAtDoubleSpeed()
	{
		Load("scene_level1_1");
		Assert.Equal(5, Waves.GetTimeToNextWave());
		Script<LevelScript>("level").ToggleTimeSpeed();
		// At double speed the reported wait is 3, but the wave starts between 2.4 and 2.5 seconds,
		// so the reported figure is coarser than the real wait. The first soldier then appears
		// between 0.95 and 1.05 seconds into the wave.
		Assert.Equal(3, Waves.GetTimeToNextWave());
		Engine.Wait(2.4f);
		Assert.False(Waves.InsideWave());
		Engine.Wait(0.1f);
		Assert.True(Waves.InsideWave());
		Engine.Wait(0.95f);
		Assert.Empty(All("soldier"));
		Engine.Wait(0.1f);
		Assert.Single(All("soldier"));
	}

	[Fact]
	public void CoinsAreNotTakenWhenShortAndScoreCountsPrestigeMoneyAndCastle()
	{
		Load("scene_level1_1");
		Money.Coins = 10;
		// A charge larger than the balance takes nothing, so the balance stays at 10, while an
		// exact charge brings it to 0.
		Money.SubstractCoins(20);
		Assert.Equal(10, Money.Coins);
		Money.SubstractCoins(10);
		Assert.Equal(0, Money.Coins);
		Money.Coins = 5.7f;
		Money.Prestige = 7;
		Waves.EnemyInCastle();
		// The expected value reads as prestige 7, plus 5.7 coins counted as 5 and doubled, less 10
		// for one enemy reaching the castle, which gives 7.
		Assert.Equal(7 + 5 * 2 - 10, Money.Score);
	}

	[Fact]
	public void LifeIsClampedAndItsEndIsNoticedOnce()
	{
		Load("scene_level1_1");
		Build(Wall1Button, WallMarker1);
		Engine.Frame();
		LifeScript life = LevelScript.GetLifeScript(GameObject.Find("barbedWire"));
		// The setter clamps the value to the range 0 to 150, so 500 reads back as 150 and -5 reads
		// back as 0.
		life.Life = 500;
		Assert.Equal(150, life.Life);
		life.Life = -5;
		Assert.Equal(0, life.Life);
		life.Life = 10;
		life.ApplyDamage(30);
		// The second hit lands on a wall that is already at 0. After the next frame the wire is
		// gone and exactly one wall marker exists, so the end of its life was handled once.
		life.ApplyDamage(30);
		Assert.Equal(0, life.Life);
		Engine.Frame();
		Assert.Null(GameObject.Find("barbedWire"));
		Assert.Single(All("wallMarker"));
	}

	[Fact]
	public void BulletFiguresRiseWithTheLevelAndFollowTimeSpeed()
	{
		Load("scene_level1_11");
		LevelScript levelScript = Script<LevelScript>("level");
		TowerScript machineGun = levelScript.towers[0].GetComponent<TowerScript>();
		TowerScript rocket = levelScript.towers[1].GetComponent<TowerScript>();
		TowerScript laser = levelScript.towers[2].GetComponent<TowerScript>();
		machineGun.CalculateBulletParams(out float loading, out float damage, out int speed);
		// A machine gun at its starting level loads in 0.25, deals 1.5 damage and has speed 60. At
		// level 4 the loading time falls to 0.2 and the damage doubles to 3, while the speed stays
		// the same.
		Assert.Equal((0.25f, 1.5f, 60), (loading, damage, speed));
		machineGun.currTowerLevel = 4;
		machineGun.CalculateBulletParams(out loading, out damage, out speed);
		Assert.Equal((0.2f, 3f, 60), (loading, damage, speed));
		rocket.currTowerLevel = 2;
		rocket.CalculateBulletParams(out loading, out damage, out speed);
		Assert.Equal((2.5f, 25f, 30), (loading, damage, speed));
		// The time speed is toggled before the laser's figures are read, so the laser's expected
		// triple already reflects double speed.
		levelScript.ToggleTimeSpeed();
		laser.currTowerLevel = 3;
		laser.CalculateBulletParams(out loading, out damage, out speed);
		Assert.Equal((1f, 24f, 220), (loading, damage, speed));
	}

	[Fact]
	public void TowerFiresAtItsLoadingTime()
	{
		Load("scene_level1_1");
		Build(Tower1Button, TowerMarker1);
		FiringScript firing = Script<FiringScript>("machineGunTower");
		WaitUntil(() => !firing.IsLoaded());
		float fired = Time.time;
		WaitUntil(() => firing.IsLoaded(), 1);
		// The upper bound of 0.3 leaves room above the 0.25 loading time, because time only
		// advances one frame at a time.
		Assert.InRange(Time.time - fired, 0.25f, 0.3f);
	}

	[Fact]
	public void LevelsUnlockAfterACompletedOneOrAllWhenEnabled()
	{
		PlayerPrefs.SetString("scene_level1_5complete", "true");
		Load("scene_all_levels_0");
		// With only the level-5 completion key set, levels 5 and 6 are listed as enabled, while
		// levels 4 and 7 stay disabled.
		Assert.Contains("level 4 (disabled)", Engine.Listing());
		Assert.DoesNotContain("level 5 (disabled)", Engine.Listing());
		Assert.DoesNotContain("level 6 (disabled)", Engine.Listing());
		Assert.Contains("level 7 (disabled)", Engine.Listing());
		Script<AllLevelsScript>("levels").enableAllLevels = true;
		Engine.Frame();
		Assert.DoesNotContain("(disabled)", Engine.Listing());
	}

	[Fact]
	public void HudSelectionShowsItsMarkersAndAnyClickClearsIt()
	{
		Load("scene_level1_6");
		Assert.Contains("[tower2]", Engine.Listing());
		Assert.Contains("[wall2]", Engine.Listing());
		Assert.DoesNotContain("[tower3]", Engine.Listing());
		HUD hud = Script<HUD>("HUD");
		Click(Wall2Button);
		Assert.True(hud.AreWallMarkersVisible());
		Assert.Contains("object wallMarker1 at 120,140", Engine.Listing());
		Assert.DoesNotContain("towerMarkerMesh", Engine.Listing());
		// Switching to a tower selection hides the wall markers. A click on an empty point then
		// returns the HUD to Normal_Selection and removes every marker.
		Click(Tower2Button);
		Assert.Equal(1, hud.GetCurrentTowerStateIndex());
		Assert.DoesNotContain("wallMarker1", Engine.Listing());
		Engine.Click(400, 300);
		Assert.Equal(HUD.GuiState.Normal_Selection, hud.GetCurrentState());
		Assert.DoesNotContain("Marker", Engine.Listing());
	}

	[Fact]
	public void WallUpgradeNeedsTheLevelTypeAndTheCoins()
	{
		Load("scene_level1_1");
		Build(Wall1Button, WallMarker1);
		Engine.Frame();
		Assert.DoesNotContain("[wallLevel", Engine.Listing());
		Load("scene_level1_11");
		Build(Wall2Button, WallMarker1);
		Engine.Frame();
		// A wall built in scene_level1_11 offers an upgrade button. With 99 coins that button
		// disappears, so the upgrade costs more than 99.
		Assert.Contains("Button 140,90 25x25 [wallLevel2]", Engine.Listing());
		Money.Coins = 99;
		Engine.Frame();
		Assert.DoesNotContain("[wallLevel2]", Engine.Listing());
	}

	[Fact]
	public void InjuredEnemyRunsOnlyWhereItIsMadeTo()
	{
		Load("scene_level1_1");
		GameObject soldier = null, runner = null;
		WaitUntil(() => (soldier = GameObject.Find("soldier")) != null);
		Engine.Wait(0.1f);
		float x = soldier.transform.position.x;
		Engine.Wait(1);
		float pace = soldier.transform.position.x - x;
		LevelScript.GetLifeScript(soldier).ApplyDamage(1);
		x = soldier.transform.position.x;
		Engine.Wait(1);
		// One point of damage leaves the soldier's pace unchanged to three decimal places, while a
		// runner given the same damage covers about 27 units in the next second.
		Assert.Equal(pace, soldier.transform.position.x - x, 3);
		WaitUntil(() => (runner = GameObject.Find("runner")) != null);
		Engine.Wait(0.1f);
		LevelScript.GetLifeScript(runner).ApplyDamage(1);
		x = runner.transform.position.x;
		Engine.Wait(1);
		Assert.InRange(runner.transform.position.x - x, 26.5f, 27.5f);
	}

	[Fact]
	public void HighScoreIsSubmittedOnlyWhenEveryLevelIsComplete()
	{
		// The completion keys cover levels 2 to 14, and Success completes level 1. The test
		// expects no external call in the output for that set of levels.
		for (int i = 2; i < 15; i++)
			PlayerPrefs.SetString("scene_level1_" + i + "complete", "true");
		Load("scene_level1_1");
		Script<LevelScript>("level").Success();
		Assert.DoesNotContain("external call", output.ToString());
	}
}
