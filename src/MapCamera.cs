/*
 * Scrolls the main camera vertically on the level map by dragging one finger. The camera's Y is
 * restored from the "Camera" pref, which the map saves before starting a game. Dragging is ignored
 * while any of the four overlay panels is open. Each drag is measured from where the finger first
 * touched, then clamped between startMap and endMap.
 */
using UnityEngine;


/// <summary>
/// Камера перетаскивания.
/// </summary>
public class MapCamera : MonoBehaviour
{
    public float startMap;
    public float endMap;
    public float speed = 0.1F;


    Touch startTouch;
    Touch curTouch;
    private Vector2 _prevPosition;
    private Vector2 curPosition;

    private bool touched;

    private Vector3 currenPos;
    private Vector3 prevPos;
    private Camera cam;

    [SerializeField]
    private GameObject _playPanel;
    [SerializeField]
    private GameObject _settingsPanel;
    [SerializeField]
    private GameObject _iapPanel;
    [SerializeField]
    private GameObject _dailyBonusPanel;
    
	public void Awake ()
	{
        cam=Camera.main;
		// GetFloat returns 0 when the key was never saved. This restored value is only clamped
		// once a touch is handled.
		cam.transform.position=new Vector3(cam.transform.position.x,PlayerPrefs.GetFloat("Camera"),cam.transform.position.z);
		currenPos=cam.transform.position;
	}

	public void Update ()
	{
		// While a panel is open, touches belong to that panel, so the camera stays still.
		if (_dailyBonusPanel.active || _iapPanel.active || _playPanel.active || _settingsPanel.active)
			return ;
		HandleTouchInput ();
	}

    /// <summary>
    /// Проверки и перемещения камеры
    /// </summary>
    private void HandleTouchInput()
    {
        // Only a single finger scrolls; two or more touches are ignored.
        if (Input.touchCount == 1)
        {
            Touch myTouch = Input.GetTouch(0);
            // Saves the touch and the camera position at the start so each move is applied from
            // that origin rather than adding up.
            if (myTouch.phase == TouchPhase.Began)
            { 
                startTouch = Input.GetTouch(0);
                print(_prevPosition);
                prevPos = cam.transform.position;
            }
            else if (myTouch.phase == TouchPhase.Moved)
            {
                curPosition = myTouch.position;
                // The offset is the finger's travel times speed, reversed. Moving from y 500 to
                // 400 with speed 0.1 raises the camera by 10 units.
                currenPos = new Vector3(0, (startTouch.position - curPosition).y * speed, 0);
                cam.transform.position = currenPos + prevPos;
            }
        
            else if ( myTouch.phase == TouchPhase.Ended)
            {
                currenPos = cam.transform.position;
                
            }
            // Both bounds are enforced on every touch frame, so startMap should not exceed endMap.
            if (cam.transform.position.y < startMap)
            {
                cam.transform.position = new Vector3(cam.transform.position.x, startMap, cam.transform.position.z);
            }
            if (cam.transform.position.y > endMap)
            {
                cam.transform.position = new Vector3(cam.transform.position.x, endMap, cam.transform.position.z);
             
            }
        }
        

    }

    private void HandleMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _prevPosition = Input.mousePosition;
            prevPos = cam.transform.position;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 curPos = Input.mousePosition;
            currenPos = new Vector3(0, (_prevPosition - curPos).y * speed, 0);
            cam.transform.position = currenPos + prevPos;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            currenPos = cam.transform.position;
        }
        else
        {
            cam.transform.position = currenPos;
        }
        if (cam.transform.position.y < startMap)
        {
            cam.transform.position = new Vector3(cam.transform.position.x, startMap, cam.transform.position.z);
        }
        if (cam.transform.position.y > endMap)
        {
            cam.transform.position = new Vector3(cam.transform.position.x, endMap, cam.transform.position.z);

        }
    }
}
