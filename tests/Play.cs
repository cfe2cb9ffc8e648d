/*
 * Base class for the game tests. Its constructor registers the scenes once, sends the engine's
 * printed lines to a per-test StringWriter, empties PlayerPrefs and unpauses the game, because
 * that state is static and would carry over between tests. Its helpers load a scene and run its
 * first frame, click named screen points, build with two clicks, reach the level's scripts and
 * wait a bounded time for a condition.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// plays the example's scenes from a clean start: PlayerPrefs empty, the game unpaused, the output kept
public abstract class Play
{
	/// <summary>
	/// Screen pixels from the top left, as Engine.Click takes them.
	/// </summary>
	public static readonly (float, float) Tower1Button = (707, 522), Tower2Button = (743, 522), Wall1Button = (707, 552), Wall2Button = (743, 552);
	public static readonly (float, float) ExitButton = (707, 582), PauseButton = (743, 582), SpeedButton = (779, 582);
	public static readonly (float, float) TowerMarker1 = (200, 190), TowerMarker2 = (200, 410), WallMarker1 = (120, 140);
	static bool registered;
	protected readonly StringWriter output = new StringWriter();

	protected Play()
	{
		if (!registered)
			Scenes.Register();
		registered = true;
		Engine.Out = output;
		PlayerPrefs.DeleteAll();
		GameData.Pause = false;
	}

	protected static void Load(string scene)
	{
		Engine.Load(scene);
		// One frame runs the new scene's Start methods and draws its GUI, so Listing has something
		// to show.
		Engine.Frame();
	}

	protected static void Click((float x, float y) point) { Engine.Click(point.x, point.y); }

	protected static void Build((float, float) button, (float, float) marker)
	{
		Click(button);
		Click(marker);
	}

	protected static GameObject Level { get { return GameObject.Find("level"); } }
	protected static MoneyManager Money { get { return LevelScript.GetMoneyManager(Level); } }
	protected static WaveManagerScript Waves { get { return (WaveManagerScript)Level.GetComponent("WaveManagerScript"); } }
	protected static FE Front { get { return (FE)Level.GetComponent("FE"); } }
	protected static List<GameObject> All(string name) { return Engine.scene.Where(g => g.name == name).ToList(); }
	protected static T Script<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static void WaitUntil(System.Func<bool> done, float seconds = 60)
	{
		for (float t = 0; t < seconds && !done(); t += Time.deltaTime)
			Engine.Frame();
		// Checking again after the loop makes a condition that is still false when time runs out
		// fail the test.
		Assert.True(done());
	}
}
