using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the engine would: loads "Title" and runs frames of 1/60 s until
/// Application.Quit() or until the seconds given as the argument have passed (10 by default).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		float tSeconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;

		GameScenes.Setup();
		SceneManager.LoadScene("Title");
		for (float t = 0f; t < tSeconds && !Application.isQuitting; t += 1f / 60f)
		{
			EngineHost.Frame(1f / 60f);
		}

		Console.WriteLine("Saves: " + Application.persistentDataPath);
		return 0;
	}
}
