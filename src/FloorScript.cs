/*
 * Forwards every collision with the floor to GameManager.FloorCollider.
 */
using UnityEngine;

public class FloorScript : MonoBehaviour {
    void OnCollisionEnter2D(Collision2D col)             
    {    
     GameManager.Instance.FloorCollider(col.gameObject);
    }
}
