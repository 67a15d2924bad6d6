/*
 * Removes its game object once the game state becomes Won, checked every frame.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Won)
        {
            Destroy(gameObject);
        }
    }

}
