/*
 * Shows or hides a starter pack offer. Each opening logs an analytics event. Once the StarterPack
 * pref is 1, the offer button is hidden at startup.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class StarterPackIAP : MonoBehaviour
{
	[SerializeField]
	private GameObject _starterPackPanel;

	[SerializeField]
	private GameObject _starterPackButton;

	private void Start ()
	{
		//hide starter pack on startup
		if (PlayerPrefs.GetInt ("StarterPack") == 1) {
			_starterPackButton.SetActive (false);
		}
	}

	//activate/deactivate IAP promotion
	public void ShowHideStarterPack ()
	{	
		if (_starterPackPanel.active == false) {
			Analytics.CustomEvent ("StarterPack", new Dictionary<string, object>
			{
			});
		}

		
		// The panel only toggles while StarterPack is 0.
		if (PlayerPrefs.GetInt ("StarterPack") == 0) {
			this._starterPackPanel.SetActive (!this._starterPackPanel.active);
		}
	}

	public void BuyStarterPack ()
	{
		
		// The panel is toggled right after the purchase call, whatever its result.
		UnityIAP.Instance.StarterPack ();
		ShowHideStarterPack ();
	}
}
