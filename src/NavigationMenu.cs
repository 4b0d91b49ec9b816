/*
 * Button handlers that set Time.timeScale back to 1, undoing the game-over pause, then load a
 * scene by name or build index 0.
 */
using UnityEngine;

public class NavigationMenu : MonoBehaviour
{
	public string LevelName;
	public string NextlevelName;

	void Start ()
	{
	
	}

	public void Replay ()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel (LevelName);
	}

	public void Nextlevel ()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel (NextlevelName);
	}

	public void Menu ()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel (0);
	}
 
}
