/*
 * Enemy that walks a nav mesh agent to the object named Door and is captured only by the gesture
 * that matches a randomly chosen form. OnEnable sets the destination, picks the form and hides the
 * other sign children, then looks up audio, the camera position and ScoreLife by name. Each Update
 * either handles reaching the door or reads touch input in Swipe. Swipe sets the gesture flags,
 * calls Death on a match and clears the flags; Sign then turns the sign to face the camera.
 */
using UnityEngine;

public class MonsterAgent : MonoBehaviour {

	//Find Door
	public NavMeshAgent nav;
	public GameObject Door;
	private Vector3 DoorPosition;
	public int MyForm ;
	public Transform ListForm;	
	public Vector2 firstPressPos;   
	public Vector2 secondPressPos;
	public Vector2 currentSwipe;
	public GameObject Fx;
	public  AudioSource Audio;
	public  AudioSource AudioRun;
	public GameObject MainCamera;
	public GameObject Audio_source;
	public Vector3 CameraPosition;

	public  GameObject Score;
	public ScoreLife SL;
	public int ScoreMob;
	
	//Swipe
	public bool SwipH;
	public bool SwipV;
	public bool Point;


	public float timetouch;

	void OnEnable () {

		destination ();
		GetForm ();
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
	
	void GetForm () {
		// Form 1 keeps only the TrailV child and needs a vertical swipe, form 2 keeps TrailH and
		// needs a horizontal swipe, and form 3 keeps Point and needs a short tap. Random.Range(1,
		// 4) never yields 4.
		MyForm = Random.Range (1, 4);
		switch (MyForm) 
		{
		case 1:
				
			foreach(Transform child in ListForm)
			{
				if(child.gameObject.name != "TrailV"  )
				{
					child.gameObject.SetActive(false);
				}
			}  
			break;
		case 2:
			foreach(Transform child in ListForm)
			{
				if(child.gameObject.name != "TrailH" )
				{
					child.gameObject.SetActive(false);
				}
			}  
			break;
		case 3:
			foreach(Transform child in ListForm)
			{
				if(child.gameObject.name != "Point" )
				{
					child.gameObject.SetActive(false);
				}
			}  
			break;
			
		}
	}
		
	void Update () {

		// The return keeps Swipe from calling Death on the same frame, because Destroy only takes
		// effect at the end of it.
		if (Vector3.Distance(gameObject.transform.position, DoorPosition) < 1f) {
			SL.MobPass();
			Fx = Instantiate(Resources.Load("Monster/FX_Run", typeof(GameObject)))as GameObject;
			Fx.transform.position = transform.position;
			AudioRun.Play();
			Destroy(gameObject);  
			return;
		}

		//Swipe
		Swipe ();
		Sign ();
		
	}

	void Death(){

		Fx = Instantiate(Resources.Load("Monster/CaptureFx", typeof(GameObject)))as GameObject;
		Fx.transform.position = transform.position;
		Audio.Play();
		SL.MobCaptured (ScoreMob);
		Destroy(gameObject);
	}

	
	void Swipe(){

		
		if(Input.touches.Length > 0 ) 
		{
			Touch t = Input.GetTouch(0);         
			if( t.phase == TouchPhase.Began )          
			{                
				firstPressPos = new Vector2(t.position.x,t.position.y);            
			}            
			if(t.phase == TouchPhase.Ended)            
			{                
				secondPressPos = new Vector2(t.position.x,t.position.y);  
				currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);                
				// After normalising, a swipe counts as vertical when |x| < 0.5 and horizontal when
				// |y| < 0.5. A drag of (30, 100) gives about (0.29, 0.96) and sets SwipV, while an
				// exact diagonal sets neither. A tap with no movement normalises to zero and sets
				// no flag.
				currentSwipe.Normalize();  

				if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5 ) 
				{

					SwipV = true; 

				}
				if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5) 
				{

					SwipV = true; 
				}
				
				if (currentSwipe.x < 0  && currentSwipe.y > -0.5f && currentSwipe.y < 0.5) 
				{
					SwipH = true; 
				}
				if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5) 
				{
					SwipH = true; 

				}
				
				
			}         
		}
		
		
		//Point
		if (Input.touchCount > 0) 
		{ 
			
			if (Input.GetTouch (0).phase == TouchPhase.Began) 
			{
				timetouch = Time.timeSinceLevelLoad;

			}
			if (Input.touchCount > 0) 
			if (Input.GetTouch (0).phase == TouchPhase.Ended && MyForm ==3 && Time.timeSinceLevelLoad -timetouch <= 0.2f ) 
			{
					
				Point = true;
			}
			
		}
		switch (MyForm) 
		{
		case 1:
			if (Point == false && SwipV == true)
			{
				Death ();
			}
			break;
		case 2:
			if (Point == false  && SwipH == true)
			{
				Death ();
			}
			break;
		case 3:
			if (Point == true && SwipH == false && SwipV == false)
			{
				Death ();
			}
			break;	
		}
		
		
		// The flags last for one frame, so a gesture must match on the frame the touch ends.
		Point = false;
		SwipV = false;
		SwipH = false;
		
	}

	void Sign () {
		
		// Uses the camera position stored in OnEnable, not the camera's current position.
		ListForm.LookAt (CameraPosition);
		
		
	}
	
}
