using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the start, in a data folder of its own, with what it printed.</summary>
public class Game
{
	public readonly string Folder;
	readonly StringWriter m_Output = new StringWriter();
	readonly Commands m_Commands;

	public Game(params string[] args) : this(NewFolder(), args) { }

	Game(string folder, string[] args)
	{
		Folder = folder;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		Console.SetOut(m_Output);
		m_Commands = new Commands(args);
	}

	/// <summary>A next run, with the data folder of an earlier one.</summary>
	public static Game In(string folder, params string[] args) { return new Game(folder, args); }

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		int start = m_Output.GetStringBuilder().Length;
		foreach (string line in lines) { m_Commands.Run(line); }
		return m_Output.ToString().Substring(start);
	}

	public string Output { get { return m_Output.ToString(); } }

	/// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
	public bool WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += 0.1f) {
			if (condition()) {
				return true;
			}
			Run("wait 0.1");
		}
		return condition();
	}

	public static T Find<T>() where T : Component
	{
		return Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>A started game on the game screen.</summary>
	public static Game Playing(params string[] args)
	{
		Game game = new Game(args.Concat(new[] { "--offline" }).ToArray());
		game.Run("wait 4.4", "tap Start", "wait 0.1");
		return game;
	}
}
