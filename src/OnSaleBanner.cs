/*
 * Restyles a price banner and its child widgets for three states: an active sale, an ended sale
 * and a holiday offer. The sale percentage comes from the stored "SalePer" value, scaled by ten,
 * not from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnSaleBanner : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowSaleBanner(int saleAmount){
		float SaleAmountPercent = SaveSystem.GetInt("SalePer",0)*10;
		GetComponent<Image>().color = new Color(1,0.27f,0);
		GetComponentInChildren<Text>().text = SaleAmountPercent+"%\n"+"ﻒﻴﻔﺨﺗ";
		GetComponentsInChildren<Image>()[1].enabled = true;
		GetComponentsInChildren<Text>()[1].enabled = true;
		// The second Text shows saleAmount raised by the stored percent; with SalePer 3 and
		// saleAmount 70 that is 30*70/100+70 = 91.
		GetComponentsInChildren<Text>()[1].text = (string.Empty+(((SaleAmountPercent*saleAmount)/100)+saleAmount));
	}

	public void HideSaleBanner(){
		GetComponentsInChildren<Image>()[1].enabled = false;
		GetComponentsInChildren<Text>()[1].enabled = false;
		GetComponent<Image>().color = new Color(0.65f,1,1);
		GetComponentInChildren<Text>().text = "ﻒﻴﻔﺨﺗ"+"\n"+"ﺪﺷ مﺎﻤﺗ";
	}
	public void ShowEeidSaleBanner(){
		GetComponent<Image>().color = new Color(1,0.27f,0);
		GetComponentInChildren<Text>().text = "ﺮﺨﺑ ﻲﮑﻳ"+"\n"+"ﺮﻴﮕﺑ يﺪﻴﻋ ﻲﮑﻳ";
		GetComponentsInChildren<Image>()[2].enabled = true;
	}
}
