/*
 * Makes a score label rise and fade: it starts 0.2 units above its spawn point and moves toward a
 * point 1.5 units higher while its alpha drops each frame, then destroys itself.
 */
using UnityEngine;

public class TextScoreScript : MonoBehaviour
{
	private Vector3 targetPos;
	void Start ()
	{
		transform.position = new Vector3 (transform.position.x, transform.position.y + 0.2f, transform.position.z);
		targetPos = transform.position;
		targetPos.y += 1.5f;
	}

	void Update ()
	{
		// Movement and fading stop in any other game state.
		if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing || GameManager.Instance.CurrentGameState == GameManager.GameState.Won || GameManager.Instance.CurrentGameState == GameManager.GameState.Lose) {
			transform.position = Vector3.MoveTowards (transform.position, targetPos, 0.004f);
			Color c = GetComponent<TextMesh> ().color;
			c.a -= 0.01f;
			GetComponent<TextMesh> ().color = c;
			// At 0.01 alpha per frame, an opaque label fades out after 100 frames, long before it
			// covers 1.5 units at 0.004 per frame, which takes 375 frames.
			if (transform.position == targetPos || c.a <= 0) {
				Destroy (gameObject);
			}
		}
	}
} 
