using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine, save and scene for each test, started by MenuManager as the example starts it;
/// everything printed by the game, the stand-ins and the host is kept in Out.
/// </summary>
public abstract class Play : IDisposable
{
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;
	private readonly string prefsFile = Path.GetTempFileName();

	protected Play()
	{
		Console.SetOut(output);
		Host = new Host(output, false);
		Host.Start(prefsFile, 7);
	}

	protected Host Host { get; private set; }

	protected string Out => output.ToString();

	/// <summary>
	/// The host's commands, one a line, as the example reads them.
	/// </summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			Host.Execute(command);
		}
		return output.ToString().Substring(from);
	}

	/// <summary>
	/// A second start on the same save, as the player opening the game again.
	/// </summary>
	protected void Restart()
	{
		Host = new Host(output, false);
		Host.Start(prefsFile, 7);
	}

	/// <summary>
	/// A save whose tutorial is done, so the next start plays plain runs.
	/// </summary>
	internal static void SkipTutorial()
	{
		new SaveController().Save("GameModel", new GameModel { tutorial = false });
	}

	protected T Menu<T>(MenuState state) where T : Menu
	{
		return (T)Host.GetMenu(state);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefsFile);
	}
}
