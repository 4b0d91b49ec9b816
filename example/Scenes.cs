// The part that Unity's editor and player do for the game: its scenes and prefabs, built in code in
// their plainest working form (blank placeholders for the art), and frames that carry touches.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and prefab as a builder that Engine runs when a scene loads or a prefab is
/// instantiated, and runs frames with or without a finger down.
/// </summary>
public static class Scenes
{
	public const float FrameLength = 1f / 60f;

	/// <summary>Registers the scenes in build order and the prefabs, and starts the named scene.</summary>
	public static void Start (string scene)
	{
		// Clearing first lets Start run again, as each test does, without doubling entries; this
		// order fixes the indices Menu 0, Level1 1 and Level2 2.
		Engine.Scenes.Clear ();
		Engine.Scenes.Add (("Menu", Menu));
		Engine.Scenes.Add (("Level1", () => Level ("Level1", false)));
		Engine.Scenes.Add (("Level2", () => Level ("Level2", true)));
		for (int i = 1; i <= 3; i++) {
			string model = "Monster" + i;
			// The builder captures model, declared inside the loop, so each of the six prefabs
			// builds its own name.
			Engine.Prefabs["Monster/Monstre" + i + "/" + model] = () => Creature (model, false);
			Engine.Prefabs["Monster/Monstre" + i + "/" + model + "_2"] = () => Creature (model + "_2", true);
		}
		Engine.Prefabs["Monster/Boss"] = Boss;
		Engine.Prefabs["Monster/FX_Run"] = () => Effect ("FX_Run", null);
		Engine.Prefabs["Monster/CaptureFx"] = () => Effect ("CaptureFx", null).AddComponent<CFX2_AutoRotate> ().gameObject;
		Engine.Prefabs["Monster/FX_Hit"] = () => Effect ("FX_Hit", null).AddComponent<CFX_Demo_RandomDir> ().gameObject;
		Engine.Prefabs["Monster/FxBossExplosion"] = Explosion;
		Engine.Start (scene);
	}

	/// <summary>Runs that many seconds of frames with no touch.</summary>
	public static void Wait (float seconds)
	{
		// Seconds round to whole frames: 0.2 s is 12 frames, and zero or less runs none.
		for (int i = (int)Math.Round (seconds / FrameLength); i > 0; i--) {
			Engine.Frame (FrameLength);
		}
	}

	/// <summary>Puts one finger down at (x1, y1), holds it that many seconds and lifts it at (x2, y2).</summary>
	public static void TouchScreen (float x1, float y1, float x2, float y2, float seconds)
	{
		// A touch of s seconds takes round(s × 60) + 2 frames: a Began at the start point, the
		// Moved frames and an Ended at the end point; 0 s gives a two-frame tap.
		Engine.Frame (FrameLength, Finger (x1, y1, TouchPhase.Began));
		for (int i = (int)Math.Round (seconds / FrameLength); i > 0; i--) {
			Engine.Frame (FrameLength, Finger (x2, y2, TouchPhase.Moved));
		}
		Engine.Frame (FrameLength, Finger (x2, y2, TouchPhase.Ended));
	}

	static Touch Finger (float x, float y, TouchPhase phase)
	{
		return new Touch { position = new Vector2 (x, y), phase = phase };
	}

	/// <summary>
	/// The parent is set before the position, so x and z stay world coordinates even under a
	/// parent.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0f, float z = 0f)
	{
		GameObject o = new GameObject (name);
		o.transform.parent = parent;
		o.transform.position = new Vector3 (x, 0f, z);
		return o;
	}

	static T Make<T> (string name, Transform parent = null) where T : Component, new ()
	{
		return Make (name, parent).AddComponent<T> ();
	}

	/// <summary>
	/// Only Slide1 starts active; the camera at (0, 2, -10) turns around the menu object at the
	/// origin.
	/// </summary>
	static void Menu ()
	{
		MainMenu menu = Make<MainMenu> ("MainMenu");
		menu.Slide1 = Make ("Slide1");
		menu.Slide2 = Make ("Slide2");
		menu.Slide3 = Make ("Slide3");
		menu.Slide4 = Make ("Slide4");
		menu.Slide2.SetActive (false);
		menu.Slide3.SetActive (false);
		menu.Slide4.SetActive (false);
		CFX_Demo_RotateCamera camera = Make<CFX_Demo_RotateCamera> ("Main Camera");
		camera.transform.position = new Vector3 (0f, 2f, -10f);
		camera.rotationCenter = menu.transform;
	}

