using UnityEngine;

/// <summary>
/// Paddle скрипт.
/// </summary>
public class PaddleScript : MonoBehaviour
{
//Координта пола
	[SerializeField]
	private Transform _leftBlockTransform;
	[SerializeField]
	private Transform _rightBLockTransform;

//Скорость движения ()
	public float Speed = 15f;

//Размер по Х  уровня
	private float _scaleX;

//Стартообая координата
	private Vector3 _startPos;
	private Vector2 _leftFingerPos;
	private Vector2 _leftFingerLastPos;
	private Vector2 _leftFingerMovedBy;
	private double _slideMagnitudeX;
	private double _slideMagnitudeY;

	private Vector3 _pos;
	private Vector3 _lastMousePosition;


	private void Start ()
	{
//просчет размера по Х
		_scaleX = transform.localScale.x - 1;

//Стартовая позиция
		_startPos = transform.localPosition;
	}

	private void Update ()
	{
//Проверка на начало игры или паузу
		if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing || GameManager.Instance.CurrentGameState == GameManager.GameState.PlayingDefualt) {
            
//Дб. управление (мышка,клавиатура)
			MouseInput ();
			KeyboardInput ();
			TouchInput ();
		}
        
//Просчет границ(что бы падло внутри было)

		_scaleX = transform.localScale.x;
		float posX = Mathf.Clamp (transform.position.x, _leftBlockTransform.position.x + _scaleX - ((_scaleX - 1) / 2), _rightBLockTransform.position.x - _scaleX + ((_scaleX - 1) / 2));

		transform.position = new Vector3 (posX, _startPos.y, transform.position.z);
	}

	//Мышка
	private void MouseInput ()
	{
//Only a moved mouse places the paddle, so keyboard steering adds up
		if (Input.mousePosition == _lastMousePosition)
			return;
		_lastMousePosition = Input.mousePosition;
		Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, 0, 10));
		transform.position = new Vector3 (pos.x, 0, 0);
	}

//Тач
	private void TouchInput ()
	{
		if (Input.touchCount > 0) {
			Touch curTouch = Input.GetTouch (0);
			if ((curTouch.phase == TouchPhase.Moved) || (curTouch.phase == TouchPhase.Stationary)) {
				Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (curTouch.position.x, 0, 10));
				transform.position = new Vector3 (pos.x, 0, 0);
			}
		}
	}

//клавиатура
	private void KeyboardInput ()
	{
		float hAxis = Input.GetAxis ("Horizontal");
		
		if (hAxis != 0) {
			if (hAxis > 0.4) {
				hAxis = 0.5f;
			} else if (hAxis < -0.3) {
				hAxis = -0.5f;
			}
			transform.Translate (new Vector2 (hAxis * Speed * Time.deltaTime, 0));
		}
	}

//колизия с брендов
	private void OnCollisionEnter2D (Collision2D other)
	{
		GameManager.Instance.PaddleCollider (other.gameObject);
	}

//колизия с трогером
	private void OnTriggerEnter2D (Collider2D other)
	{
		GameManager.Instance.PaddleCollider (other.gameObject);
	}
}
