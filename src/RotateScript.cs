/*
 * Spins the object about its Z axis at speed degrees per second.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour
{
//скорость вращения
	public float speed;

	private void Start ()
	{
	}

	private void Update ()
	{
		transform.Rotate (new Vector3 (0, 0, speed * Time.deltaTime));
	}
}
