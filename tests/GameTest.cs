// What the tests share: each test plays the game through the example's host, with its own save file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected Host host;

	protected GameTest() { Console.SetOut(output); }

	protected Controller game { get { return Controller.getInstance(); } }
	protected SaveData data { get { return game.data; } }

	protected void Start() { host = new Host(prefs); }
	protected void Run(params string[] commands) { host.Run(commands); }

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}
}
