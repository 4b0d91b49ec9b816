// Plays the game on the Unity stand-in: builds scene 0, or the scene named, runs 60 frames to a
// second and reads commands, one a line, printing the screen as text after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Printed instead of the screen for any line that names no command or has arguments of the wrong
// count or kind.
const string Usage = "usage: wait S | touch X1 Y1 X2 Y2 S | click Replay|Nextlevel|Menu | quit";

Scenes.Start (args.Length > 0 ? args[0] : "Menu");
// This one frame lets every component of the new scene run Start, so the first print shows the
// scene as play begins.
Engine.Frame (Scenes.FrameLength);
Show ();
string line;
while ((line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	// Each word after the command becomes a number, or NaN where it is not one, so "touch 1 2 x 4
	// 5" has NaN third.
	float[] n = words.Skip (1).Select (w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray ();
	if (words.Length == 0) {
		continue;
	} else if (words[0] == "quit" && n.Length == 0) {
		break;
	} else if (n.Any (float.IsNaN) && words[0] != "click") {
		Console.WriteLine (Usage);
		continue;
	} else if (words[0] == "wait" && n.Length == 1) {
		Scenes.Wait (n[0]);
	} else if (words[0] == "touch" && n.Length == 5) {
		Scenes.TouchScreen (n[0], n[1], n[2], n[3], n[4]);
	} else if (words[0] == "click" && words.Length == 2 && words[1] is "Replay" or "Nextlevel" or "Menu") {
		Click (words[1]);
	} else {
		Console.WriteLine (Usage);
		continue;
	}
	// Only a command that ran prints the screen; a rejected line prints the usage alone.
	Show ();
}

// A button is pressed only while its end screen shows it.
static void Click (string button)
{
	// Find sees only active objects, and the buttons sit under the end screens, so a button is
	// found only while its screen is active.
	if (GameObject.Find (button) == null) {
		Console.WriteLine (button + " is not shown");
		return;
	}
	NavigationMenu navigation = GameObject.Find ("NavigationMenu").GetComponent<NavigationMenu> ();
	if (button == "Replay") {
		navigation.Replay ();
	} else if (button == "Nextlevel") {
		navigation.Nextlevel ();
	} else {
		navigation.Menu ();
	}
	// One frame loads the scene, the next starts it.
	Engine.Frame (Scenes.FrameLength);
	Engine.Frame (Scenes.FrameLength);
}

static void Show ()
{
	// The scene name is looked up by its place in build order, which Application.loadedLevel
	// holds.
	Console.WriteLine ($"== {Engine.Scenes[Application.loadedLevel].name}, {Time.timeSinceLevelLoad:0.00} s");
	GameObject door = GameObject.Find ("Door");
	// Only levels build a Door, so without one this is the menu, shown by its active slides.
	if (door == null) {
		Console.WriteLine ("slide: " + string.Join (" ", Engine.Objects.Where (o => o.name.StartsWith ("Slide") && o.activeSelf).Select (o => o.name)));
		return;
	}
	Console.WriteLine ("hearts: " + string.Join (" ", Enumerable.Range (1, 3).Where (i => GameObject.Find ("Heart" + i).GetComponent<SpriteRenderer> ().sprite.name == "Heart")));
	Console.WriteLine ($"score: {Text ("ScoreText")}  bar: {GameObject.Find ("BarScore").GetComponent<Image> ().fillAmount:0.00}");
	foreach (GameObject o in Engine.Objects.Where (o => o.GetComponent<NavMeshAgent> () != null)) {
		// Signs are the entries under each sign list, active in the hierarchy; the boss has no
		// such entries and prints its life instead.
		string signs = string.Join (" ", o.transform.Cast<Transform> ().SelectMany (list => list.Cast<Transform> ()).Where (s => s.gameObject.activeInHierarchy).Select (s => s.gameObject.name));
		BossAgent boss = o.GetComponent<BossAgent> ();
		Console.WriteLine ($"  {o.name}: {(boss != null ? "life " + boss.life : "signs " + signs)}, {Vector3.Distance (o.transform.position, door.transform.position):0.0} from the door");
	}
	if (GameObject.Find ("ScreenButtonWin") != null) {
		Console.WriteLine ($"WIN: your score {Text ("YourScore")}, best score {Text ("BestScore")} [Replay] [Nextlevel] [Menu]");
	}
	if (GameObject.Find ("ScreenButtonLose") != null) {
		Console.WriteLine ("LOSE [Replay] [Menu]");
	}
}

static string Text (string name)
{
	return GameObject.Find (name).GetComponent<Text> ().text;
}
