/*
 * Each shop section button only hides the menu manager's currency shop panel; none of them opens
 * another panel itself.
 */
using UnityEngine;

public class Menu_Shop_MainMenu : MonoBehaviour {

	public MenuManager MM;

	void Start () {
		if (MM == null)	{Debug.LogError ("Menu Manager not assigned! | "+gameObject.name);}
	}

	public void ShowShopConsumables(){
		CloseAll ();
	}

	public void ShowShopAmmunition(){
		CloseAll();
	}

	public void ShowShopPackages(){
		CloseAll();
	}

	void CloseAll(){
		MM.ShopCurrency.SetActive (false);
	}
}
