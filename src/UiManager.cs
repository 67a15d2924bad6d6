/*
 * Drives the level's on-screen interface from live game data. Each frame, Update reads the state
 * and score from GameManager and the limit from LevelsManager, refreshes the texts, slider and
 * stars, and opens the lose or win panel when the state becomes Lose or Won. Start launches Init,
 * which waits until LevelsManager reports isReady before copying the level number and the three
 * star thresholds; until then the star checks compare the score against zeros. The public methods
 * are button handlers for pause, rewarded ads, sound, music, retry, next level and the map. They
 * use the panels' active flags to decide what may open, and _watchRewarded limits the limit bonus
 * to one use per scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    [SerializeField]
    private Slider _sliderBar;
    [SerializeField]
    private Text _limit;
    [SerializeField]
    private Text _level;
    [SerializeField]
    private Text _score;
    [SerializeField]
    private Text _target;
    [SerializeField]
    private Text _levelTextLose;
    [SerializeField]
    private Image _barImage;
    [SerializeField]
    private Image _star1;
    [SerializeField]
    private Image _star2;
    [SerializeField]
    private Image _star3;
    [SerializeField]
    private GameObject _winCanvas;
    [SerializeField]
    private GameObject _loseCanvas;
    [SerializeField]
    private GameObject _pauseCanvas;
    [SerializeField]
    private GameObject _rewardCanvas;
    [SerializeField]
    private GameObject _iapStore;

    [SerializeField]
    private Image _winStar1;
    [SerializeField]
    private Image _winStar2;
    [SerializeField]
    private Image _winStar3;
    [SerializeField]
    private Text _winScore;

    [SerializeField]
    private Text _loseScore;
    [SerializeField]
    private Text _loseTarget;
    [SerializeField]
    private Text _loseBricks;
    [SerializeField]
    private Button _rewardButton;
    [SerializeField]
    private Button _againButton;
    [SerializeField]
    private GameObject _rewardSuccsess;
    [SerializeField]
    private GameObject _rewardUnSuccsess;

    // targets
    private int _targetstar1;
    private int _targetstar2;
    private int _targetstar3;
    /// <summary>
    /// Set once a rewarded ad has granted the limit bonus in AgainLevel. After that, GameOver stops
    /// updating the reward button and a retry reloads the scene instead.
    /// </summary>
    private bool _watchRewarded;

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
    /// <summary>
    /// Shows the banner and closes the cross-promotion as soon as this UI wakes. Either manager may
    /// be absent, which is why each call is guarded by a null check.
    /// </summary>
    void Awake()
    {
        
        if (AdManager.Instance != null)
        {
            AdManager.Instance.ShowBanner();
        }

        if (CP_Manager.Instance != null)
        {
            CP_Manager.Instance.CloseCrosspromotion();
        }

    }
    
    // Use this for initialization
    void Start()
    {
        // Init runs as a coroutine and only starts its wait here, so the sound and music button
        // setup below runs in this same frame without waiting for LevelsManager.
        StartCoroutine(Init(0.0f));
        // init sound buttons
        if (PlayerPrefs.GetInt("SoundOn") == 0)
        {
            // GetInt returns 0 for a missing key, so a player with no saved setting sees the 'on'
            // sprite; any nonzero value shows 'off'.
            _soundButton.image.sprite = _soundOn;
        }
        else
        {
            _soundButton.image.sprite = _soundOff;
        }

        if (PlayerPrefs.GetInt("MusicOn") == 0)
        {
            // Same rule as for sound: 0, or no saved key, shows the music 'on' sprite.
            _musicButton.image.sprite = _musicOn;
        }
        else
        {
            _musicButton.image.sprite = _musicOff;
        }
    }
    IEnumerator Init(float waitTime)
    {


        // Polls once per frame until LevelsManager reports isReady, so the values below are read
        // only after that.
        while (!LevelsManager.Instance.isReady)
        {

            yield return null;
        }


        _level.text = LevelsManager.Instance.LevelNumber.ToString();
        // A level number of 0 falls back to the CurrentLevel value saved in PlayerPrefs.
        if (_level.text.Equals("0"))
        {
            _level.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        }
        _limit.text = LevelsManager.Instance.LimitLevel.ToString();
        _targetstar1 = LevelsManager.Instance.TargetStar1;
        _targetstar2 = LevelsManager.Instance.TargetStar2;
        _targetstar3 = LevelsManager.Instance.TargetStar3;
        // The target text starts at the first-star threshold; CheckTargetStars moves it on as each
        // threshold is passed.
        _target.text = _targetstar1.ToString();
        // The slider runs from its minimum to the third-star threshold. With thresholds 100, 200
        // and 300, maxValue is 300 and a score of 150 fills half the bar.
        _sliderBar.maxValue = _targetstar3;
        print(_targetstar1 + " , " + _targetstar2 + " , " + _targetstar3);


    }


    // Update is called once per frame
    void Update()
    {
        // check state game
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Lose)
        {
            // Update keeps calling GameOver or GameWin every frame while the state stays Lose or
            // Won. Each method checks the panels' active flags so that its setup runs only once
            // per opening.
            GameOver();

        }
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Won)
        {
            GameWin();
        }

        // Display Attempts Limit Game on Screen
        if (LevelsManager.Instance.LimitLevel >= 0)
        {
            // Negative limits are not written, so the text keeps its last non-negative value.
            _limit.text = LevelsManager.Instance.LimitLevel.ToString();
        }

        // display Score game on Screen
        int scoreGame = GameManager.Instance.Score;
        _score.text = scoreGame.ToString();
        // Unity's Slider clamps the value to its range, so a score above the third threshold
        // simply shows a full bar.
        _sliderBar.value = scoreGame;

        //Display Stars Level
        CheckTargetStars(scoreGame);

    }

    /// <summary>
    /// Stars are earned only strictly above each threshold and in order: the second is tested only
    /// once the first is passed, the third only once the second is. With thresholds 100, 200 and
    /// 300 and a score of 250, stars one and two show and the target text reads 300. Stars are only
    /// switched on here, never off.
    /// </summary>
    void CheckTargetStars(int scoreGame)
    {
        if (scoreGame > _targetstar1)
        {
            _star1.gameObject.SetActive(true);
            _target.text = _targetstar2.ToString();
            if (scoreGame > _targetstar2)
            {
                _star2.gameObject.SetActive(true);
                _target.text = _targetstar3.ToString();
                if (scoreGame > _targetstar3)
                {
                    _star3.gameObject.SetActive(true);
                }
            }
        }
    }
    void GameOver()
    {
        // Opens the lose panel only when no reward, lose or store panel is already up. This stops
        // the per-frame call from reopening it while the reward result or the store is shown.
        if(!_rewardCanvas.active && !_loseCanvas.active && !_iapStore.active)
        {
            _loseCanvas.gameObject.SetActive(true);
            _loseCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas", true);
            _levelTextLose.text = _level.text;
            _loseScore.text = GameManager.Instance.Score.ToString();
            _loseTarget.text = _targetstar1.ToString();
            // Shows remaining against starting bricks, e.g. bricksNumber 12 and startBricks 40
            // give "12  / 40".
            _loseBricks.text = GameManager.Instance.bricksNumber.ToString() + "  / " + GameManager.Instance.startBricks.ToString();
            if (AdManager.Instance != null)
            {
                // The reward button is shown only when an ad is ready. Once _watchRewarded is set,
                // this line is skipped and the button is left as it was.
                if(!_watchRewarded)
                _rewardButton.gameObject.SetActive(AdManager.Instance.IsAdReady());
            }
            if (CP_Manager.Instance != null)
            {
                CP_Manager.Instance.PostFailLevel();
            }
        }
      
    }

    void GameWin()
    {
        // The active check makes this run once per opening, so the score count-up coroutine starts
        // a single time.
        if(!_winCanvas.gameObject.active)
        {
            _winCanvas.gameObject.SetActive(true);
            _winCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas", true);
            StartCoroutine(ScoreRun(0.03f));
            if (CP_Manager.Instance != null)
            {
                CP_Manager.Instance.PostLevelUp();
            }
        }
        
    }

    /// <summary>
    /// Counts the win-panel score up from 0 after half a second. It steps by 3% of the final score,
    /// at least 1, every `time` seconds, and lights each win star with a sound the first time the
    /// count reaches its threshold. For a score of 250 the step is 7, giving 0, 7, …, 245; the loop
    /// stops before 250, so the last line writes the exact score. A star whose threshold lies above
    /// the last counted value stays hidden.
    /// </summary>
    IEnumerator ScoreRun(float time)
    {
        _winScore.text = "0";
        yield return new WaitForSeconds(0.5f);
        int increaseI = Mathf.Max(1, Mathf.FloorToInt(GameManager.Instance.Score * 0.03f));
        bool star1Sound = false;
        bool star2Sound = false;
        bool star3Sound = false;
        for (int i = 0; i <= GameManager.Instance.Score; i += increaseI)
        {
            yield return new WaitForSeconds(time);
            _winScore.text = i.ToString();
            // Each flag makes its star and sound fire once, even though the condition stays true
            // for every later count.
            if (i >= _targetstar1 && !star1Sound)
            {
                star1Sound = true;
                _winStar1.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
            if (i >= _targetstar2 && !star2Sound)
            {
                star2Sound = true;
                _winStar2.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
            if (i >= _targetstar3 && !star3Sound)
            {
                star3Sound = true;
                _winStar3.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
        }
        _winScore.text = GameManager.Instance.Score.ToString();
    }
    /// <summary>
    /// Does nothing while a reward, lose or win panel is up. Otherwise RandomRange(0,4) returns 0
    /// to 3 and only 2 or 3 pass, so a video ad is tried half the time before the pause panel is
    /// toggled, unless the goal is already achieved.
    /// </summary>
    public void ShowPause()
    {
        if(_rewardCanvas.active ||  _loseCanvas.active || _winCanvas.active)
        {
            return;
        }
        if(Random.RandomRange(0,4) > 1)
        {
            if (AdManager.Instance != null)
            {
                AdManager.Instance.ShowVideo();
            }
        }
      
        if (GameManager.Instance.CurrentGameState != GameManager.GameState.GoalAchieved)
        {
            
            // The panel's active flag sets the direction: when closed it opens and the state
            // becomes Pause, and when open it closes and the state returns to Playing.
            if (!_pauseCanvas.gameObject.active)
            {
                // Pause
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySound();
                }
                _pauseCanvas.gameObject.SetActive(true);
                _pauseCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas", true);
                GameManager.Instance.CurrentGameState = GameManager.GameState.Pause;
            }
            else
            {
                // Continue
                _pauseCanvas.gameObject.SetActive(false);
                GameManager.Instance.CurrentGameState = GameManager.GameState.Playing;
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySound();
                }

            }
        }
    }
    /// <summary>
    /// Disables both lose-panel buttons while the ad runs. The retry button comes back after 3
    /// seconds through ChangeAgainButton, or sooner when RewardCallback is called.
    /// </summary>
    public void ShowRewarded()
    {
        Debug.Log(" mormor Clicked Rewarded");
        _rewardButton.interactable = false;
        _againButton.interactable = false;
        // Invoke finds the method by its name string, so renaming ChangeAgainButton would leave
        // this call with nothing to run.
        Invoke("ChangeAgainButton", 3.0f);
        AdManager.Instance.ShowReward(RewardCallback);
        
    }

    void ChangeAgainButton()
    {
        _againButton.interactable = true;
    }

    /// <summary>
    /// Ignores a result that arrives once the reward panel is already open or the state is no
    /// longer Lose. Otherwise it swaps the lose panel for the reward panel and shows the success or
    /// failure child that matches the result.
    /// </summary>
    public void RewardCallback(bool result)
    {
        _againButton.interactable = true;
        if(_rewardCanvas.active || GameManager.Instance.CurrentGameState != GameManager.GameState.Lose)
        {
            return;
        }
        
        _loseCanvas.SetActive(false);
        _rewardCanvas.SetActive(true);
        if (result)
        {
            _rewardSuccsess.SetActive(true);
            _rewardUnSuccsess.SetActive(false);
        }
        else
        {
            _rewardSuccsess.SetActive(false);
            _rewardUnSuccsess.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the pause panel and resumes play directly, without ShowPause's toggle, panel checks
    /// or random ad.
    /// </summary>
    public void ContinueGame()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound();
        }
            
        _pauseCanvas.gameObject.SetActive(false);
        GameManager.Instance.CurrentGameState = GameManager.GameState.Playing;

    }

    /// <summary>
    /// The sprite follows what SoundOnOff returns: true shows the 'on' sprite, false the 'off' one.
    /// </summary>
    public void SoundClick()
    {
        if (SoundManager.Instance )
        {
            if (SoundManager.Instance.SoundOnOff())
            {
                _soundButton.image.sprite = _soundOn;
            }
            else
            {
                _soundButton.image.sprite = _soundOff;
            }
        }
    }

    public void MusicClick()
    {
        if (SoundManager.Instance )
        {
            // Same pattern as SoundClick, driven by the value MusicOnOff returns.
            if (SoundManager.Instance.MusicOnOff())
            {
                _musicButton.image.sprite = _musicOn;
            }
            else
            {
                _musicButton.image.sprite = _musicOff;
            }
        }
    }

    /// <summary>
    /// Closes any reward or lose panel, then either continues or restarts. If AdManager.Result is
    /// true and no reward has been used in this scene, the ball and paddle are reset and the limit
    /// is raised by 3 from at least 0, so -1 becomes 3 and 2 becomes 5; Result is cleared so the
    /// same view cannot count twice. Otherwise an ad is tried one time in three (RandomRange(0,3)
    /// == 0) and the Game scene is reloaded.
    /// </summary>
    public void AgainLevel()
    {
        if (_rewardCanvas.active)
        {
            _rewardCanvas.SetActive(false);
        }
        if (_loseCanvas.active)
        {
            _loseCanvas.SetActive(false);
        }

        if (AdManager.Instance != null && AdManager.Instance.Result && !_watchRewarded)
        {
            GameManager.Instance.RestBallPaddle();
            if (LevelsManager.Instance.LimitLevel < 0)
            {
                LevelsManager.Instance.LimitLevel = 0;
            }
            LevelsManager.Instance.LimitLevel += 3;
            AdManager.Instance.Result = false;
            _watchRewarded = true;
        }
        else
        {
            if (UnityEngine.Random.RandomRange(0, 3) == 0 && AdManager.Instance != null)
            {
                AdManager.Instance.ShowVideo();
            }
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlaySound();
            }
            Application.LoadLevel("Game");
        }
        
    }

    /// <summary>
    /// Tries a video ad every time, then reloads the Game scene; which level loads is not set in
    /// this method.
    /// </summary>
    public void NextLevel()
    {
        if (AdManager.Instance != null)
        {
            AdManager.Instance.ShowVideo();
        }
            
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound();
        }
            
        Application.LoadLevel("Game");

    }

    public void GoMap()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound();
        }
            
        Application.LoadLevel("Map");
    }
}
