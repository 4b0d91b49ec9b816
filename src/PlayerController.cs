/*
 * Reads the first touch each frame and, when that touch ends, logs which of four directions the
 * swipe took. It uses the same direction rule as the creature's gesture test.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public Vector2 firstPressPos;
	public Vector2 secondPressPos;
	public Vector2 currentSwipe;
	public GameObject Trail;
	public Vector3 FingerPosition;
	public float Zcomponent;

	void Update ()
	{
		Swipe ();
		SwipeRenderer ();
	}

	void SwipeRenderer ()
	{
		if (Input.touchCount == 1) {
			
		}
	}

	public void Swipe ()
	{
		if (Input.touches.Length > 0) {
			Touch t = Input.GetTouch (0);
			if (t.phase == TouchPhase.Began) {
				firstPressPos = new Vector2 (t.position.x, t.position.y);
			}
			if (t.phase == TouchPhase.Ended) {
				secondPressPos = new Vector2 (t.position.x, t.position.y);
				currentSwipe = new Vector3 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				// After normalizing, a vertical swipe needs |x| < 0.5 and a horizontal one needs
				// |y| < 0.5, so diagonals near 45 degrees log nothing. firstPressPos keeps its
				// value from the last Began phase.
				currentSwipe.Normalize();

				//swipe upwards
				if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
					Debug.Log ("up swipe");
				}
				//swipe down
				if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
					Debug.Log ("down swipe");
				}
				//swipe left
				if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
					Debug.Log ("left swipe");
				}
				//swipe right
				if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
					Debug.Log ("right swipe");
				}
			}
		}
	}
}
