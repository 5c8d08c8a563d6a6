// The example: it plays Unity's part for the game's scripts. It makes the boot object, builds each scene
// the game loads with just the objects, components and inspector fields the scripts look up, registers
// blank placeholder assets for the paths they load, runs the frame loop at 30 frames a second and turns
// typed commands into input (see README). The tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A Host resets the engine's shared static state when it is made, so it drives one game at a time.
/// The input commands fill Input and then step frames, so scripts read each input in the frame that
/// follows; look only reports.
/// </summary>
public class Host
{
	/// <summary>
	/// Paths in Scenes that don't start with "/" go under this prefix. Look finds the panels'
	/// parent by it, with the trailing slash cut.
	/// </summary>
	const string Center = "UI Root (2D)/Camera/Center/";

	// a line a path under Center ("/" for a root) with its components; "!" makes the object inactive,
	// a "-" after a component disables it, "button" is what NGUI's buttons carry; {a,b} stands for both
	static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		["Boot"] = new[] { "/Controller: SaveData AudioSource Controller" },
		["Title"] = new[] {
			"ImagePanel: TitleRogoSetting", "ImagePanel/img_rogo_{0,1}: UITexture", "ImagePanel/img_title: UITexture button", "Credit: button",
			"!SelectLanguagePanel", "SelectLanguagePanel/ibtn_Select{Japanese,English}Button: button" },
		["Credit"] = new[] { "CreditPanel/{TopLabel1,TopLabel2,BelvonixLabel,HalLabel,UraLabel}: UILabel", "CreditPanel/ButtonSprite: button" },
		["Select"] = new[] {
			"stagePanel/ibtn_{RankingButton01,MenuButton01}: button",
			"!menuPanel", "menuPanel/ibtn_{StageSelectButton,FacebookButton,SelectJapaneseButton,SelectEnglishButton}: button",
			"!AddStagePanel", "AddStagePanel/Sprite - checkmark_{1,2,3}: UISprite", "AddStagePanel/Sprite - btn_{review,line,facebook,Close}: button",
			"!HowtoPanel", "HowtoPanel/Sprite - btn_howtoOK: button", "!MessagePanel", "MessagePanel/Sprite - btn_msgOK: button",
			"!OpenPanel", "OpenPanel/Sprite - btn_OK: button",
			"!PublicityAndroidPanel", "PublicityAndroidPanel/Sprite - btn_{pubOk,OtherApp,pubReview,pubShare,FacebookButton}: button",
			"!PopUpPanel", "PopUpPanel/Sprite - stage_icon: UISprite", "PopUpPanel/Sprite - {StageNo,StageName}: UILabel",
			"!PopUp1Panel", "PopUp1Panel/Star/Sprite - Star_0_{1,2}: UISprite", "PopUp1Panel/Sprite - btn_{nekomata,Close}: button",
			"!PopUp2Panel", "PopUp2Panel/Star/Sprite - Star_0_{1,2,3}: UISprite", "PopUp2Panel/Sprite - btn_{nekomata,osakana,Close}: button",
			"!PopUp3Panel", "PopUp3Panel/StarValue: UILabel", "PopUp3Panel/Sprite - btn_OK: button",
			"!RankingAPanel", "RankingAPanel/Ranking/Rank{1,2,3,4,5,6,7}_{name,time}: UILabel", "RankingAPanel/Sprite - btn_{howto,nekomata,back}: button",
			"!RankingBPanel", "RankingBPanel/Sprite - btn_{ranking,nekomata,back}: button" },
		["GameMain"] = new[] {
			"/Main Camera: Camera MayaToolKit.MayaCamera", "/GameMain: AudioSource GameMain", "/Area: BoxCollider Area", "/Area/{1,2}",
			"!MenuList/Stage{1,2,3,4,5,6,7,8,9,10,90}: UISprite", "!MenuList/Fish", "MenuList/Fish/Sprite - {nyanko_small1,osakana_small1}: UISprite",
			"MenuList/Fish/Sprite - osakana_count: UILabel", "!MenuList/ranking_{time,timer}: UILabel", "MenuList/Start: UILabel TweenAlpha- TweenAlpha-",
			"MenuList/Search/Texture: MeshRenderer", "MenuList/Sprite - mini_map/Mask: Mask", "MenuList/Sprite - mini_map/Mask/Mask{1,2,3,4}: MeshRenderer",
			"MenuList/Sprite - {btn_HINT,btn_MENU}: button", "MenuList/Sprite - btn_HINT/Sprite - btn_HINT_color: UISprite", "MenuList/Sprite - HINT_{disable,enable}: UISprite",
			"StartPanel: TweenAlpha StartPanelSetting", "StartPanel/Neko_0{1,2,3,4,5}: tk2dSprite MeshRenderer- StartHintCat",
			"StartPanel/Osakana: UISprite StartHintCat", "StartPanel/Osakana/Label: UILabel", "StartPanel/{henneko_name,nekomata_name,ToutchStart}: UILabel TweenScale-",
			"StartPanel/{Found,Stage_name}: UILabel", "StartPanel/Found2: UILabel-",
			"!MenuPanel", "MenuPanel/ibtn_{BackButton,StageSelectButton,SelectJapaneseButton,SelectEnglishButton}: button",
			"!KakuninPanel", "KakuninPanel/Sprite - btn_{OK,Close}: button",
			"!{,S}HintPanel", "{,S}HintPanel/hint/Label: UILabel", "!{,S}HintPanel/hint{1,2,3,4}", "{,S}HintPanel/hint1/Sprite - btn_{YES,NO}: button",
			"{,S}HintPanel/hint{2,3,4}/Sprite - btn_CLOSE: button", "{,S}HintPanel/hint3/Label: UILabel", "{,S}HintPanel/hint4/Sprite - btn_hintcount_up: button",
			"!{,S}Hint3DetailPanel", "{,S}Hint3DetailPanel/Sprite - btn_CLOSE: button", "Hint3DetailPanel/Sprite - hint_{txt,txt2}: UISprite", "!Arrow: UISprite",
			"!Clear_{0,1,2}", "Clear_{0,1,2}/Label: UILabel",
			"!RankingHisorePanel", "RankingHisorePanel/Input: UIInput", "RankingHisorePanel/{Input/Label,Ranking,ClearTime}: UILabel", "RankingHisorePanel/Sprite - btn_Ok: button" },
		["Result"] = new[] {
			"!Star/Sprite - Star_{enable,disable}_0{1,2}: UISprite", "!ButtonAndroidPanel", "ButtonAndroidPanel/Sprite - btn_{OtherApp,pubReview,pubShare,Ok}: button",
			"!NyankoPanel", "NyankoPanel/{nekomata_name,henneko_name}: UILabel", "!FishPanel", "FishPanel/Sprite - count_osakana: UILabel", "!RankingPanel",
			"Sprite - NEW RECORD: UISprite", "Time/ClearTime: UILabel", "!Time/Sprite - Rank_in_fukidashi", "Time/Sprite - Rank_in_fukidashi/text: UILabel" },
	};

	/// <summary>
	/// Every object built for the current scene, keyed by full path, such as Center + "Credit", or
	/// "Area" for a root. Path reuses entries, so a parent named on several lines is one object.
	/// Build clears it for each scene.
	/// </summary>
	readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
	/// <summary>
	/// Set by AddAssets before any scene is built. Make gives it to every UISprite it adds.
	/// </summary>
	UIAtlas atlas;

	/// <summary>
	/// The order matters. Reset clears the assets and the cached prefs, so AddAssets must follow
	/// it, and the prefs load from prefsPath on first use. Boot loads last, once the scene builder,
	/// screen, platform and assets are in place for the scripts that wake in it.
	/// </summary>
	public Host(string prefsPath = "PlayerPrefs.txt")
	{
		Engine.Reset();
		Engine.PrefsPath = prefsPath;
		Engine.SceneBuilder = Build;
		// The screen size and the Android platform are set before Boot loads, so scripts see them
		// from their first Awake.
		Screen.SetResolution(480, 854, true);
		Application.platform = RuntimePlatform.Android;
		AddAssets();
		Application.LoadLevel("Boot");
	}

	public static void Main(string[] args)
	{
		// The first argument, if given, names the prefs file; otherwise PlayerPrefs.txt is used,
		// relative to the working directory.
		var host = new Host(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		string line;
		// Reading stops at the end of input or once a script has called Application.Quit. Each
		// line is echoed with "> " so the output shows which command caused what follows.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			host.Run(line);
		}
	}

	public void Run(params string[] commands)
	{
		foreach (var command in commands)
		{
			// A command is a verb plus everything after the first space, so "tap 1.5 -2" gives
			// verb tap and argument "1.5 -2". A command with no space gets an empty argument.
			int space = command.IndexOf(' ');
			string verb = space < 0 ? command : command.Substring(0, space), arg = space < 0 ? "" : command.Substring(space + 1);
			switch (verb)
			{
				case "click": Click(arg); break;
				// A touch with only its phase set; its position stays at zero. The Step clears it
				// at the end of the frame.
				case "touch": Input.touches.Add(new Touch { phase = TouchPhase.Began }); Frame(); break;
				case "tap": Tap(arg); break;
				case "drag": Drag(arg); break;
				case "type":
					// Sets the value of the first UIInput found, directly, with no key events. The
					// following frame lets scripts read it.
					var input = (UIInput)Object.FindObjectsOfType(typeof(UIInput)).FirstOrDefault();
					if (input != null) input.value = arg; else Console.WriteLine("no input to type in");
					Frame();
					break;
				// Escape for one frame, which is the back key on Android.
				case "back": Input.keys.Add(KeyCode.Escape); Frame(); break;
				case "wait":
					// Seconds become frames at 30 a second, rounded: "wait 1.5" steps 45 frames.
					// "wait 0.01" rounds to 0, and a negative time also steps none.
					if (!TryNumber(arg, out var seconds)) Console.WriteLine("wait needs SECONDS");
					else for (int i = (int)Math.Round(seconds * 30); i > 0; i--) Frame();
					break;
				case "look": Look(); break;
				default: Console.WriteLine("unknown command: " + command); break;
			}
		}
	}

	void Frame()
	{
		// After a script asks to quit, frames are skipped, so later commands only print their
		// messages.
		if (!Engine.QuitRequested) Engine.Step();
	}

	// a tap on a button: a frame with the finger down, then as NGUI does on release, OnClick to the
	// object, which must be active with its collider enabled
	void Click(string name)
	{
		// This first frame is the finger-down frame.
		Frame();
		// Names are matched exactly, not by path. Where several active buttons share a name, such
		// as btn_CLOSE in the hint panels, the first collider found gets the click.
		var target = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().FirstOrDefault(c => c.enabled && c.name == name);
		if (target != null) target.gameObject.SendMessage("OnClick");
		else Console.WriteLine("nothing to click named " + name);
		// The frame after OnClick lets scripts react in Update before the next command.
		Frame();
	}

	static bool TryNumber(string arg, out float number)
	{
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		// NumberStyles.Float also accepts a sign and exponents such as "1e2".
		return float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}

	// two numbers "X Y"
	static bool TryXY(string arg, out Vector3 xy)
	{
		// Splitting is on single spaces: "3 4" gives (3, 4, 0). "3  4" has three parts and fails,
		// as does a name, so Tap then treats the argument as a name.
		var parts = arg.Split(' ');
		xy = default;
		if (parts.Length != 2 || !TryNumber(parts[0], out var x) || !TryNumber(parts[1], out var y)) return false;
		xy = new Vector3(x, y, 0);
		return true;
	}

	void Tap(string arg)
	{
		// Two numbers are world coordinates, not screen pixels; anything else is an object name.
		bool byName = !TryXY(arg, out var world);
		if (byName)
		{
			var target = Target(arg);
			if (target == null) { Console.WriteLine("nothing to tap named " + arg); return; }
			world = target.transform.position;
		}
		// Controller's main supplies the camera when it is set, as in GameMain, where Build gave
		// it one; otherwise Camera.main is used.
		var main = Controller.getInstance().main;
		var camera = main ? main.camera : Camera.main;
		if (camera == null) { Console.WriteLine("no camera to tap through"); return; }
		var point = camera.WorldToScreenPoint(world);
		// Only a tap by name is checked against the screen rectangle. A tap by coordinates passes
		// an off-screen point through as it is.
		if (byName && (point.x < 0 || point.x > Screen.width || point.y < 0 || point.y > Screen.height))
		{
			Console.WriteLine(arg + " is not on the screen");
			return;
		}
		// Fire1 goes down in one frame and up in the next, at the same point. Input.Clear moves
		// the button into held between those two frames.
		Input.mousePosition = point;
		Input.buttonsDown.Add("Fire1");
		Frame();
		Input.buttonsUp.Add("Fire1");
		Frame();
	}

	// a finger down at the screen's centre, moved by DX DY pixels over five frames, then lifted
	void Drag(string arg)
	{
		if (!TryXY(arg, out var d))
		{
			Console.WriteLine("drag needs DX DY");
			return;
		}
		// On the 480×854 screen the finger starts at (240, 427). "drag 100 0" moves x to 260, 280
		// … 340 over frames 2 to 6, and the finger lifts in frame 7, still at 340.
		var centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.mousePosition = centre;
		Input.buttonsDown.Add("Fire1");
		Frame();
		for (int i = 1; i <= 5; i++)
		{
			Input.mousePosition = centre + d * (i / 5f);
			Frame();
		}
		Input.buttonsUp.Add("Fire1");
		Frame();
	}

	// what a tap in the field hits first: an object of that name with a 2D collider
	public static GameObject Target(string name)
	{
		// An enabled Collider2D of that name wins. Otherwise the result of GameObject.Find(name)
		// is returned, which need not have a collider.
		var hit = Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().FirstOrDefault(c => c.enabled && c.name == name);
		return hit ? hit.gameObject : GameObject.Find(name);
	}

	/// <summary>
	/// Prints Controller's state, the active children directly under Center, and each enabled label
	/// with text. Newlines are flattened so each label stays on one line.
	/// </summary>
	public void Look()
	{
		var c = Controller.getInstance();
		Console.WriteLine("game_flg " + c.game_flg + ", stage_no " + c.stage_no + ", game_type " + c.game_type);
		// Every scene built here has Center, because Build always adds FadePanel under it.
		var center = GameObject.Find(Center.TrimEnd('/'));
		var panels = Enumerable.Range(0, center.transform.childCount).Select(i => center.transform.GetChild(i).gameObject).Where(p => p.activeSelf);
		Console.WriteLine("panels: " + string.Join(", ", panels.Select(p => p.name)));
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
			if (label.enabled && label.text != "") Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " "));
	}

	/// <summary>
	/// Engine.LoadLevel calls this after destroying the roots that aren't kept and before the new
	/// objects wake. Fields set here are therefore in place when Awake and Start run.
	/// </summary>
	void Build(string scene)
	{
		Console.WriteLine("-- scene " + scene);
		// Objects kept across loads stay alive but leave made, so a path in this scene never
		// reuses them.
		made.Clear();
		var lines = Scenes[scene].Prepend("FadePanel/Texture: UITexture").ToList();
		if (scene == "Select")
			for (int n = 1; n <= 10; n++)
			{
				// For n = 3 the button is stagePanel/Stage03/ibtn_StageButton_0301, and its number
				// sprite is that button's child "Sprite - StageNo_03".
				string node = "stagePanel/Stage" + n.ToString("00") + "/", button = node + "ibtn_StageButton_" + n.ToString("00") + "01", number = button + "/Sprite - StageNo_" + n.ToString("00");
				lines.Add(node + "Sprite - Star_0_{1,2,3}: UISprite");
				lines.Add(button + ": button Star");
				// Only stage 1's number sprite starts enabled; for the other stages the "-"
				// disables it.
				lines.Add(number + ": UISprite" + (n == 1 ? "" : "-"));
				lines.Add(number + "/Sprite - StageNo_" + n.ToString("00") + " - dummy: UISprite- TweenAlpha- TweenScale- StageIcon");
				// Stage 1 gets an inactive back button and guide, two objects from one braced
				// line. Stages 2–6 get a lock sprite, 7–9 a button lock with UIButton, and 10 an
				// SLock button. Each lock carries a disabled TweenAlpha and SpecialLock.
				if (n == 1) lines.Add("!" + node + "{Stage1Back: button,Sprite - StageGuid: UISprite}");
				else lines.Add(node + (n <= 6 ? "lock: UISprite" : n <= 9 ? "FBLock: button UIButton" : "SLock: button") + " TweenAlpha- SpecialLock");
			}
		// Lines run in order. An object that an earlier "!" line deactivated stays inactive while
		// later lines add children and components to it.
		foreach (var line in lines.SelectMany(Expand)) Make(line);

		switch (scene)
		{
			case "Select":
				for (int n = 1; n <= 10; n++)
				{
					string node = Center + "stagePanel/Stage" + n.ToString("00");
					// Each Star learns its stage number and Stage node. The button's first child
					// is the number sprite, and that sprite's first child is the dummy carrying
					// the tweens and StageIcon.
					var star = made[node + "/ibtn_StageButton_" + n.ToString("00") + "01"].GetComponent<Star>();
					star.stageNo = n;
					star.current = made[node];
					var number = star.transform.GetChild(0).gameObject;
					number.GetComponentInChildren<StageIcon>().parent = number;
					// The dummy has one tween of each type: a 0.5 s scale from 2× to normal and a
					// 0.5 s fade from 0 to 1. Both stay disabled until something plays them.
					Tween<TweenScale>(number.transform.GetChild(0).gameObject, 0, 0.5f, t => { t.from = new Vector3(2, 2, 1); t.to = Vector3.one; });
					Tween<TweenAlpha>(number.transform.GetChild(0).gameObject, 0, 0.5f, t => { t.from = 0; t.to = 1; });
				}
				// ibtn_StageButton_1001 is stage 10's button; its sprite starts hidden.
				made.Values.First(go => go.name == "ibtn_StageButton_1001").GetComponent<UISprite>().enabled = false;
				// Each SpecialLock object, on stages 2 to 10, fades over 1 s from its default
				// alpha of 1 to 0.
				foreach (var go in made.Values.Where(go => go.GetComponent<SpecialLock>()).ToList()) Tween<TweenAlpha>(go, 0, 1, t => t.to = 0);
				break;
			case "GameMain":
				// Roots are keyed without Center, because Make strips their leading "/" before
				// calling Path.
				var camera = made["Main Camera"].GetComponent<Camera>();
				camera.orthographicSize = 20;
				camera.transform.position = new Vector3(0, 0, -10);
				var main = made["GameMain"].GetComponent<GameMain>();
				// GameMain gets its camera and the Arrow hint sprite here, as an inspector would
				// set them.
				main.camera = camera;
				main.hint_obj = made[Center + "Arrow"];
				made["Area"].transform.localScale = new Vector3(75, 75, 1);
				// StartPanel fades in over 0.5 s, its three labels grow from zero scale, and the
				// five cats start at zero scale.
				Tween<TweenAlpha>(made[Center + "StartPanel"], 0, 0.5f, t => t.from = 0);
				foreach (var name in new[] { "henneko_name", "nekomata_name", "ToutchStart" })
					Tween<TweenScale>(made[Center + "StartPanel/" + name], 0, 0.5f, t => t.from = Vector3.zero);
				for (int i = 1; i <= 5; i++) made[Center + "StartPanel/Neko_0" + i].transform.localScale = Vector3.zero;
				// Start carries two disabled TweenAlphas. Index 0 fades it in over 1 s, and index
				// 1 fades it out over 1 s, from its default alpha of 1.
				Tween<TweenAlpha>(made[Center + "MenuList/Start"], 0, 1, t => t.from = 0);
				Tween<TweenAlpha>(made[Center + "MenuList/Start"], 1, 1, t => t.to = 0);
				break;
		}
	}

	/// <summary>
	/// Takes the index-th component of type T, in the order Make added them. It sets the duration
	/// and lets the caller set the rest. An index past the count throws.
	/// </summary>
	static void Tween<T>(GameObject go, int index, float duration, Action<T> set) where T : UITweener
	{
		var tween = go.GetComponents<T>()[index];
		tween.duration = duration;
		set(tween);
	}

	static IEnumerable<string> Expand(string line)
	{
		// Replaces the first {…} group with each of its parts in turn and recurses, so groups
		// multiply. "img_{rogo,title}_{Japanese,English}" gives rogo_Japanese, rogo_English,
		// title_Japanese and title_English. An empty part stands for nothing, so "{,S}HintPanel"
		// gives HintPanel and SHintPanel.
		int open = line.IndexOf('{');
		if (open < 0) return new[] { line };
		int close = line.IndexOf('}', open);
		return line.Substring(open + 1, close - open - 1).Split(',')
			.SelectMany(part => Expand(line.Substring(0, open) + part + line.Substring(close + 1)));
	}

	GameObject Make(string line)
	{
		bool inactive = line.StartsWith("!");
		// Splitting stops at the first ": ", which separates the path from the component list.
		var parts = line.TrimStart('!').Split(new[] { ": " }, 2, StringSplitOptions.None);
		var go = Path(parts[0].StartsWith("/") ? parts[0].Substring(1) : Center + parts[0]);
		foreach (var token in parts.Length > 1 ? parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
			foreach (var type in token == "button" ? new[] { "UISprite", "BoxCollider", "ButtonClick" } : new[] { token })
			{
				// "button" expands to UISprite, BoxCollider and ButtonClick. A "-" suffix requires
				// a Behaviour, because of the cast that disables it.
				var c = go.AddComponent(FindType(type.TrimEnd('-')));
				if (type.EndsWith("-")) ((Behaviour)c).enabled = false;
				if (c is UISprite sprite) sprite.atlas = atlas;
			}
		// Deactivation comes after the components are added. A later line without "!" never
		// reactivates the object.
		if (inactive) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Makes or reuses the object at a full path, making missing parents first. "A/B/C" ensures "A"
	/// and "A/B", then names the new object C and parents it to A/B. A path without a slash gets no
	/// parent.
	/// </summary>
	GameObject Path(string path)
	{
		if (made.TryGetValue(path, out var go)) return go;
		int slash = path.LastIndexOf('/');
		go = new GameObject(path.Substring(slash + 1));
		if (slash > 0) go.transform.parent = Path(path.Substring(0, slash)).transform;
		return made[path] = go;
	}

	/// <summary>
	/// Holds the Component types of the game's assembly and of the engine's, keyed by full name
	/// without "UnityEngine.". Both "BoxCollider" and "MayaToolKit.MayaCamera" resolve, and
	/// FindType throws for any name not here.
	/// </summary>
	static readonly Dictionary<string, Type> types = new[] { typeof(Controller).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
		.Where(t => typeof(Component).IsAssignableFrom(t)).ToDictionary(t => t.FullName.Replace("UnityEngine.", ""));

	static Type FindType(string name) { return types[name]; }

	static GameObject Prefab(string path, params Type[] components)
	{
		// The asset is named by its last path segment, so "Prefabs/cat/Sprite_04" gives Sprite_04.
		var go = Engine.AddPrefab(path);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	// blank placeholders for every path the scripts load
	void AddAssets()
	{
		// Music is registered as AudioClip assets, and sound effects as prefabs that carry an
		// AudioSource.
		foreach (var bgm in new[] { "select", "game", "necomimi" }) Engine.AddAsset("Sounds/BGM/" + bgm, new AudioClip());
		foreach (var se in Expand("SE_{select,cancel,popup,openNextStage,fanfare,star,cat1,cat2,cat3,cat4,cat5,cat6}")) Prefab("Prefabs/SoundPlays/" + se, typeof(AudioSource));
		foreach (var effect in new[] { "seikai", "Star PS", "HappyNewYear" }) Prefab("UIs/Effect/" + effect);
		var newStage = Prefab("UIs/Effect/newStage", typeof(MeshRenderer));
		// newStage gets one child, newStage_2, and both carry a MeshRenderer.
		new GameObject("newStage_2").transform.parent = newStage.transform;
		newStage.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>();
		foreach (var texture in Expand("UIs/img_{rogo,title}_{Japanese,English}")) Engine.AddAsset(texture, new Texture());
		// The Game atlas is a prefab whose UIAtlas gets a material. Its Japanese and English
		// textures are separate assets.
		atlas = Prefab("Prefabs/Common/Atlas/Game/Game", typeof(UIAtlas)).GetComponent<UIAtlas>();
		atlas.spriteMaterial = new Material();
		foreach (var language in new[] { "Japanese", "English" }) Engine.AddAsset("Prefabs/Common/Atlas/Game/Game_" + language, new Texture());
		// Only even numbers are made, Sprite_00 to Sprite_62, which is 32 prefabs.
		for (int i = 0; i < 64; i += 2) Prefab("Prefabs/cat/Sprite_" + i.ToString("00"), typeof(tk2dSprite), typeof(MeshRenderer), typeof(Rigidbody2D));
		// Each of the eleven stage folders gets eight area boxes, six Atari cats and three fish.
		foreach (var stage in Expand("{01,02,03,04,05,06,07,08,09,10,90}"))
		{
			// box / 4 picks folder 0 or 1, box % 2 picks x, and box / 2 % 2 picks y. Box 5 becomes
			// "1/AreaBox_x5_y4" at (3.75, -3.75).
			for (int box = 0; box < 8; box++)
				Prefab("Prefabs/stage/" + stage + "/" + box / 4 + "/AreaBox_x" + (4 + box % 2) + "_y" + (4 + box / 2 % 2), typeof(MeshRenderer))
					.transform.position = new Vector3(box % 2 * 7.5f - 3.75f, box / 2 % 2 * 7.5f - 3.75f, 0);
			for (int i = 0; i < 6; i++)
			{
				// Cat i shows sprite 2i. Cat0–Cat2 sit at y -28 with x -28, -26 and -24; Cat3–Cat5
				// sit at y -24.
				var cat = Prefab("Prefabs/stage/" + stage + "/Atari/Cat" + i, typeof(tk2dSprite), typeof(MeshRenderer), typeof(Atari));
				cat.GetComponent<tk2dSprite>().spriteId = 2 * i;
				cat.transform.position = new Vector3(-28 + 2 * (i % 3), i < 3 ? -28 : -24, 0);
			}
			for (int i = 0; i < 3; i++)
			{
				// Fish i shows sprite 96 + 2i and lies at y 25, with x -20, 0 and 20.
				var fish = Prefab("Prefabs/stage/" + stage + "/Fish/Fish" + i, typeof(tk2dSprite), typeof(MeshRenderer), typeof(Fish));
				fish.GetComponent<tk2dSprite>().spriteId = 96 + 2 * i;
				fish.transform.position = new Vector3(-20 + 20 * i, 25, 0);
			}
		}
	}
}
