using UnityEngine;
//=========================================================
// MC_AutoRotate.cs
//=========================================================
public class MC_AutoRotate : MonoBehaviour
{
	public Vector3 rotation;
		
	void Update ()
	{
		// Space.World spins about world axes, whatever this object's own orientation.
		transform.Rotate(rotation * Time.deltaTime, Space.World);
	}
} // class
