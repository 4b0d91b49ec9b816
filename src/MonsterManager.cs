/*
 * Spawns creatures at random points inside a rectangle and makes the game harder as play time
 * grows. Whenever its cooldown flag is clear, a random prefab is created and placed, and a
 * coroutine clears the flag again after CoolDown seconds. After TimeLevel2, a second stream spawns
 * the _2 prefabs on its own flag and CoolDown2. Both streams write MsntrSpawned, which the model
 * choice sets and the next lines use at once.
 */
using UnityEngine;
using System.Collections;

public class MonsterManager : MonoBehaviour
{
	public Transform SpawnPoint;
	private bool CooldownMonster;	
	private float SpawnPointXmin;
	private float SpawnPointZmin;
	private float SpawnPointXmax;
	private float SpawnPointZmax;
	public Transform CoorXminZmax;
	public Transform CoorXmaxZmin;
	private Vector3 RandomV3;	
	public float MusiqueMultiplicator;
	public float TimeSpeed;
	public float SpeedIncrementation;
	public float CoolDown;
	public float CoolDownDecrementation;
	public int TimePalier;
	public int TimePallierIncrementation;	
	public int TimeLevel2;
	private bool CooldownMonster2;
	public Coroutine Delay2;
	public float CoolDown2;
	private GameObject MsntrSpawned;

	void Start ()
	{
		CooldownMonster = false;
		// The two corner transforms are opposite corners: one gives min X and max Z, the other max
		// X and min Z.
		SpawnPointXmin = CoorXminZmax.position.x;		
		SpawnPointXmax = CoorXmaxZmin.position.x;
		SpawnPointZmax = CoorXminZmax.position.z;
		SpawnPointZmin = CoorXmaxZmin.position.z;
	}

	void Update ()
	{		
		SpawnMonster ();
		CheckTime ();
	}

	void SpawnMonster ()
	{
		if (CooldownMonster == false) {
			CooldownMonster = true;
			ChooseModel();
			// Y is fixed at 0, and X and Z use the float Random.Range, so either bound can be hit.
			RandomV3 = new Vector3 (Random.Range (SpawnPointXmin, SpawnPointXmax), 0, Random.Range (SpawnPointZmin, SpawnPointZmax));
			MsntrSpawned.transform.position = RandomV3;
			RandomSpeed ();
			StartCoroutine (Delay ());
		}
	}

	void ChooseModel ()
	{
		int Model = Random.Range (1, 4);
		switch (Model) {
		case 1:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre1/Monster1", typeof(GameObject))) as GameObject;
			break;
		case 2:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre2/Monster2", typeof(GameObject))) as GameObject;
			break;
		case 3:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre3/Monster3", typeof(GameObject))) as GameObject;
			break;
		}
	}

	void RandomSpeed ()
	{
		// Integer Random.Range(1, 3) adds 1 or 2, so with TimeSpeed 4 the agent speed is 5 or 6.
		MsntrSpawned.GetComponent<NavMeshAgent> ().speed = TimeSpeed + Random.Range (1, 3);
	}

	IEnumerator Delay ()
	{
		yield return new WaitForSeconds (CoolDown);
		CooldownMonster = false;
	}

	void CheckTime ()
	{		
		// This advances one step per frame once play time passes TimePalier: the threshold moves
		// on, the base speed rises, and the cooldown shrinks while it is above 0.25. For example,
		// 1.0 with a step of 0.3 goes 1.0, 0.7, 0.4, 0.1 and then stops.
		if (Time.timeSinceLevelLoad > TimePalier) {		
			TimePalier = TimePalier + TimePallierIncrementation;
			TimeSpeed = TimeSpeed + SpeedIncrementation;
			if (CoolDown > 0.25f) {
				CoolDown = CoolDown - CoolDownDecrementation;
			}
		}
		if (Time.timeSinceLevelLoad > TimeLevel2) {
			SpawnLevel2 ();
		}
	}

	IEnumerator DelayLevel2 ()
	{
		yield return new WaitForSeconds (CoolDown2);
		CooldownMonster2 = false;
	}

	void SpawnLevel2 ()
	{
		if (CooldownMonster2 == false) {
			CooldownMonster2 = true;
			ChooseModel2 ();
			RandomV3 = new Vector3 (Random.Range (SpawnPointXmin, SpawnPointXmax), 0, Random.Range (SpawnPointZmin, SpawnPointZmax));
			MsntrSpawned.transform.position = RandomV3;
			RandomSpeed ();			
			Delay2 = StartCoroutine (DelayLevel2 ());
		}
	}

	void ChooseModel2 ()
	{
		int Model = Random.Range (1, 4);
		switch (Model) {
		case 1:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre1/Monster1_2", typeof(GameObject))) as GameObject;
			break;
		case 2:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre2/Monster2_2", typeof(GameObject))) as GameObject;
			break;
		case 3:
			MsntrSpawned = Instantiate (Resources.Load ("Monster/Monstre3/Monster3_2", typeof(GameObject))) as GameObject;
			break;
		}
	}
}