	static void Level (string name, bool boss)
	{
		Make ("Door");
		Make<AudioSource> ("Audio");
		Make<AudioSource> ("AudioRun");
		Make<PlayerController> ("Main Camera").transform.position = new Vector3 (0f, 10f, -5f);
		// The three hearts share one sprite named Heart, the name that the screen print and tests
		// compare.
		Sprite heart = new Sprite { name = "Heart" };
		for (int i = 1; i <= 3; i++) {
			Make<SpriteRenderer> ("Heart" + i).sprite = heart;
		}
		Make<Text> ("ScoreText").text = "0";
		// Both end screens hold buttons of the same names, so a lookup by name finds the one under
		// whichever screen is active.
		Transform win = Make ("ScreenButtonWin").transform;
		Make<Text> ("YourScore", win);
		Make<Text> ("BestScore", win);
		Make ("Replay", win);
		Make ("Nextlevel", win);
		Make ("Menu", win);
		Transform lose = Make ("ScreenButtonLose").transform;
		Make ("Replay", lose);
		Make ("Menu", lose);
		NavigationMenu navigation = Make<NavigationMenu> ("NavigationMenu");
		navigation.LevelName = name;
		navigation.NextlevelName = "Level2";

		ScoreLife score = Make<ScoreLife> ("ScoreManager");
		score.Life = 3;
		score.MobToCapture = 20;
		score.HeartLess = new Sprite { name = "HeartLess" };
		score.BarScore = Make<Image> ("BarScore");
		score.FeedStar = Make<ParticleSystem> ("FeedStar");
		score.FeedStar.playOnAwake = false;
		score.FeedStar.gameObject.AddComponent<MC_AutoRotate> ().rotation = new Vector3 (0f, 90f, 0f);

		MonsterManager monsters = Make<MonsterManager> ("MonsterManager");
		monsters.CoorXminZmax = Make ("CoorXminZmax", null, -6f, 30f).transform;
		monsters.CoorXmaxZmin = Make ("CoorXmaxZmin", null, 6f, 20f).transform;
		// Tests show these stepping: ten seconds in, TimeSpeed is 2.5, CoolDown 3.75 and
		// TimePalier 20.
		monsters.TimeSpeed = 2f;
		monsters.SpeedIncrementation = 0.5f;
		monsters.CoolDown = 4f;
		monsters.CoolDownDecrementation = 0.25f;
		monsters.TimePalier = 10;
		monsters.TimePallierIncrementation = 10;
		monsters.TimeLevel2 = 30;
		monsters.CoolDown2 = 6f;
		// Only Level2 gets a boss, spawned in a narrower, farther box than creatures: x -3 to 3, z
		// 35 to 40.
		if (boss) {
			BossManager bosses = Make<BossManager> ("BossManager");
			bosses.CoorXminZmax = Make ("BossXminZmax", null, -3f, 40f).transform;
			bosses.CoorXmaxZmin = Make ("BossXmaxZmin", null, 3f, 35f).transform;
			bosses.CoolDown = 15f;
		}
	}

	/// <summary>
	/// Every creature carries a NavMeshAgent, which is how the screen print and tests pick
	/// creatures out; two-sign ones score 20, one-sign ones 10.
	/// </summary>
	static GameObject Creature (string name, bool twoSigns)
	{
		GameObject o = Make (name);
		NavMeshAgent nav = o.AddComponent<NavMeshAgent> ();
		if (twoSigns) {
			MonsterAgentLevel2 agent = o.AddComponent<MonsterAgentLevel2> ();
			agent.nav = nav;
			agent.ScoreMob = 20;
			agent.ListForm = Signs ("ListForm", o);
			agent.ListForm2 = Signs ("ListForm2", o);
		} else {
			MonsterAgent agent = o.AddComponent<MonsterAgent> ();
			agent.nav = nav;
			agent.ScoreMob = 10;
			agent.ListForm = Signs ("ListForm", o);
		}
		return o;
	}

	static Transform Signs (string name, GameObject creature)
	{
		// The signs are made in this order, and tests map forms 1, 2 and 3 to TrailV, TrailH and
		// Point by index.
		Transform list = Make (name, creature.transform).transform;
		Make ("TrailV", list);
		Make ("TrailH", list);
		Make ("Point", list);
		return list;
	}

	static GameObject Boss ()
	{
		GameObject o = Make ("Boss");
		BossAgent boss = o.AddComponent<BossAgent> ();
		boss.nav = o.AddComponent<NavMeshAgent> ();
		// The boss walks at 1.5, slower than the agent's default 3.5, and falls after five hits.
		boss.nav.speed = 1.5f;
		boss.AudioHit = o.AddComponent<AudioSource> ();
		boss.life = 5;
		boss.ScoreMob = 50;
		boss.fxsp1 = Make ("fxsp1", o.transform, -1f, 0f).transform;
		boss.fxsp2 = Make ("fxsp2", o.transform, 0f, -1f).transform;
		boss.fxsp3 = Make ("fxsp3", o.transform, 1f, 0f).transform;
		return o;
	}

	static GameObject Effect (string name, Transform parent)
	{
		// Each effect plays on waking for the one-second default duration and, as a test shows, is
		// gone once it ends.
		GameObject o = Make<ParticleSystem> (name, parent).gameObject;
		o.AddComponent<CFX_AutoDestructShuriken> ();
		return o;
	}

	/// <summary>A container of two systems that restart together and leave it empty once they end.</summary>
	static GameObject Explosion ()
	{
		GameObject o = Make ("FxBossExplosion");
		o.AddComponent<CFX_AutodestructWhenNoChildren> ();
		o.AddComponent<CFX_ShurikenThreadFix> ();
		Effect ("Flash", o.transform);
		// Debris lasts two seconds against Flash's one, so the container keeps one child for a
		// second before emptying.
		Effect ("Debris", o.transform).GetComponent<ParticleSystem> ().duration = 2f;
		return o;
	}
}
