using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start of the game, driven by the host's commands; no script may throw.</summary>
public class Play : IDisposable
{
	readonly StringWriter log = new StringWriter();

	public Play()
	{
		Console.SetOut(log);
		Host.Boot();
	}

	/// <summary>On the title screen.</summary>
	public static Play Home()
	{
		return new Play().Do("wait 6");
	}

	/// <summary>In a level, reached through the map with that level open; the ball is out.</summary>
	public static Play AtLevel(int level)
	{
		Play play = Home();
		LocalPlayerPrefs.instance.MaxLevel = level;
		return play.Do("click startButton", "wait 1", "click " + level, "wait 1");
	}

	public Play Do(params string[] lines)
	{
		foreach (string line in lines)
			Host.Do(line);
		return this;
	}

	public string Log { get { return log.ToString(); } }
	public string Screen { get { return Host.Screen(); } }
	public string Scene { get { return SceneManager.GetActiveScene().name; } }
	public Level Level { get { return Host.Newest<Level>("Level"); } }
	public LocalPlayerPrefs Prefs { get { return LocalPlayerPrefs.instance; } }

	public T Find<T>(string name) where T : Component
	{
		return Host.Newest<T>(name);
	}

	public void Dispose()
	{
		Assert.DoesNotContain("Exception", Log);
		Assert.DoesNotContain("error:", Log);
	}
}
