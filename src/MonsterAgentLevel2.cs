/*
 * Runs one spawned creature that walks to the object named "Door" and has to be cleared with two
 * gestures, one after the other. On enable it points its NavMeshAgent at the door, picks a random
 * gesture for each of its two form holders, and caches the audio, camera and score objects it
 * finds by name. Each frame the creature either escapes at the door, which costs a life through
 * ScoreLife, or the code reads the first touch. A matching gesture hides the first form, and a
 * later gesture that matches the second form captures the creature for ScoreMob points.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterAgentLevel2 : MonoBehaviour
{
	public NavMeshAgent nav;
	public GameObject Door;	
	private Vector3 DoorPosition;
	public int MyForm;
	public int MyForm2;
	public Transform ListForm;
	public Transform ListForm2;
	public bool Form1Out;
	public Vector2 firstPressPos;
	public Vector2 secondPressPos;
	public Vector2 currentSwipe;
	public GameObject Fx;
	public AudioSource Audio;	
	public GameObject MainCamera;
	public GameObject Audio_source;	
	public Vector3 CameraPosition;	
	public GameObject Score;
	public ScoreLife SL;
	public List<int> Forms = new List<int>();
	public int ScoreMob;
	public bool SwipH;
	public bool SwipV;
	public bool Point;
	public float timetouch;


	void OnEnable ()
	{		
		destination ();
		GetForm();
		GetCameraAndScore();
	}

	void GetCameraAndScore ()
	{
		Audio_source = GameObject.Find("Audio");		
		Audio = Audio_source.GetComponent<AudioSource> ();
		MainCamera = GameObject.Find ("Main Camera");
		CameraPosition = MainCamera.transform.position;
		Score = GameObject.Find ("ScoreManager");
		SL = Score.GetComponent<ScoreLife> ();
	}

	void destination()
	{
		Door = GameObject.Find ("Door");
		DoorPosition = Door.transform.position;
		// The door position is cached here once, and the escape check in Update reads it.
		transform.LookAt(Door.transform);
		nav.destination = DoorPosition;
	}

	void GetForm()
	{
		// Integer Random.Range excludes its upper bound, so MyForm is 1, 2 or 3. Form 1 keeps only
		// TrailV visible and needs a vertical swipe, 2 keeps TrailH and needs a horizontal swipe,
		// and 3 keeps Point and needs a tap.
		MyForm = Random.Range (1, 4);
		switch (MyForm) {
		case 1:
			foreach (Transform child in ListForm) {
				if (child.gameObject.name != "TrailV") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		case 2:
			foreach (Transform child in ListForm) {
				if (child.gameObject.name != "TrailH") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		case 3:
			foreach (Transform child in ListForm) {
				if (child.gameObject.name != "Point") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		}

		// The second holder draws its form independently, so both forms may ask for the same
		// gesture.
		MyForm2 = Random.Range (1, 4);
		switch (MyForm2) {
		case 1:
			foreach (Transform child in ListForm2) {
				if (child.gameObject.name != "TrailV") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		case 2:
			foreach (Transform child in ListForm2) {
				if (child.gameObject.name != "TrailH") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		case 3:
			foreach (Transform child in ListForm2) {
				if (child.gameObject.name != "Point") {
					child.gameObject.SetActive (false);
				}
			}
			break;
		}
	}	

	void Update()
	{
		// Reaching within one unit of the door counts as an escape; the creature is destroyed
		// here, and the gesture checks below are skipped so it cannot also be captured.
		if (Vector3.Distance (gameObject.transform.position, DoorPosition) < 1.0f) {			
			SL.MobPass ();
			Fx = Instantiate (Resources.Load ("Monster/FX_Run", typeof(GameObject))) as GameObject;
			Fx.transform.position = transform.position;
			Destroy (gameObject);
			return;
		}	
		Swipe ();
		Sign ();
	}

	void Death ()
	{
		Fx = Instantiate (Resources.Load ("Monster/CaptureFx", typeof(GameObject))) as GameObject;
		Fx.transform.position = transform.position;
		Audio.Play ();
		SL.MobCaptured (ScoreMob);
		Destroy (gameObject);

	}

	void Swipe ()
	{
		// Every live creature reads the same global touch, so one gesture is tested against all of
		// them in the same frame.
		if (Input.touches.Length > 0) {
			Touch t = Input.GetTouch (0);
			if (t.phase == TouchPhase.Began) {
				firstPressPos = new Vector2 (t.position.x, t.position.y);
			}
			if (t.phase == TouchPhase.Ended) {
				secondPressPos = new Vector2 (t.position.x, t.position.y);
				currentSwipe = new Vector3 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				// After normalizing, |x| < 0.5 means within 30 degrees of vertical and |y| < 0.5
				// within 30 degrees of horizontal. A diagonal such as (100, 100) becomes (0.707,
				// 0.707) and sets neither flag.
				currentSwipe.Normalize();

				//swipe upwards
				if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {					
					SwipV = true;
				}
				//swipe down
				if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {					
					SwipV = true;
				}
				//swipe left
				if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {					
					SwipH = true;
				}
				//swipe right
				if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {					
					SwipH = true;
				}

			}
		}


		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began) {
				timetouch = Time.timeSinceLevelLoad;
			}
			if (Input.touchCount > 0) {
				// A tap is a touch that ends no more than 0.1 s after it began. A quick straight
				// swipe therefore sets Point as well as a swipe flag, and then matches none of the
				// three forms.
				if (t.phase == TouchPhase.Ended && Time.timeSinceLevelLoad - timetouch <= 0.1f) {					
					Point =true;
				}
			}
		}

		// The second form is tested before the first one is cleared below, so the gesture that
		// clears the first form cannot also capture the creature.
		if (Form1Out == true) {
			switch (MyForm2) {
			case 1:				
				if (Point == false && SwipV == true) {					
					Death ();
				} 
				break;
			case 2:				
				if (Point == false && SwipH == true) {					
					Death ();
				} 
				break;
			case 3:				
				if (Point == true && SwipH == false && SwipV == false) {					
					Death ();
				} 
				break;
			}
				
		}		

		switch (MyForm) {
		case 1:						
			if (Point == false && SwipV == true) {				
				Form1Out = true;
				foreach (Transform child in ListForm) {
					child.gameObject.SetActive (false);
				}
			} 
			break;
		case 2:			
			if (Point == false && SwipH == true) {				
				Form1Out = true;
				foreach (Transform child in ListForm) {
					child.gameObject.SetActive (false);
				}
			} 
			break;
		case 3:			
			if (Point == true && SwipH == false && SwipV == false) {				
				Form1Out = true;
				foreach (Transform child in ListForm) {
					child.gameObject.SetActive (false);
				}
			} 
			break;
		}
		// The flags last only one frame, so a gesture counts only in the frame its touch ends.
		Point = false;
		SwipV = false;
		SwipH = false;
	}

	void Sign()
	{
		// Both holders turn toward the camera position cached on enable, not the camera's live
		// position.
		ListForm.LookAt (CameraPosition);
		ListForm2.LookAt (CameraPosition);
	}
}
