// What the tests share: each test plays the game through the example's host, with its own save file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// each test starts the game through Host on its own save file in the temp folder and captures the
/// console, so Dispose can fail a test whose run printed an exception
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected Host host;

	/// <summary>
	/// Console.SetOut is process-wide and the game is reached through a single instance, which is
	/// why the assembly turns test parallelization off
	/// </summary>
	protected GameTest() { Console.SetOut(output); }

	protected Controller game { get { return Controller.getInstance(); } }
	protected SaveData data { get { return game.data; } }

	protected void Run(params string[] commands) { host.Run(commands); }

	// a new start of the game on the test's save file, up to the title screen
	protected void ToTitle()
	{
		host = new Host(prefs);
		Run("wait 2");
	}

	protected void ToSelect() { Run("click img_title", "wait 1"); }

	// a first run: language, title, the how-to and the stage 1 guide passed
	protected void FirstSelect()
	{
		ToTitle();
		Run("click ibtn_SelectJapaneseButton", "wait 1");
		ToSelect();
		Run("click Sprite - btn_howtoOK", "click Stage1Back");
	}

	// from the stage select into a stage, up to the moment the cats can be tapped
	protected void Play(int stage, string mode)
	{
		Run("click ibtn_StageButton_" + stage.ToString("00") + "01", "click Sprite - btn_" + mode, "wait 8", "touch", "wait 2");
	}

	// a drag that brings NAME to the screen's centre, as far as the field's edge lets it; none where the
	// view is so near that the drag would count as a tap
	protected void Seek(string name)
	{
		var camera = game.main.camera;
		// world units to pixels: the view is 2 * orthographicSize units tall across Screen.height
		// pixels; with a size of 7 on an 854-pixel screen, one unit is 61 pixels
		var offset = (Host.Target(name).transform.position - camera.transform.position) * (Screen.height / (2 * camera.orthographicSize));
		// the drag goes the opposite way to the offset because the ground follows the finger;
		// under a tenth of the screen width no drag is made, since the game would take it for a
		// tap
		if (Math.Sqrt(offset.x * offset.x + offset.y * offset.y) >= Screen.width * 0.1f)
			Run(FormattableString.Invariant($"drag {-offset.x} {-offset.y}"));
	}

	// a player's find: the view panned to each cat in turn, then a tap on it
	protected void Find(params string[] names)
	{
		foreach (var name in names)
		{
			Seek(name);
			Run("tap " + name);
		}
	}

	// an object under the screen's centre, inactive ones too
	protected static GameObject Ui(string path)
	{
		// Transform.Find also reaches inactive children, which GameObject.Find does not; a wrong
		// path gives null, and the helpers below then throw
		var t = GameObject.Find("UI Root (2D)").transform.Find("Camera/Center/" + path);
		return t == null ? null : t.gameObject;
	}

	protected static bool Shown(string path) { return Ui(path).activeInHierarchy; }
	protected static string Text(string path) { return Ui(path).GetComponent<UILabel>().text; }
	protected static string SpriteName(string path) { return Ui(path).GetComponent<UISprite>().spriteName; }

	public void Dispose()
	{
		// the console is restored and the file deleted before the check, so a failed check leaves
		// neither behind
		Console.SetOut(console);
		File.Delete(prefs);
		Assert.DoesNotContain("Exception:", output.ToString());
	}
}
