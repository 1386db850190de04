/*
 * Builds the game's scene by hand, then drives it from a text console. Build wires up the camera's
 * MainController, two template zombies, the UI screens, the privacy dialog, ads and two rotation
 * demos. It also records each touchable object by name in ui and its handler in onClick. Main
 * reads one command per line and hands it to Run, which turns it into pointer events, sensor
 * values, a key press or a collision and then steps the engine one 1/30 s frame. Status prints a
 * one-line snapshot after every command, and the loop ends at end of input or once quit is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

// The host: builds the scene with every field that the scene sets, then turns typed commands into the frames,
// touches, keys, sensor readings and physics contacts that the phone and the engine deliver.
public class Scene
{
	public MainController main;
	public PrivacyPolicy privacy;
	public GameObject panel;
	public GameObject player;
	public SimpleRotation simpleRotation;
	public RotationAcceleration tilt;
	public bool quit;
	/// <summary>
	/// Maps a name to the object that Run targets; Pad and Button both write here, so a repeated
	/// name replaces the earlier entry.
	/// </summary>
	public Dictionary<string, GameObject> ui = new Dictionary<string, GameObject>();
	/// <summary>
	/// Click handlers by button name; Run calls one only for a tap, after the pointer up.
	/// </summary>
	public Dictionary<string, Action> onClick = new Dictionary<string, Action>();

	public static void Main()
	{
		Scene s = Build();
		Console.WriteLine(s.Status());
		// The status is printed after every command, including the one that raised quitting,
		// because the iterator runs before quit is checked again.
		for (string line; !s.quit && (line = Console.ReadLine()) != null; Console.WriteLine(s.Status()))
			s.Run(line);
	}

	public static Scene Build()
	{
		Engine.Reset();
		Scene s = new Scene();
		// Ties quit to the quitting event, so Main's loop stops after the current command.
		Application.quitting += () => s.quit = true;

		GameObject cam = new GameObject("camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		MainController main = s.main = cam.AddComponent<MainController>();
		main.aS = cam.AddComponent<AudioSource>();
		main.aC = new[] { new AudioClip { name = "hit1" }, new AudioClip { name = "hit2" } };
		GameObject prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		main.prefEnemy = new[] { Zombie("zombie1", prefabs), Zombie("zombie2", prefabs) };
		main.goModel = new GameObject("model").transform;
		main.car = Child("car", main.goModel.gameObject).AddComponent<CarController>();
		// The bumper is a child of the car and carries the Player tag; hit commands pass it to
		// zombies as the colliding object.
		s.player = Child("bumper", main.car.gameObject);
		s.player.tag = "Player";

		GameObject canvas = Child("canvas", null);
		main.imgCam = Child("camera feed", canvas).AddComponent<RawImage>();
		// Screen order matters: Status reports the index of the first active screen, so 0 is menu
		// and 3 is game over.
		main.goScreen = new[] { "menu", "loading", "game", "game over" }.Select(n => Child(n, canvas)).ToArray();
		GameObject menu = main.goScreen[0], game = main.goScreen[2], over = main.goScreen[3];
		main.txtTime = Child("time", game).AddComponent<Text>();
		main.txtScore = Child("score", game).AddComponent<Text>();
		main.txtSpeed = Child("speed", game).AddComponent<Text>();
		main.bloodSplas = Child("blood", game).AddComponent<Image>();
		// The steer pad moves only horizontally and the gas pad only vertically; both have
		// autoback set.
		main.joystick = new[] { s.Pad("steer", game, false), s.Pad("gas", game, true) };
		main.txtScoreOut = Child("score out", over).AddComponent<Text>();
		main.txtRecordOut = Child("record out", over).AddComponent<Text>();
		// Start goes to screen 1, the one named loading, not straight to the game.
		s.Button("start", menu, () => main.SetScreen(1));
		s.Button("exitgame", game, main.BtnExitGame_Click);
		s.Button("restart", over, main.BtnRestart_Click);
		s.Button("exit", over, main.BtnExit_Click);

		GameObject dialog = Child("privacy", null);
		s.privacy = dialog.AddComponent<PrivacyPolicy>();
		s.panel = Child("panel", dialog);
		s.panel.SetActive(false);
		// Private fields are filled by reflection; see Set.
		Set(s.privacy, "panel", s.panel);
		// Reads PrivacyPolicy.txt from the executable's directory and trims it; a missing file
		// makes File.ReadAllText throw, so Build fails.
		Set(s.privacy, "txtLink", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PrivacyPolicy.txt")).Trim()));
		s.Button("accept", s.panel, s.privacy.Accept);
		s.Button("decline", s.panel, s.privacy.Decline);
		s.Button("policy", s.panel, s.privacy.Link);

		AdMobeController ads = new GameObject("ads").AddComponent<AdMobeController>();
		Set(ads, "idBaner", "ca-app-pub-3940256099942544/6300978111");
		Set(ads, "idInterstitial", "ca-app-pub-3940256099942544/1033173712");
		MoreGames more = new GameObject("more games").AddComponent<MoreGames>();
		more.account = "Zombie Hunt Studio";
		s.Button("moregames", menu, more.MoreGames_Show);
		s.simpleRotation = new GameObject("simple rotation").AddComponent<SimpleRotation>();
		s.simpleRotation.speed = 3;
		s.tilt = new GameObject("tilt camera").AddComponent<RotationAcceleration>();
		s.tilt.txtAcc = Child("acceleration", canvas).AddComponent<Text>();

		// Runs one 1/30 s frame before returning, so the first printed status already follows a
		// step.
		Engine.Step(1 / 30f);
		return s;
	}

	/// <summary>
	/// Builds a template zombie under the holder. The tagged root carries the Animator and an
	/// EnemyAI with detect radius 8 and attack radius 2. A body child holds the CollisionDelegater
	/// and Rigidbody that Run's hit command sends collisions to.
	/// </summary>
	static EnemyAI Zombie(string name, GameObject holder)
	{
		GameObject root = Child(name, holder);
		root.tag = "enemy";
		root.AddComponent<Animator>();
		EnemyAI ai = root.AddComponent<EnemyAI>();
		ai.radiusDetect = 8;
		ai.radiusAttack = 2;
		GameObject part = Child("body", root);
		part.AddComponent<CollisionDelegater>();
		part.AddComponent<Rigidbody>();
		return ai;
	}

	/// <summary>
	/// A null parent leaves the new object at the root.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		return go;
	}

	UIJoyPad Pad(string name, GameObject screen, bool vertical)
	{
		GameObject go = ui[name] = Child(name, screen);
		go.AddComponent<RectTransform>();
		UIJoyPad pad = go.AddComponent<UIJoyPad>();
		pad.autoback = true;
		pad.vertical = vertical;
		pad.horizontal = !vertical;
		return pad;
	}

	void Button(string name, GameObject screen, Action click)
	{
		(ui[name] = Child(name, screen)).AddComponent<AnimClick>();
		onClick[name] = click;
	}

	/// <summary>
	/// Writes a non-public instance field by name; for a public, static or misspelled field
	/// GetField returns null, and the call throws NullReferenceException.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// Each command is delivered within a frame; wait runs S seconds of frames. Each UI object has one handler.
	public void Run(string command)
	{
		// Padding with three spaces ensures a[1] to a[3] exist: "tap start" splits into tap, start
		// and three empty strings. Arguments must be separated by single spaces, because each
		// extra space adds an empty entry.
		string[] a = (command.Trim() + "   ").Split(' ');
		// f[i] holds the number in word i+1, with 0 for names and empty words: "tap steer 100 50"
		// gives f = 0, 100, 50 followed by zeros.
		float[] f = a.Skip(1).Select(x => float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
		// An unknown name gives null, and tap, drag or release on it then throws.
		GameObject go = ui.ContainsKey(a[1]) ? ui[a[1]] : null;
		// The pointer position comes from the third and fourth words.
		PointerEventData data = new PointerEventData { position = new Vector2(f[1], f[2]) };
		// wait S steps round(S*30) - 1 frames here, and the closing step brings it to round(S*30):
		// wait 2 gives 59 + 1 = 60 frames, and wait 0 still steps once.
		if (a[0] == "wait")
			for (int i = (int)Math.Round(f[0] * 30); i > 1; i--)
				Engine.Step(1 / 30f);
		// A tap is down, up, then the click handler; drag presses and drags without releasing, so
		// the pointer stays held until a release command.
		if (a[0] == "tap" || a[0] == "drag")
			go.GetComponent<IPointerDownHandler>().OnPointerDown(data);
		if (a[0] == "drag")
			go.GetComponent<IDragHandler>()?.OnDrag(data);
		if (a[0] == "tap" || a[0] == "release")
			go.GetComponent<IPointerUpHandler>().OnPointerUp(data);
		if (a[0] == "tap" && onClick.ContainsKey(a[1]))
			onClick[a[1]]();
		// Any key command presses Escape; its argument is ignored.
		if (a[0] == "key")
			Input.keyDown = KeyCode.Escape;
		// turn X Y Z sets the device rotation in degrees; tilt X Y Z sets the accelerometer
		// reading.
		if (a[0] == "turn")
			SensorHelper.deviceRotation = Quaternion.Euler(f[0], f[1], f[2]);
		if (a[0] == "tilt")
			Input.acceleration = new Vector3(f[0], f[1], f[2]);
		// hit picks the zombie nearest the player that is not already in hightPowerCollision and
		// delivers a collision with the player to its first body part; with no such zombie it does
		// nothing.
		EnemyAI zombie = a[0] != "hit" ? null : Zombies().Where(z => z.state != EnemyAI.State.hightPowerCollision)
			.OrderBy(z => Vector3.Distance(z.transform.position, player.transform.position)).FirstOrDefault();
		if (zombie)
			zombie.GetComponentsInChildren<CollisionDelegater>()[0].gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = player });
		// Every command, known or not, ends with one 1/30 s frame.
		Engine.Step(1 / 30f);
	}

	public EnemyAI[] Zombies()
	{
		return GameObject.FindGameObjectsWithTag("enemy").Select(go => go.GetComponent<EnemyAI>()).ToArray();
	}

	/// <summary>
	/// Screen is the index of the first active screen, or -1 if none; privacy is true only while
	/// the dialog exists and its panel is active. Zombies are counted per state, in the order the
	/// states first appear; camera gives the MainController's angles.
	/// </summary>
	public string Status()
	{
		MainController m = main;
		return string.Format("screen {0} | privacy {1} | time {2} score {3} speed {4} | over: score {5} record {6} | zombies {7} | camera {8} | simple {9} | tilt {10} {11}",
			Array.FindIndex(m.goScreen, go => go.activeSelf), privacy && panel.activeSelf, m.txtTime.text, m.txtScore.text, m.txtSpeed.text, m.txtScoreOut.text, m.txtRecordOut.text, string.Join(" ", Zombies().GroupBy(z => z.state).Select(g => g.Count() + " " + g.Key)), m.transform.eulerAngles,
			simpleRotation.transform.eulerAngles, tilt.transform.eulerAngles, tilt.txtAcc.text);
	}
}
