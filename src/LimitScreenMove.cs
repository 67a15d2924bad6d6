/*
 * At start, fits the walls to the main orthographic camera's view: left and right walls sit just
 * outside the visible width, and the top block sits at 65% of half the view height.
 */
using UnityEngine;

public class LimitScreenMove : MonoBehaviour {
	[SerializeField] Transform _leftSide;
	[SerializeField] Transform _rightSide;
	[SerializeField] Transform _topBlock;
	// Use this for initialization
	void Start () {
		double camHight = Camera.main.orthographicSize * 2.0;
		// Width follows the aspect ratio: with size 5 on a 1080x1920 screen, height is 10 and
		// width is 5.625, so the walls centre at ±(2.8125 + half the collider width).
		double camWidth = camHight * Screen.width / Screen.height;
		float sizeSide = _leftSide.GetComponent<BoxCollider2D>().size.x;
		_leftSide.position = new Vector2(((float)-camWidth / 2) - sizeSide / 2,_leftSide.position.y);
		_rightSide.position = new Vector3(((float)camWidth/2) + sizeSide/2, _rightSide.position.y);
		_topBlock.position = new Vector3 (0,((float)(camHight * 0.65f) / 2) + sizeSide / 2);
		Debug.Log (_rightSide.position + "  " + _leftSide.position);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
