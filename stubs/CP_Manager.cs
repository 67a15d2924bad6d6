/*
 * Stand-in for the cross-promotion service's manager. No service is reached: its first instance
 * becomes Instance and lives on across scene loads, and each post logs what it would send.
 */
using UnityEngine;

public class CP_Manager : MonoBehaviour
{
    public static CP_Manager Instance { get; private set; }

    void Awake()
    {
        if (Instance != null)
            return;
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CloseCrosspromotion() => Debug.Log("Cross-promotion closed");

    public void PostFailLevel() => Debug.Log("Cross-promotion post: level failed");

    public void PostLevelUp() => Debug.Log("Cross-promotion post: level up");

    public void PostBoosterClick(string booster) => Debug.Log("Cross-promotion post: booster " + booster);
}
