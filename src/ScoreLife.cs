/*
 * Tracks lives and score and runs the end-of-game screen. Each escape calls MobPass, which dims a
 * heart and, at zero lives, pauses time and opens the win or lose panel. Each capture calls
 * MobCaptured, which adds points and fills a progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLife : MonoBehaviour
{
	public int Life;
	public int Score;
	public GameObject Heart1;
	public GameObject Heart2;
	public GameObject Heart3;
	public Sprite HeartLess;
	public Text ScoreText;
	public GameObject ScreenButtonWin;
	public GameObject ScreenButtonLose;
	public int MobToCapture;
	private float pourcentbar;
	public float BarActual;
	public Image BarScore;
	public GameObject CercleIndicator;
	public Sprite Star;
	public ParticleSystem FeedStar;

	void Start ()
	{
		if (!PlayerPrefs.HasKey ("ScoreMax")) {
			PlayerPrefs.SetInt ("ScoreMax", 50);
		}

		Heart1 = GameObject.Find ("Heart1");
		Heart2 = GameObject.Find ("Heart2");
		Heart3 = GameObject.Find ("Heart3");
		ScreenButtonWin = GameObject.Find ("ScreenButtonWin");
		ScreenButtonWin.SetActive (false);
		ScreenButtonLose = GameObject.Find ("ScreenButtonLose");
		ScreenButtonLose.SetActive (false);

		ScoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();


		// Each capture adds 1/MobToCapture of the bar, so it is full after MobToCapture captures.
		pourcentbar = 1f / MobToCapture;
	}	

	public void MobPass ()
	{		
		Life = Life - 1;		
		// Time.timeScale 0 freezes the game, and the menu handlers set it back to 1 before loading
		// a scene.
		if (Life <= 0) {
			Time.timeScale = 0f;
			OpenWindow();
		}
		if (Life == 2) {
			Heart3.GetComponent<SpriteRenderer> ().sprite = HeartLess;
		} else if (Life == 1) {
			Heart2.GetComponent<SpriteRenderer> ().sprite = HeartLess;
		} else if (Life == 0) {
			Heart1.GetComponent<SpriteRenderer> ().sprite = HeartLess;
		}
	}

	public void MobCaptured (int i)
	{
		Score = Score + i;
		ScoreText.text = Score.ToString ();
		BarActual = BarActual + pourcentbar;
		BarScore.fillAmount = BarActual;
		// Image.fillAmount is clamped to 1, so every capture after the bar fills also passes this
		// test, storing the level index and playing the stars again.
		if (BarScore.fillAmount == 1) {
			PlayerPrefs.SetInt ("KeyLevel", Application.loadedLevel);		
			FeedStar.Play ();
		}
	}

	void OpenWindow ()
	{
		
		// A win means the bar was full when the lives ran out. BestScore shows the stored best
		// before it is raised, so a new record appears only on the next win.
		if (BarScore.fillAmount >= 1) {
			ScreenButtonWin.SetActive (true);
			GameObject scoree = GameObject.Find ("YourScore");
			scoree.GetComponent<Text>().text = Score.ToString ();
			scoree = GameObject.Find ("BestScore");
			scoree.GetComponent<Text> ().text = PlayerPrefs.GetInt ("ScoreMax", 50).ToString ();
			if (PlayerPrefs.GetInt ("ScoreMax", 0) < Score) { 
				PlayerPrefs.SetInt ("ScoreMax", Score);
			}

		} else {
			ScreenButtonLose.SetActive (true);
		}
	}
}
