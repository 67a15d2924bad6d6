/*
 * Shows one level button on the map from the value SaveLevel stored under the level number: 0
 * means locked, 1 means unlocked with no stars, and 2 to 4 show one to three filled stars. Sprites
 * come from Map_Manager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {
    public Image star1, star2, star3, star1Empty, star2Empty, star3Empty;
    public int LevelNumber;
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Unlocked levels show their number and stars; locked ones show no text or stars, and their
    /// Button component is disabled.
    /// </summary>
    public void SetLevel(int number)
    {
        LevelNumber = number;
        GetComponentInChildren<Text>().fontSize = 120;
        var temp = PlayerPrefs.GetInt(LevelNumber.ToString());
        if(temp != 0 )
        {
            GetComponent<Image>().sprite = Map_Manager.Instance.levelUnlock;
            GetComponentInChildren<Text>().text = LevelNumber.ToString();

            star1.sprite = Map_Manager.Instance.star;
            star1Empty.sprite = Map_Manager.Instance.starempty;
            star2.sprite = Map_Manager.Instance.star;
            star2Empty.sprite = Map_Manager.Instance.starempty;
            star3.sprite = Map_Manager.Instance.star;
            star3Empty.sprite = Map_Manager.Instance.starempty;
            // Values above 4 set the star sprites but leave the star objects' active state as it
            // was.
            if (temp == 4)
            {
                star1.gameObject.SetActive(true);
                star2.gameObject.SetActive(true);
                star3.gameObject.SetActive(true);
                star1Empty.gameObject.SetActive(false);
                star2Empty.gameObject.SetActive(false);
                star3Empty.gameObject.SetActive(false);
            }
            else if (temp == 3)
            {
                star1.gameObject.SetActive(true);
                star2.gameObject.SetActive(true);
                star3.gameObject.SetActive(false);
                star1Empty.gameObject.SetActive(false);
                star2Empty.gameObject.SetActive(false);
                star3Empty.gameObject.SetActive(true);
            }
            else if (temp == 2)
            {
                star1.gameObject.SetActive(true);
                star2.gameObject.SetActive(false);
                star3.gameObject.SetActive(false);
                star1Empty.gameObject.SetActive(false);
                star2Empty.gameObject.SetActive(true);
                star3Empty.gameObject.SetActive(true);
            }
            else if (temp == 1)
            {
                star1Empty.gameObject.SetActive(true);
                star2Empty.gameObject.SetActive(true);
                star3Empty.gameObject.SetActive(true);
                star1.gameObject.SetActive(false);
                star2.gameObject.SetActive(false);
                star3.gameObject.SetActive(false);
            }

        }
        else
        {
            GetComponent<Image>().sprite = Map_Manager.Instance.lockLevel;
            GetComponentInChildren<Text>().text = string.Empty;

            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);

            star1Empty.gameObject.SetActive(false);
            star2Empty.gameObject.SetActive(false);
            star3Empty.gameObject.SetActive(false);

            GetComponent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// Changes only the sprite; text, stars and the Button are left as they are.
    /// </summary>
    public void LockLevel(Sprite lockSprite)
    {
        GetComponent<Image>().sprite = lockSprite;
    }

    void Update () {
		
	}
	
}
