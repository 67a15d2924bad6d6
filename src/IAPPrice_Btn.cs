/*
 * Sets this object's Text, once at Start, to the UnityIAP price for PriceName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPPrice_Btn : MonoBehaviour {
    public string PriceName;

	// Use this for initialization
	void Start () {
        GetComponent<Text>().text = UnityIAP.Instance.GetPrice(PriceName);	
	}
	
    
}
