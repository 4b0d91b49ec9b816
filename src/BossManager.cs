/*
 * Spawns a Boss prefab at a random ground point inside a rectangle every CoolDown seconds. Delay
 * clears CooldownMonster after the wait, and the next Update spawns one boss and restarts Delay,
 * so at most one spawn happens per cooldown.
 */
using UnityEngine;
using System.Collections;

public class BossManager : MonoBehaviour {

	//SpawnControl
	public Transform SpawnPoint;
	bool CooldownMonster;
	float SpawnPointXmin;
	float SpawnPointZmin;
	float SpawnPointXmax;
	float SpawnPointZmax;
	public Transform CoorXminZmax;
	public Transform CoorXmaxZmin;
	Vector3 RandomV3;
	public float TimeSpeed;
	public float CoolDown;
	GameObject MsntrSpawned;
	
	
	

	void Start () 
	{
		CooldownMonster = true;		
		StartCoroutine (Delay ());
		// The X and Z bounds come from two corner transforms. With corners at x=-5, z=10 and x=5,
		// z=-10, a boss lands anywhere in x -5..5 and z -10..10, at height 0.
		SpawnPointXmin = CoorXminZmax.position.x;
		SpawnPointXmax =  CoorXmaxZmin.position.x;
		SpawnPointZmax = CoorXminZmax.position.z;
		SpawnPointZmin = CoorXmaxZmin.position.z;

	}
	
	
	
	void Update () 
	{
		SpawnMonster ();
	}
	
	void SpawnMonster () 
	{
		
		if (CooldownMonster == false) {
			
			CooldownMonster = true;						
			MsntrSpawned = Instantiate(Resources.Load("Monster/Boss" ,typeof(GameObject)))as GameObject;
			RandomV3 = new Vector3(Random.Range(SpawnPointXmin, SpawnPointXmax), 0, Random.Range(SpawnPointZmin, SpawnPointZmax));
			MsntrSpawned.transform.position = RandomV3;
			RandomSpeed();
			StartCoroutine (Delay ());
		}


	}
	
	void RandomSpeed()
	{
				
	}
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(CoolDown);		
		CooldownMonster = false;
	}	
}
