/*
 * Shows the logo for _time seconds only when AdManager.Instance is still null at Awake, so once
 * the persistent ad singleton exists, the logo hides immediately.
 */
using UnityEngine;
using System.Collections;

public class LogoScript : MonoBehaviour {
    [SerializeField]
    private float _time = 2f;
    void Awake()
    {
        if (AdManager.Instance==null)
        {
            StartCoroutine(DelayLogo(_time));
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator DelayLogo(float time)
    {
        this.gameObject.SetActive(true);
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }
}
