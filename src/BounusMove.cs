/*
 * Moves a falling bonus down at Speed units per second only while playing, and destroys it once
 * the game is lost.
 */
using UnityEngine;

public class BounusMove : MonoBehaviour {
	public float Speed;
	// Update is Called once per Frame
	void Update ()
	{
		if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing) 
		{
			transform.Translate (Vector3.down * Time.deltaTime * Speed); 

		}
		if (GameManager.Instance.CurrentGameState == GameManager.GameState.Lose) 
		{
			Destroy (gameObject);
		}
	}
}
