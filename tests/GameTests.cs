/*
 * Runs the game through Scenes and Engine frame by frame under xUnit, checking the menu's slides
 * and camera, spawning of creatures and the boss, captures by gesture, the score bar and saved
 * values, the end screens and the effects. Each test starts a scene with Scenes.Start, which
 * resets scene, time and saved values, then works through small helpers: Find and All look objects
 * up, Spawn instantiates a prefab, Until runs frames to a condition, Gesture performs a sign and
 * StartLevel leaves exactly one spawned creature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Sees only active objects, through GameObject.Find.
	/// </summary>
	static T Find<T> (string name) where T : Component => GameObject.Find (name).GetComponent<T> ();

	/// <summary>
	/// Includes children, since Engine.Objects holds every object of the scene.
	/// </summary>
	static List<T> All<T> () where T : Component => Engine.Objects.Select (o => o.GetComponent<T> ()).Where (c => c != null).ToList ();

	static GameObject Spawn (string prefab) => (GameObject)UnityEngine.Object.Instantiate (Resources.Load (prefab, typeof(GameObject)));

	/// <summary>Runs frames until done, for a minute of game time at most.</summary>
	static void Until (Func<bool> done)
	{
		// The condition is checked before each frame, so one already true runs none.
		for (int i = 0; i < 3600 && !done (); i++) {
			Engine.Frame (Scenes.FrameLength);
		}
	}

	/// <summary>
	/// Compares degrees modulo 360 within 0.01, so 359.999 matches 0.
	/// </summary>
	static readonly Func<float, float, bool> Angle = (a, b) => Math.Abs (Math.IEEERemainder (a - b, 360)) < 0.01;

	/// <summary>The gesture of a sign: 1 a vertical swipe, 2 a horizontal swipe, 3 a tap.</summary>
	static void Gesture (int form)
	{
		if (form == 1) {
			Scenes.TouchScreen (100, 100, 100, 300, 0.2f);
		} else if (form == 2) {
			Scenes.TouchScreen (100, 100, 300, 100, 0.2f);
		} else {
			// A tap holds for zero seconds: one Began and one Ended frame at the same point.
			Scenes.TouchScreen (100, 100, 100, 100, 0f);
		}
	}

	/// <summary>Starts a level whose MonsterManager has spawned once and spawns no more.</summary>
	static ScoreLife StartLevel (string level, int timeLevel2)
	{
		Scenes.Start (level);
		// Set before the first frame, when the manager starts: 0 makes the first creature a
		// two-sign one, 100 a one-sign one.
		Find<MonsterManager> ("MonsterManager").TimeLevel2 = timeLevel2;
		Engine.Frame (Scenes.FrameLength);
		// Deactivating the manager drops its coroutines and skips its Update, so no more creatures
		// come.
		GameObject.Find ("MonsterManager").SetActive (false);
		return Find<ScoreLife> ("ScoreManager");
	}

	[Fact]
	public void MenuShowsItsSlidesInTurnThenOpensLevel1 ()
	{
		Scenes.Start ("Menu");
		// The waits add up: Slide1 at 1.9 s, Slide2 at 4.9, Slide3 at 7.9, Slide4 at 12.9, Slide1
		// again at 13.4, and Level1 loaded by 13.6.
		foreach ((float seconds, string slide) in new[] { (1.9f, "Slide1"), (3f, "Slide2"), (3f, "Slide3"), (5f, "Slide4"), (0.5f, "Slide1") }) {
			Scenes.Wait (seconds);
			Assert.Equal (new[] { slide }, Engine.Objects.Where (o => o.name.StartsWith ("Slide") && o.activeSelf).Select (o => o.name));
		}
		Assert.Equal (0, Application.loadedLevel);
		Scenes.Wait (0.2f);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void MonsterManagerSpawnsOnItsCooldownFasterAtEachStepAndTwoSignCreaturesLater ()
	{
		Scenes.Start ("Level1");
		MonsterManager manager = Find<MonsterManager> ("MonsterManager");
		// Enough lives that creatures reaching the door cannot end the level during the thirty
		// seconds checked.
		Find<ScoreLife> ("ScoreManager").Life = 100;
		Engine.Frame (Scenes.FrameLength);
		NavMeshAgent first = Assert.Single (All<NavMeshAgent> ());
		Assert.InRange (first.transform.position.x, -6f, 6f);
		Assert.InRange (first.transform.position.z, 20f, 30f);
		Assert.Contains (first.speed, new[] { 3f, 4f });
		// With the first frame this is about 3.92 s, just short of the four-second cooldown.
		Scenes.Wait (3.9f);
		Assert.Single (All<MonsterAgent> ());
		Scenes.Wait (0.2f);
		Assert.Equal (2, All<MonsterAgent> ().Count);
		Scenes.Wait (6f);
		// About 10.1 s in, each value has stepped once: 2 + 0.5, 4 − 0.25, 10 + 10.
		Assert.Equal ((2.5f, 3.75f, 20), (manager.TimeSpeed, manager.CoolDown, manager.TimePalier));
		Assert.Empty (All<MonsterAgentLevel2> ());
		Scenes.Wait (20f);
		Assert.NotEmpty (All<MonsterAgentLevel2> ());
	}

	[Fact]
	public void EveryKindOfCreatureAtTheDoorCostsALifeAndEmptiesAHeart ()
	{
		Scenes.Start ("Level2");
		Find<MonsterManager> ("MonsterManager").TimeLevel2 = 0;
		Find<BossManager> ("BossManager").CoolDown = 0f;
		Until (() => All<BossAgent> ().Count == 1);
		GameObject.Find ("MonsterManager").SetActive (false);
		GameObject.Find ("BossManager").SetActive (false);
		ScoreLife score = Find<ScoreLife> ("ScoreManager");
		Assert.Equal (3, All<NavMeshAgent> ().Count);
		HashSet<GameObject> runs = new HashSet<GameObject> ();
		Until (() => {
			// FX_Run effects vanish after a second, so they are gathered every frame; each walker
			// reaching the door leaves one.
			runs.UnionWith (Engine.Objects.Where (o => o.name == "FX_Run"));
			return All<NavMeshAgent> ().Count == 0;
		});
		Assert.Equal (3, runs.Count);
		Assert.Equal (0, score.Life);
		Assert.Equal (0, score.Score);
		Assert.All (new[] { "Heart1", "Heart2", "Heart3" }, h => Assert.Equal ("HeartLess", Find<SpriteRenderer> (h).sprite.name));
	}

	[Fact]
	public void OneSignCreatureFallsToItsOwnGestureOnly ()
	{
		HashSet<int> forms = new HashSet<int> ();
		// The form is random, so rounds repeat, up to 40, until all three are seen.
		for (int round = 0; round < 40 && forms.Count < 3; round++) {
			ScoreLife score = StartLevel ("Level1", 100);
			MonsterAgent creature = Assert.Single (All<MonsterAgent> ());
			forms.Add (creature.MyForm);
			Assert.Equal (new[] { new[] { "TrailV", "TrailH", "Point" }[creature.MyForm - 1] },
				creature.ListForm.Cast<Transform> ().Where (s => s.gameObject.activeSelf).Select (s => s.gameObject.name));
			// MyForm % 3 + 1 is always another form (1→2, 2→3, 3→1) and must leave the creature
			// standing.
			Gesture (creature.MyForm % 3 + 1);
			Assert.Contains (creature.gameObject, Engine.Objects);
			Gesture (creature.MyForm);
			Assert.DoesNotContain (creature.gameObject, Engine.Objects);
			// One capture of 10 is one of MobToCapture's 20, so the bar reads 0.05.
			Assert.Equal ((10, 0.05f), (score.Score, score.BarScore.fillAmount));
			Assert.NotNull (GameObject.Find ("CaptureFx"));
		}
		Assert.Equal (3, forms.Count);
	}

	[Fact]
	public void TwoSignCreatureLosesItsFirstSignThenFallsToTheSecond ()
	{
		HashSet<int> firsts = new HashSet<int> (), seconds = new HashSet<int> ();
		for (int round = 0; round < 40 && firsts.Count + seconds.Count < 6; round++) {
			ScoreLife score = StartLevel ("Level1", 0);
			MonsterAgentLevel2 creature = Assert.Single (All<MonsterAgentLevel2> ());
			firsts.Add (creature.MyForm);
			seconds.Add (creature.MyForm2);
			// The second sign's gesture does nothing while the first stands; skipped when both
			// match, since it would then take the first.
			if (creature.MyForm2 != creature.MyForm) {
				Gesture (creature.MyForm2);
				Assert.False (creature.Form1Out);
			}
			Gesture (creature.MyForm);
			Assert.True (creature.Form1Out);
			Assert.All (creature.ListForm.Cast<Transform> (), s => Assert.False (s.gameObject.activeSelf));
			Assert.Contains (creature.gameObject, Engine.Objects);
			int before = score.Score;
			Gesture (creature.MyForm2);
			Assert.DoesNotContain (creature.gameObject, Engine.Objects);
			Assert.Equal (before + 20, score.Score);
		}
		Assert.Equal (6, firsts.Count + seconds.Count);
	}

	[Fact]
	public void BossComesAfterCoolDownAndFallsAfterLifeTaps ()
	{
		Scenes.Start ("Level2");
		GameObject.Find ("MonsterManager").SetActive (false);
		ScoreLife score = Find<ScoreLife> ("ScoreManager");
		// With the boss CoolDown of 15, there is no boss at 14.9 s and one at 15.1 s.
		Scenes.Wait (14.9f);
		Assert.Empty (All<BossAgent> ());
		Scenes.Wait (0.2f);
		BossAgent boss = Assert.Single (All<BossAgent> ());
		// Four taps take life from 5 to 1, each leaving an FX_Hit.
		for (int i = 0; i < 4; i++) {
			Gesture (3);
		}
		Assert.Equal (1, boss.life);
		Assert.NotNull (GameObject.Find ("FX_Hit"));
		Assert.Contains (boss.gameObject, Engine.Objects);
		Gesture (3);
		Assert.DoesNotContain (boss.gameObject, Engine.Objects);
		Assert.Equal (50, score.Score);
		Assert.NotNull (GameObject.Find ("FxBossExplosion"));
	}

	[Fact]
	public void BarFillsAfterMobToCaptureCapturesThenSavesTheLevelAndPlaysTheStar ()
	{
		ScoreLife score = StartLevel ("Level1", 100);
		for (int i = 0; i < 19; i++) {
			score.MobCaptured (10);
		}
		Assert.True (score.BarScore.fillAmount < 1f);
		Assert.False (PlayerPrefs.HasKey ("KeyLevel"));
		Assert.False (score.FeedStar.IsAlive (true));
		// The twentieth capture reaches MobToCapture: score 200, a full bar, KeyLevel saved as 1
		// and the star playing.
		score.MobCaptured (10);
		Assert.Equal ("200", score.ScoreText.text);
		Assert.Equal (1f, score.BarScore.fillAmount);
		Assert.Equal (1, PlayerPrefs.GetInt ("KeyLevel", 0));
		Assert.True (score.FeedStar.IsAlive (true));
	}

	[Fact]
	public void LosingEveryLifeStopsTimeAndShowsTheLoseScreen ()
	{
		Scenes.Start ("Level1");
		ScoreLife score = Find<ScoreLife> ("ScoreManager");
		Until (() => score.Life == 0);
		Assert.Equal (0f, Time.timeScale);
		Assert.Null (GameObject.Find ("ScreenButtonWin"));
		Assert.NotNull (GameObject.Find ("ScreenButtonLose"));
		// With timeScale 0, Frame adds zero to every clock, so another second of frames changes
		// nothing.
		float stopped = Time.timeSinceLevelLoad;
		Scenes.Wait (1f);
		Assert.Equal (stopped, Time.timeSinceLevelLoad);
	}

	[Fact]
	public void LosingWithAFullBarShowsTheWinScreenWithTheOldBestAndSavesTheNewOne ()
	{
		Scenes.Start ("Level1");
		// Set after Start, which clears saved values; MobToCapture 1 lets one capture fill the
		// bar.
		PlayerPrefs.SetInt ("ScoreMax", 5);
		ScoreLife score = Find<ScoreLife> ("ScoreManager");
		score.MobToCapture = 1;
		Engine.Frame (Scenes.FrameLength);
		Gesture (Assert.Single (All<MonsterAgent> ()).MyForm);
		Until (() => score.Life == 0);
		Assert.Null (GameObject.Find ("ScreenButtonLose"));
		Assert.NotNull (GameObject.Find ("ScreenButtonWin"));
		// The win screen shows the best saved before, 5, while ScoreMax now holds the new score.
		Assert.Equal ((score.Score.ToString (), "5"), (Find<Text> ("YourScore").text, Find<Text> ("BestScore").text));
		Assert.Equal (score.Score, PlayerPrefs.GetInt ("ScoreMax", 0));
	}

	[Fact]
	public void EndScreenButtonsLoadTheirScenesWithTimeRunning ()
	{
		Scenes.Start ("Level1");
		// Each press acts on the scene the last one loaded: Replay gives Level1, Nextlevel Level2,
		// and Menu, pressed in Level2, gives 0.
		foreach ((Action<NavigationMenu> press, int level) in new (Action<NavigationMenu>, int)[] { (n => n.Replay (), 1), (n => n.Nextlevel (), 2), (n => n.Menu (), 0) }) {
			Engine.Frame (Scenes.FrameLength);
			Time.timeScale = 0f;
			press (Find<NavigationMenu> ("NavigationMenu"));
			Engine.Frame (Scenes.FrameLength);
			Assert.Equal ((level, 1f), (Application.loadedLevel, Time.timeScale));
		}
	}

	[Fact]
	public void PlayerControllerLogsEachSwipeDirection ()
	{
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		StartLevel ("Level1", 100);
		// Mostly up (10, 300), mostly left (−300, −10), then an even diagonal (200, 200) that logs
		// nothing.
		Scenes.TouchScreen (100, 100, 110, 400, 0.2f);
		Scenes.TouchScreen (300, 100, 0, 90, 0.2f);
		Scenes.TouchScreen (100, 100, 300, 300, 0.2f);
		Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
		Assert.Equal ("up swipe\nleft swipe\n", log.ToString ().Replace ("\r", ""));
	}

	[Fact]
	public void EffectsRemoveThemselvesOnceTheyEnd ()
	{
		Scenes.Start ("Menu");
		GameObject run = Spawn ("Monster/FX_Run");
		GameObject hidden = Spawn ("Monster/FX_Run");
		hidden.GetComponent<CFX_AutoDestructShuriken> ().OnlyDeactivate = true;
		GameObject explosion = Spawn ("Monster/FxBossExplosion");
		// At 0.9 s all still play; by 1.6 s the one-second effects have ended, one removed and one
		// only deactivated, and the explosion keeps only Debris, gone by 2.6 s.
		Scenes.Wait (0.9f);
		Assert.True (run.activeSelf && hidden.activeSelf && explosion.transform.childCount == 2);
		Scenes.Wait (0.7f);
		Assert.DoesNotContain (run, Engine.Objects);
		Assert.Contains (hidden, Engine.Objects);
		Assert.False (hidden.activeSelf);
		Assert.Equal (1, explosion.transform.childCount);
		Scenes.Wait (1f);
		Assert.DoesNotContain (explosion, Engine.Objects);
	}

	[Fact]
	public void ShurikenThreadFixHoldsEmissionOneFrameThenRestartsEverySystem ()
	{
		Scenes.Start ("Menu");
		ParticleSystem[] systems = Spawn ("Monster/FxBossExplosion").transform.GetComponentsInChildren<ParticleSystem> ();
		Assert.All (systems, ps => Assert.False (ps.enableEmission));
		// Had the systems run since spawning, the one-second Flash would be dead after 1.4 s;
		// staying alive shows they restarted.
		Engine.Frame (0.9f);
		Assert.All (systems, ps => Assert.True (ps.enableEmission));
		Engine.Frame (0.5f);
		Assert.All (systems, ps => Assert.True (ps.IsAlive (false)));
	}

	[Fact]
	public void AutoRotatesTurnAboutOwnOrWorldAxesAndRandomDirPicksAFacing ()
	{
		Scenes.Start ("Menu");
		Transform own = new GameObject ("own").transform, world = new GameObject ("world").transform;
		// Both start tilted 30° about X; a second at 90° a second about Y turns own about its own
		// axis and world about the world's.
		own.eulerAngles = world.eulerAngles = new Vector3 (30f, 0f, 0f);
		own.gameObject.AddComponent<CFX2_AutoRotate> ().speed = new Vector3 (0f, 90f, 0f);
		world.gameObject.AddComponent<MC_AutoRotate> ().rotation = new Vector3 (0f, 90f, 0f);
		Engine.Frame (1f);
		Assert.Equal (new[] { 0f, 90f, 30f }, new[] { own.eulerAngles.x, own.eulerAngles.y, own.eulerAngles.z }, Angle);
		Assert.Equal (new[] { 30f, 90f, 0f }, new[] { world.eulerAngles.x, world.eulerAngles.y, world.eulerAngles.z }, Angle);
		float[] facings = Enumerable.Range (0, 5).Select (i => Spawn ("Monster/FX_Hit").transform.eulerAngles.y).ToArray ();
		Assert.True (facings.Distinct ().Count () > 1);
	}

	[Fact]
	public void MenuCameraOrbitsItsCentreWhileRotating ()
	{
		Scenes.Start ("Menu");
		Transform camera = GameObject.Find ("Main Camera").transform;
		// Three seconds take the camera a quarter turn about the origin, from (0, 2, −10) to (−10,
		// 2, 0).
		Engine.Frame (3f);
		Assert.Equal (new[] { -10f, 2f, 0f }, new[] { camera.position.x, camera.position.y, camera.position.z }, (a, b) => Math.Abs (a - b) < 0.01f);
		CFX_Demo_RotateCamera.rotating = false;
		Engine.Frame (1f);
		// The flag is static, so it is restored before the assertion to keep it from reaching
		// later tests.
		CFX_Demo_RotateCamera.rotating = true;
		Assert.Equal (-10f, camera.position.x, 0.01f);
	}
}
