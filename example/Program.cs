// The host: builds the scenes, starts at the intro and plays the game from commands on standard input:
// "click X Y" (pixels from the top left of the 800 x 600 screen), "wait S" (seconds), "screen" (the last frame).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("scene_intro");
		// One frame runs before the first command is read.
		Engine.Frame();
		string line;
		float x, y;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces count as one separator, so a blank line gives no words and prints
			// nothing.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 3 && words[0] == "click" && Number(words[1], out x) && Number(words[2], out y))
				Engine.Click(x, y);
			else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out x))
				Engine.Wait(x);
			else if (words.Length == 1 && words[0] == "screen")
				Console.WriteLine(Engine.Listing());
			else if (words.Length > 0)
				Console.WriteLine("commands: click X Y, wait S, screen");
		}
	}

	/// <summary>
	/// Invariant culture, so a decimal point parses as "0.5" whatever the system locale is.
	/// </summary>
	static bool Number(string word, out float value) { return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value); }
}
