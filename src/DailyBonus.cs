/*
 * Runs the daily bonus panel. A list of DailyModel days is claimed in order, one per rewarded
 * video, and the next allowed time is kept as the "bonusday" string in PlayerPrefs. Start picks
 * the first unclaimed day and loads that time; each LateUpdate compares the clock to it, showing a
 * countdown or enabling the watch button and opening the panel once. WatchVideo asks AdManager for
 * a rewarded ad, and on success RewardCallback adds gold, marks the day claimed, sets the next
 * time 24 hours ahead and schedules an Android reminder.
 */
using System;
using Assets.SimpleAndroidNotifications;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour
{
	[SerializeField] GameObject _dailyBonus;
	[SerializeField] GameObject _buttonDailyBonus;
	[SerializeField] Text _timeText;
	[SerializeField] Button _watchVideoButton;
	/// <summary>
	/// List order matters: the day at index i is tracked by the PlayerPrefs key "day" + (i + 1).
	/// </summary>
	[SerializeField] List<DailyModel> _days;
	/// <summary>
	/// The first unclaimed day, chosen by GetCurrentDailyBonusModel; null once every day is claimed.
	/// </summary>
	private DailyModel _currentDayBonus;
	private DateTime _nexTime;
	/// <summary>
	/// Makes the panel open automatically only once until the next successful reward resets this
	/// flag.
	/// </summary>
	private bool _showedDailyOnce;

	private void Start ()
	{ 
		GetCurrentDailyBonusModel ();
		// On first launch the current time is stored, so the bonus is available at once.
		if (String.IsNullOrEmpty (PlayerPrefs.GetString ("bonusday")))
		{
			PlayerPrefs.SetString ("bonusday", DateTime.Now.ToString ());

		}
		// Parse and the ToString calls that write this key both use the current culture's format.
		_nexTime = DateTime.Parse (PlayerPrefs.GetString ("bonusday"));
		if (AdManager.Instance != null)
		{
			_watchVideoButton.gameObject.SetActive (AdManager.Instance.IsAdReady ());
			_watchVideoButton.interactable = AdManager.Instance.IsAdReady ();
		}
	}

	private void LateUpdate ()
	{
		CheckDailyBonus ();
		if (_dailyBonus.active)
		{
			// While the panel is open, the watch button is visible only when a rewarded ad is
			// loaded.
			_watchVideoButton.gameObject.SetActive (AdManager.Instance.IsAdReady ()); 
		}
	}

	/// <summary>
	/// Сетим обьекты моделей
	/// </summary>
	private  void GetCurrentDailyBonusModel ()
	{
		_currentDayBonus = null;
		for (int i = 0; i < _days.Count; i++)
		{
			// Claimed days are marked until the first unclaimed one, which becomes current, and
			// the loop stops there: with day1 and day2 set to 1 and day3 at 0, the third model is
			// current.
			if (PlayerPrefs.GetInt ("day" + (i + 1)) == 1)
			{
				_days [i].SetUsed (true, "day" + (i + 1));
			} else
			{
				_days [i].SetUsed (false, "day" + (i + 1));
				_currentDayBonus = _days [i];
				break;
			}
		}

		if (_currentDayBonus == null)
		{
			_buttonDailyBonus.SetActive (false);
		}
        // The last day's key ends the cycle: once it is 1, the bonus button and timer are hidden.
        if (PlayerPrefs.GetInt(_days[_days.Count - 1].Name) == 1)
        {
            Debug.Log("Finished Daily Bonus - " + _days[_days.Count - 1].Name);
            _buttonDailyBonus.SetActive(false);
            _timeText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Если время прошло и пора дать бонус
    /// </summary>
    private void CheckDailyBonus ()
	{
        if (DateTime.Now >= _nexTime)
        {
            if (DateTime.Now.Date >= _nexTime.Date)
            {
                _timeText.text = string.Format ("Get Bonus Now!");
                // Enabling the button and opening the panel both wait for a loaded rewarded ad;
                // _showedDailyOnce keeps the panel from reopening after the player closes it.
                if (!_showedDailyOnce && AdManager.Instance && AdManager.Instance.IsAdReady ())
                {
                    _watchVideoButton.interactable = true;
                    _showedDailyOnce = true;
                    if (_currentDayBonus != null && !_dailyBonus.active)
                    {
                        ShowHideDailyBonus ();
                    }
                }
            } else
            {
                TimeSpan leftedTime = _nexTime.Subtract (DateTime.Now);
                if (leftedTime.Days > 0)
                {
                    _timeText.text = new DateTime (leftedTime.Ticks).ToString ("dd:HH:mm:ss");
                } else
                {
                    _timeText.text = new DateTime (leftedTime.Ticks).ToString ("HH:mm:ss");
                }
                _watchVideoButton.interactable = false;
            }
        }
             else
                 {
                     // Before the unlock time, the remaining span is shown through a DateTime
                     // built from its ticks: 5 h 3 min 9 s left prints "05:03:09".
                     TimeSpan leftedTime = _nexTime.Subtract(DateTime.Now);
                     if (leftedTime.Days > 0)
                     {
                         _timeText.text = new DateTime(leftedTime.Ticks).ToString("dd:HH:mm:ss");
                     }
                     else
                     {
                         _timeText.text = new DateTime(leftedTime.Ticks).ToString("HH:mm:ss");
                     }
                     _watchVideoButton.interactable = false;
                 }

	}

	/// <summary>
	/// Дейли бонус HIDE
	/// </summary>
	public void ShowHideDailyBonus ()
	{
		// Toggles the panel; CheckDailyBonus also calls it to open the panel automatically.
		_dailyBonus.SetActive (!_dailyBonus.active);
		if (AdManager.Instance != null)
		{
			_watchVideoButton.gameObject.SetActive (AdManager.Instance.IsAdReady ());
		}
	}
		
	public void WatchVideo ()
	{
		if (_currentDayBonus != null)
		{
			// Without a current day nothing happens; the result arrives through RewardCallback,
			// and it is false at once when no ad is loaded.
			AdManager.Instance.ShowReward (RewardCallback);
		}
	}
	/// <summary>
	/// Реворд выдача с показом анимации выдачи
	/// </summary>
	public void RewardCallback (bool result)
	{
		Debug.Log ("callback ads DailyBonus");
		if (result)
		{
			Debug.Log ("TRUE");
			PlayerPrefs.SetInt ("Gold", PlayerPrefs.GetInt ("Gold") + _currentDayBonus.GoldAmount); 
			_watchVideoButton.interactable = false;
			// The next unlock is exactly 24 hours after the reward rather than at midnight: a
			// claim at 21:30 unlocks at 21:30 the next day.
			PlayerPrefs.SetString ("bonusday", DateTime.Now.AddHours (24f).ToString ());
			// Parsing the stored string keeps _nexTime equal to what the next Start will load,
			// fractions of a second dropped.
			_nexTime = DateTime.Parse (PlayerPrefs.GetString ("bonusday"));

			PlayerPrefs.SetInt (_currentDayBonus.Name, 1);
			_currentDayBonus.SetUsed (true, _currentDayBonus.Name);
			_showedDailyOnce = false;
			// Scanning again moves _currentDayBonus to the next unclaimed day and hides the button
			// after the last day.
			GetCurrentDailyBonusModel ();
			// Earlier reminders are cancelled before a new 24-hour one is queued, so only one is
			// pending; none is queued once "day9" is claimed.
			NotificationManager.CancelAll ();
            if (PlayerPrefs.GetInt("day9") == 0)
            {
                NotificationManager.SendWithAppIcon(TimeSpan.FromHours(24f),
                    Application.productName,
                    "Your Daily bonus is waiting for you.", Color.white,
                    NotificationIcon.Bell);
            }
        } else
		{
			Debug.Log ("FALSE");
		}
	}
}
