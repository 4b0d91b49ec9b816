/*
 * Plays a timed slide sequence on start and then loads scene index 1.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public GameObject Slide1;
	public GameObject Slide2;
	public GameObject Slide3;
	public GameObject Slide4;
	// Use this for initialization
	void Start () {
		StartCoroutine(Delay ());
	
	}
	
	// Update is called once per frame
	void Update () {
		

	}


	/// <summary>
	/// Waits 2, 3, 3, 5 and 0.5 seconds, 13.5 in total. Slide1 is shown again for the last half
	/// second before the scene loads.
	/// </summary>
	IEnumerator Delay()
	{

		yield return new WaitForSeconds(2f);		
		Slide1.SetActive (false);
		Slide2.SetActive (true);
		yield return new WaitForSeconds(3f);		
		Slide2.SetActive (false);
		Slide3.SetActive (true);
		yield return new WaitForSeconds(3f);		
		Slide3.SetActive (false);
		Slide4.SetActive (true);
		yield return new WaitForSeconds(5f);		
		Slide1.SetActive (true);
		Slide4.SetActive (false);
		yield return new WaitForSeconds(0.5f);		
		Application.LoadLevel (1);
	}



}
