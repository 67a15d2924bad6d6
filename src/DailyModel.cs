/*
 * One day in the bonus list: holds its gold amount and PlayerPrefs key name, and switches its
 * button to the used look when marked claimed; passing false only sets the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyModel : MonoBehaviour {

	public int GoldAmount;
	public string Name;
	[SerializeField] private Sprite _usedBonusImage;
	[SerializeField] private GameObject _usedBonus;
	private Button _myButton;

	private void Awake () {
		_myButton = GetComponent<Button> ();
	}

	public  void SetUsed (bool result,string name)
	{
		Name = name;
		if (result)
		{
			GetComponent<Button> ().image.sprite = _usedBonusImage;
			_usedBonus.SetActive (true);
		}
	}
}
