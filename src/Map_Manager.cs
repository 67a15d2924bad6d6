/*
 * Builds the level-select map and its menu panels. Start numbers the placed level buttons from 1,
 * then clones that set repeatedly, each copy shifted up by DistanceBetweenBtn, until maxLevel
 * buttons exist. It also seeds the prefs for level 1 and sets the sound and music icons. Clicking
 * a level opens the play panel with that level's target and stars, and PlayGame saves the camera
 * height and selected level before loading the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map manager.
/// </summary>
public class Map_Manager : MonoBehaviour
{
    //Массив уровней на экране
	public Button[] LevelsButtons;

    //Типы блоков на кнопках сразу
	public Sprite star, starempty, lockLevel, levelUnlock;

    //Дада о категории уровня
	public Text targetScore, levelText;

//Инфо о цели звезд уровня
	public Image star1, star2, star3;

  //Панели
	public GameObject  playPanel, settings, allLevels;

	[SerializeField]
	private GameObject _rateUsButton;

    //Текущий уровень
    private int currentLevel;

//Количество золота
	public Text Gold;

    //Макс левел
	[SerializeField]
	private int maxLevel;


//Количество дубликатов меню
	private int DuplicateTimes;

//Дистанция между дупликатами
	public float DistanceBetweenBtn;
	[SerializeField]
	private Sprite _soundOn;
	[SerializeField]
	private Sprite _soundOff;
	[SerializeField]
	private Sprite _musicOn;
	[SerializeField]
	private Sprite _musicOff;
	[SerializeField]
	private Button _soundButton;
	[SerializeField]
	private Button _musicButton;
	public static Map_Manager Instance { get; set; }

//Иницилизация меню
	private void Start ()
	{
		if (Instance != null)
			return;
		Instance = this;

//Проверка на оценку игры
		if (PlayerPrefs.GetInt ("6") > 0) {
			_rateUsButton.SetActive (true);
		} else {
			_rateUsButton.SetActive (false);
		}
//прячем баннер(который иногда спавниться на уровне)
		if (AdManager.Instance != null)
			AdManager.Instance.HideBanner ();

//Дубликаты меню
		DuplicateTimes = maxLevel / LevelsButtons.Length + 1;
		Debug.Log ("Max Level = " + maxLevel + "  DuplicateMap = " + DuplicateTimes);

//можно открыть меню (1)
		if (PlayerPrefs.GetInt ("1") == 0) {
			// Value 1 marks level 1 as open with no stars, matching the star display below.
			PlayerPrefs.SetInt ("1", 1);
		}
// 1 уровень 30
		if (PlayerPrefs.GetInt ("TargetLevel1") == 0) {
			PlayerPrefs.SetInt ("TargetLevel1", 30);
		}
		// maxLevel is used up as a counter of buttons still to create. With 50 levels and 20
		// buttons, DuplicateTimes is 3. This loop leaves 30, copy 1 makes 21–40, and copy 2 makes
		// 41–50 before stopping.
		for (int level = 0; level < LevelsButtons.Length; level++) {
			LevelsButtons [level].GetComponent<Level> ().SetLevel (level + 1);
			maxLevel--;
		}

		int levelNumber = LevelsButtons.Length + 1;
		for (int duplicate = 1; duplicate < DuplicateTimes; duplicate++) {

			if (maxLevel < 1)
				break;
			for (int level = 0; level < LevelsButtons.Length; level++) {
				if (maxLevel < 1)
					break;
				Vector3 pos = LevelsButtons [level].transform.position;
				// Copy n sits n × DistanceBetweenBtn above the original button.
				pos.y += DistanceBetweenBtn * duplicate;
            

                
				GameObject temp = Instantiate (LevelsButtons [level].gameObject, pos, Quaternion.identity);
				temp.GetComponent<Level> ().SetLevel (levelNumber++);
				temp.transform.SetParent (allLevels.gameObject.transform);
				temp.transform.localScale = LevelsButtons [level].transform.localScale;
//Уменьшение
				maxLevel--;
			}
		}
		// A pref of 0 means on, so a fresh install shows both icons as on.
		if (PlayerPrefs.GetInt ("SoundOn") == 0) {
			_soundButton.image.sprite = _soundOn;
		} else {
			_soundButton.image.sprite = _soundOff;
		}
		if (PlayerPrefs.GetInt ("MusicOn") == 0) {
			_musicButton.image.sprite = _musicOn;
		} else {
			_musicButton.image.sprite = _musicOff;
		}
	}

	//Получить макс уровень
	public int GetMaxLevel ()
	{
		TextAsset[] textFiles = Resources.LoadAll<TextAsset> ("Levels/");
		return textFiles.Length;
	}

	public Sprite GetLockSprite ()
	{
		return lockLevel;
	}

	//Работает только с анимацией
	/// <summary>
	/// Открытия/закрытие панелей
	/// </summary>
	/// <param name="level">Левел.</param>
	public void OnClickLevels (GameObject level)
	{
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound ();
		}
		// The Level component carries the button's number, set by SetLevel in Start.
		currentLevel = level.GetComponent<Level> ().LevelNumber;
		playPanel.gameObject.SetActive (true);

		playPanel.GetComponent<Animator> ().SetBool ("playCanvas", true);
		levelText.text = currentLevel.ToString ();
		// This reads the limit that LevelsManager writes when a level loads, or the default of 30
		// for level 1.
		targetScore.text = PlayerPrefs.GetInt ("TargetLevel" + currentLevel.ToString ()).ToString ();
		// Progress 1 means no stars and 2–4 mean one to three stars. Any other value, including 0,
		// leaves the star images as they were.
		int openLevel = PlayerPrefs.GetInt (currentLevel.ToString ());
		if (openLevel == 2) {
			star1.gameObject.SetActive (true);
			star2.gameObject.SetActive (false);
			star3.gameObject.SetActive (false);
		}
		if (openLevel == 3) {
			star1.gameObject.SetActive (true);
			star2.gameObject.SetActive (true);
			star3.gameObject.SetActive (false);
		}
		if (openLevel == 4) {
			star1.gameObject.SetActive (true);
			star2.gameObject.SetActive (true);
			star3.gameObject.SetActive (true);
		}
		if (openLevel == 1) {
			star1.gameObject.SetActive (false);
			star2.gameObject.SetActive (false);
			star3.gameObject.SetActive (false);
		}

		PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
	}

	private void Update ()
	{
		Gold.text = PlayerPrefs.GetInt ("Gold").ToString ();
	}

	public void ClosePlay ()
	{
		playPanel.gameObject.SetActive (false);
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound ();
		}
	}

	public void ShowCloseSettings ()
	{
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound ();
		}
		// Flips the settings panel's visibility on each call.
		if (settings.gameObject.active) {
			settings.gameObject.SetActive (false);
		} else {
			settings.gameObject.SetActive (true);
		}
	}

	public void SoundClick ()
	{
		// The icon follows the new state returned by the toggle: true shows the on sprite.
		if (SoundManager.Instance) {
			if (SoundManager.Instance.SoundOnOff ()) {
				_soundButton.image.sprite = _soundOn;
			} else {
				_soundButton.image.sprite = _soundOff;
			}
		}
	}

	public void MusicClick ()
	{
		if (SoundManager.Instance) {
			if (SoundManager.Instance.MusicOnOff ()) {
				_musicButton.image.sprite = _musicOn;
			} else {
				_musicButton.image.sprite = _musicOff;
			}
		}
	}

	public void GoToStart ()
	{
		Application.LoadLevel ("Start");
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound ();
		}
	}

	public void PlayGame ()
	{
		// MapCamera.Awake reads this back, so the map reopens where it was scrolled.
		PlayerPrefs.SetFloat ("Camera", Camera.main.transform.position.y);
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound ();
		}
		PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
		Application.LoadLevel ("Game");
	}
    /// <summary>
    /// Rate Us
    /// </summary>
	public void RateUs ()
	{
		// Opens the store listing for this app's identifier only on Android or in the Windows
		// editor.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
		}
	}
}
