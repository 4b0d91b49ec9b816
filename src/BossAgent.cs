/*
 * Boss enemy that walks a nav mesh agent toward the object named Door and loses one life each time
 * a touch ends anywhere on screen. OnEnable finds the door and sets the destination, then looks up
 * the audio sources, camera position and ScoreLife by object name; Update needs SL and AudioRun
 * from that step. Each frame the boss either reaches the door, reports MobPass and removes itself,
 * or takes touch damage, calling Death and MobCaptured once life reaches zero.
 */
using UnityEngine;

public class BossAgent : MonoBehaviour {

	//Find Door
	public NavMeshAgent nav;
	public GameObject Door;
	private Vector3 DoorPosition;	
	public GameObject Fx;
	public  AudioSource Audio;
	public  AudioSource AudioRun;
	public GameObject Audio_source;
	public  AudioSource AudioHit;
	public Vector3 CameraPosition;
	public  GameObject Score;
	public  ScoreLife SL;
	public int ScoreMob;

	public float timetouch;
	public GameObject MainCamera;

	public int life;

	public  Transform fxsp1;
	public  Transform fxsp2;
	public  Transform fxsp3;




	void OnEnable () {
	
		destination ();

		GetCameraAndScore ();
	}

	void GetCameraAndScore(){

		Audio_source= GameObject.Find ("Audio");
		Audio = Audio_source.GetComponent<AudioSource>();
		AudioRun = GameObject.Find ("AudioRun").GetComponent<AudioSource>();
		MainCamera = GameObject.Find ("Main Camera"); 
		CameraPosition = MainCamera.transform.position;
		Score = GameObject.Find ("ScoreManager");
		SL = Score.GetComponent<ScoreLife> ();
	}
	
	void destination() {

		Door = GameObject.Find("Door");
		DoorPosition = Door.transform.position;                 
		transform.LookAt (Door.transform);
		nav.destination = DoorPosition; 			
		
	}
			
	void Update () {

		// Within 1 unit of the door the boss counts as escaped. The return stops degat from
		// running on this frame, because Destroy only takes effect at the end of the frame.
		if (Vector3.Distance(gameObject.transform.position, DoorPosition) < 1f) {
			SL.MobPass();
			Fx = Instantiate(Resources.Load("Monster/FX_Run", typeof(GameObject)))as GameObject;
			Fx.transform.position = transform.position;
			AudioRun.Play();
			Destroy(gameObject);  
			return;
		}

		degat ();
	}

	void Death(){

		Fx = Instantiate(Resources.Load("Monster/FxBossExplosion", typeof(GameObject)))as GameObject;
		Fx.transform.position = transform.position;
		Audio.Play();
		SL.MobCaptured (ScoreMob);
		Destroy(gameObject);
	}

	void degat()
	{

		// Only the first touch is read, and it counts once, on the frame it ends.
		if (Input.touchCount > 0)
			if (Input.GetTouch (0).phase == TouchPhase.Ended) 
			{
				life = life -1 ;

				AudioHit.Play();
				// Integer Random.Range excludes the upper bound, so rd is 1, 2 or 3 and picks one
				// of the three hit effect points.
				int rd = Random.Range(1, 4);
				switch(rd)
				{
				case 1:
					Fx = Instantiate(Resources.Load("Monster/FX_Hit", typeof(GameObject)))as GameObject;
					Fx.transform.position = fxsp1.position;
					break;
				case 2:
					Fx = Instantiate(Resources.Load("Monster/FX_Hit", typeof(GameObject)))as GameObject;
					Fx.transform.position = fxsp2.position;
					break;
				case 3:
					Fx = Instantiate(Resources.Load("Monster/FX_Hit", typeof(GameObject)))as GameObject;
					Fx.transform.position = fxsp3.position;
					break;
				}


				if(life <= 0)
				{
				
					Death();
				}	
			
			}
	}
	
	
}
