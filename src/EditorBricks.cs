/*
 * Registers the first instance as the static Instance holding the brick sprite array; later
 * instances leave it unchanged.
 */
using UnityEngine;

public class EditorBricks : MonoBehaviour {
    public static EditorBricks Instance { get; set; }
    public Sprite[] bricks;

    void Start()
    {
        if (Instance != null)
        {
            return;
        }
        else
        {
            Instance = this;
        }
    }

	void Update () {
	
	}
}
