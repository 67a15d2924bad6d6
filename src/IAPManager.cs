/*
 * Handles the gold shop and boosters. Buy passes a price tag to the matching UnityIAP purchase.
 * BuyFireball, BuyPaddle and BuyLimits each toggle a PlayerPrefs flag, paying or refunding gold
 * and showing or hiding the button's first child. GameManager reads these flags when a level
 * starts. When there is not enough gold, the store panel opens instead.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour {
    [SerializeField]
    private GameObject _IapStore;
    /// <summary>
    /// Cached copy of the saved gold, loaded in Start and changed only through UpdateGold.
    /// </summary>
    int _gold;
	// Use this for initialization
	void Start () {
        _gold = PlayerPrefs.GetInt("Gold");

    }

   
    public void OpenCloseIAP()
    {
        if (_IapStore.active)
        {
            _IapStore.gameObject.SetActive(false);
        }
        else
            _IapStore.gameObject.SetActive(true);
        
    }


    /// <summary>
    /// Strings other than the five listed do nothing.
    /// </summary>
    public void Buy(string price)
    {
        switch(price)
        {
            case "12":
                UnityIAP.Instance.Buy12Gold();
                break;
            case "39":
                UnityIAP.Instance.Buy39Gold();
                break;
            case "125":
                UnityIAP.Instance.Buy125Gold();
                break;
            case "250":
                UnityIAP.Instance.Buy250Gold();
                break;
            case "720":
                UnityIAP.Instance.Buy720Gold();
                break;
        }

    }

    /// <summary>
    /// Costs 6 gold; pressing again while the flag is 1 cancels it and refunds the 6. GameManager
    /// clears the flag when the ball is launched.
    /// </summary>
    public void BuyFireball(GameObject btn)
    {

        if (PlayerPrefs.GetInt("Fireball") == 0)
        {
            if (PlayerPrefs.GetInt("Gold") >= 6)
            {
                btn.transform.GetChild(0).gameObject.SetActive(true);
                PlayerPrefs.SetInt("Fireball", 1);
                UpdateGold(-6);
                if (CP_Manager.Instance != null)
                    CP_Manager.Instance.PostBoosterClick("Fireball");
                print("Ball buy");
            }
            else
                _IapStore.SetActive(true);//open Store
        }
        else
        {
            btn.transform.GetChild(0).gameObject.SetActive(false);
            PlayerPrefs.SetInt("Fireball", 0);
            UpdateGold(6);
        }
    }

    /// <summary>
    /// Same toggle as BuyFireball at a cost of 3 gold.
    /// </summary>
    public void BuyPaddle(GameObject btn)
    {
        if (PlayerPrefs.GetInt("Paddle") == 0)
        {
            if (PlayerPrefs.GetInt("Gold") >= 3)
            {
                btn.transform.GetChild(0).gameObject.SetActive(true);
                PlayerPrefs.SetInt("Paddle", 1);
                UpdateGold(-3);
                if (CP_Manager.Instance != null)
                    CP_Manager.Instance.PostBoosterClick("Paddle");
            }
            else
                _IapStore.SetActive(true);//open Store
        }
        else
        {
            btn.transform.GetChild(0).gameObject.SetActive(false);
            PlayerPrefs.SetInt("Paddle", 0);
            UpdateGold(3);
        }
    }

    /// <summary>
    /// Same toggle at 6 gold; GameManager clears the flag in Start and adds 5 to LimitLevel.
    /// </summary>
    public void BuyLimits(GameObject btn)
    {
        if (PlayerPrefs.GetInt("Limit") == 0)
        {
            if (PlayerPrefs.GetInt("Gold") >= 6)
            {
                btn.transform.GetChild(0).gameObject.SetActive(true);
                PlayerPrefs.SetInt("Limit", 1);
                UpdateGold(-6);
                if (CP_Manager.Instance != null)
                    CP_Manager.Instance.PostBoosterClick("Limit");
            }
            else
                _IapStore.SetActive(true);//open Store
        }
        else
        {
            btn.transform.GetChild(0).gameObject.SetActive(false);
            PlayerPrefs.SetInt("Limit", 0);
            UpdateGold(6);
        }
    }



    /// <summary>
    /// Adds sum, which may be negative, to both the saved and the cached gold; callers check the
    /// balance before paying.
    /// </summary>
    public void UpdateGold(int sum)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + sum);
        _gold = _gold + sum;
    }
 
}
