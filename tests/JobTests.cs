using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine's static object and timer lists, one prefs file and the redirected
/// console, so the assembly attribute above turns off parallel runs.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Debug.Log writes to the console, which the constructor redirects here, so Printed finds
	/// every logged line: sounds, ads, opened URLs and analytics events.
	/// </summary>
	StringWriter output = new StringWriter();
	Scene s;

	public JobTests()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "zombie-hunt-test-prefs");
		// Each test starts from an empty prefs file, so a stored record or privacy choice never
		// leaks between tests. File.Delete does not throw when the file is missing.
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("ZOMBIE_HUNT_PREFS", prefs);
		Console.SetOut(output);
		s = Scene.Build();
	}

	void Play(params string[] commands) { foreach (string c in commands) s.Run(c); }
	/// <summary>
	/// Gives the index of the first active screen, or -1 when none is active.
	/// </summary>
	int Screen() { return Array.FindIndex(s.main.goScreen, go => go.activeSelf); }
	bool Printed(string text) { return output.ToString().Contains(text); }
	/// <summary>
	/// Throws when no zombie exists, so call it only after Hunt has spawned them.
	/// </summary>
	EnemyAI Zombie() { return s.Zombies()[0]; }

	void Hunt(params string[] before)
	{
		Play(before);
		Play("tap accept", "tap start");
		// Steps zero-length frames until screen 2 is the active one. This loops forever if that
		// screen never appears.
		while (Screen() != 2)
			Play("wait 0");
		Play("wait 0");
	}

	[Fact]
	public void PrivacyPolicyShowsUntilAccepted()
	{
		Play("tap policy", "tap decline");
		Assert.True(s.panel.activeSelf && Printed("Open URL: https://example.com/privacy-policy") && s.quit);
		Play("tap accept");
		Assert.False(s.privacy || Scene.Build().panel.activeSelf);
	}

	[Fact]
	public void SetScreenShowsOnlyThatScreen()
	{
		Assert.Equal(0, Screen());
		s.main.SetScreen(3);
		Assert.Single(s.main.goScreen, go => go.activeSelf);
	}

	[Fact]
	public void StartPlacesTheModelAheadAndSpawnsZombies()
	{
		Hunt("turn 0 90 0");
		Assert.True(Printed("AdMob interstitial shown") && s.main.webCamTexture.isPlaying && s.Zombies().Length == 11 && s.main.goModel.position.y == 0);
		// The third argument rounds both values to 3 decimal places, so the model must sit 20
		// units from the origin.
		Assert.Equal(20, Vector3.Distance(s.main.goModel.position, new Vector3()), 3);
		Assert.Equal("90 2:01 0", Math.Round(s.main.goModel.eulerAngles.y) + " " + s.main.txtTime.text + " " + s.main.txtScore.text);
	}

	[Fact]
	public void JoysticksDriveTheCar()
	{
		Hunt();
		int ended = 0;
		foreach (UIJoyPad pad in s.main.joystick)
			pad.onEnd += () => ended++;
		s.main.joystick[0].smoothback = false;
		Play("drag gas 30 200", "drag steer 100 0", "wait 1");
		Assert.Equal("0.989 1", CrossPlatformInputManager.GetAxis("Vertical").ToString("F3") + " " + CrossPlatformInputManager.GetAxis("Horizontal"));
		Assert.True(s.main.car.CurrentSpeed > 10 && s.main.car.transform.eulerAngles.y > 10 && ((RectTransform)s.ui["gas"].transform).anchoredPosition.x == 0);
		Assert.Equal(s.main.car.CurrentSpeed, float.Parse(s.main.txtSpeed.text), 0.5f);
		Play("release gas", "release steer", "wait 2");
		Assert.True(ended == 2 && CrossPlatformInputManager.GetAxis("Vertical") < 0.001f && CrossPlatformInputManager.GetAxis("Horizontal") == 0);
	}

	[Fact]
	public void ZombiesSpawnUpToTheCapAndExpire()
	{
		Hunt();
		EnemyAI first = Zombie();
		Play("wait 30");
		Assert.Equal(14, s.Zombies().Length);
		Play("wait 151");
		// The implicit bool operator turns false once the zombie is destroyed, so this checks
		// expiry without a null test.
		Assert.False(first);
	}

	[Fact]
	public void ZombiesDetectAndAttackTheModel()
	{
		Hunt();
		EnemyAI z = Zombie();
		foreach (float d in new[] { 7.5f, 1.5f, 40 })
		{
			z.transform.position = s.main.goModel.position + new Vector3(0, 0, d);
			Play("wait 0");
			// Worked through: 7.5 is below 8 and gives detectTarget, 1.5 is below 2 and gives
			// attack, and 40 gives wonder.
			Assert.Equal(d < 2 ? EnemyAI.State.attack : d < 8 ? EnemyAI.State.detectTarget : EnemyAI.State.wonder, z.state);
		}
	}

	[Fact]
	public void RunningOverKillsOnlyAtSpeed()
	{
		Hunt();
		Play("hit", "drag gas 0 60", "wait 1", "hit", "wait 0");
		EnemyAI dead = s.Zombies().Single(z => z.state == EnemyAI.State.hightPowerCollision);
		Assert.True(Printed("Sound: hit") && s.main.bloodSplas.color.a > 0 && !dead.GetComponent<Animator>().enabled);
		Assert.Equal("1 2:09", s.main.txtScore.text + " " + s.main.txtTime.text);
		Play("wait 20");
		Assert.False(dead);
	}

	[Fact]
	public void CountdownEndsTheGameAndKeepsTheRecord()
	{
		Hunt();
		// The clock starts at 2:01, or 121 s. After 56.5 s, 64.5 s are left and show as 1:04.
		// Another 65 s runs past zero, which should bring up screen 3.
		Play("wait 56.5");
		Assert.Equal("1:04", s.main.txtTime.text);
		Play("wait 65");
		Assert.Equal(3, Screen());
		// A stored record of 5 is above the single kill that follows, so the end screen must keep
		// 5 rather than the new score.
		PlayerPrefs.SetInt("record", 5);
		Play("tap restart", "wait 1.2", "drag gas 0 60", "wait 1", "hit", "tap exitgame");
		Assert.Equal("1 5", s.main.txtScoreOut.text + " " + s.main.txtRecordOut.text);
	}

	[Fact]
	public void BackKeyDependsOnTheScreen()
	{
		Play("tap start", "key escape", "wait 2");
		Assert.Equal(0, Screen());
		Hunt();
		Play("key escape", "tap exitgame");
		Assert.Equal(3, Screen());
		Play("key escape", "wait 10");
		Assert.True(Screen() == 0 && s.Zombies().Length == 0 && Printed("Unity Ads interstitial shown"));
		Play("key escape");
		Assert.True(s.quit);
	}

	[Fact]
	public void ViewFollowsTheDevice()
	{
		Hunt("turn 0 90 0");
		Play("wait 3");
		Assert.Equal("90 90", Math.Round(s.main.transform.eulerAngles.y) + " " + Math.Round(s.simpleRotation.transform.eulerAngles.y));
	}

	[Fact]
	public void TiltTurnsTheCamera()
	{
		Play("tilt 0.5 0 -0.5", "wait 1");
		Assert.True(s.tilt.txtAcc.text == "(0.5, 0.0, -0.5)" && s.tilt.transform.eulerAngles.x > 10);
	}

	[Fact]
	public void InterstitialAskedBeforeItLoadsShowsOnceLoaded()
	{
		AdController.ShowInterstitial(true);
		Assert.False(Printed("AdMob interstitial shown"));
		Play("wait 0");
		AdController.ShowInterstitial(AdController.ADProvider.UnityAD);
		Assert.True(Printed("AdMob banner shown at Top") && Printed("AdMob interstitial shown") && Printed("Unity Ads interstitial shown"));
	}

	[Fact]
	public void MoreGamesOpensTheDeveloperPage()
	{
		Play("tap moregames");
		Assert.True(Printed("developer?id=Zombie+Hunt+Studio") && Printed("Analytics event: MoreGames_Click"));
	}

	[Fact]
	public void ButtonShrinksWhilePressed()
	{
		Play("drag start 0 0");
		Assert.Equal(0.8f, s.ui["start"].transform.localScale.x);
		Play("release start");
		Assert.Equal(1, s.ui["start"].transform.localScale.x);
	}

	[Fact]
	public void LowHitFallsUntilStandedUp()
	{
		Hunt();
		EnemyAI z = Zombie();
		Animator anim = z.GetComponent<Animator>();
		z.DoLowHit();
		Play("wait 1");
		Assert.Equal(EnemyAI.State.lowPowerCollision, z.state);
		// The stub Animator has no state machine, so the exit and enter callbacks are called by
		// hand with the animator the zombie uses.
		new OnStateExitBeh { boolParamOnExit = "bStanded Up" }.OnStateExit(anim, new AnimatorStateInfo(), 0);
		new RandomStateBeh { param = "variant", variants = 2 }.OnStateMachineEnter(anim, 0);
		// With variants = 2, the random value the test expects is 0 or 1.
		Assert.InRange(anim.GetInteger(Animator.StringToHash("variant")), 0, 1);
		Play("wait 0");
		Assert.Equal(EnemyAI.State.wonder, z.state);
		z.DoHighHit();
		z.AnimOn();
		Assert.True(anim.enabled && z.state == EnemyAI.State.wonder);
	}
}
