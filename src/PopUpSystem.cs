/*
 * Shows one popup at a time inside its own object. Each Open method first hides all three popup
 * panels, activates this object and then shows only the requested panel. The Goto methods close
 * the popups, hide this object and open the customization screen through the menu manager. Init
 * publishes this component as the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpSystem : MonoBehaviour {

	/// <summary>
	/// Assigned only in Init, so it stays null until Start runs or Init is called directly.
	/// </summary>
	public static PopUpSystem instance; // Singleton

	public MenuManager MM;

	public GameObject NEMPopUpTextGO;
	public GameObject AskForCustomizeGO;
	
	public GameObject SimplePopUpTextGO;
	public Text NEMPopUpTextLabel;
	public Text SimplePopUpTextLabel;
	

	public void Init(){
		if (MM == null)	{Debug.LogError ("Menu Manager not assigned! | "+gameObject.name);}
		instance = this;
	}

	void Start () {
		Init ();
	}




	public void OpenSimplePopUp(string TXT){
		ClosePopUp ();
		gameObject.SetActive (true);
		SimplePopUpTextGO.SetActive (true);
		SimplePopUpTextLabel.text = TXT;
	}

	public void ClosePopUp(){
		SimplePopUpTextGO.SetActive (false);
		NEMPopUpTextGO.SetActive (false);
		AskForCustomizeGO.SetActive (false);
	}

	public void NotEnoughMoneyPopUp(){
		ClosePopUp ();
		gameObject.SetActive (true);
		NEMPopUpTextGO.SetActive (true);
		NEMPopUpTextLabel.text = "You do not have enough currency for this pack.\nWould you like to go to the shop?";
	}

	public void AskForCustomizePopUp(){
		ClosePopUp ();
		gameObject.SetActive (true);
		AskForCustomizeGO.SetActive (true);
	}

	public void GotoWeapons(){
		ClosePopUp ();
		MM.CloseAllMenus ();
		gameObject.SetActive (false);
		MM.CustomizeMenuScreen.SetActive (true);
		// The screen is activated first, then its weapons section is selected.
		MM.CustomizeMenuScreen.GetComponent<Menu_Customization>().SelectWeapons ();
	}

	public void GotoCustomize(){
		ClosePopUp ();
		MM.CloseAllMenus ();
		gameObject.SetActive (false);
		MM.CustomizeMenuScreen.SetActive (true);
	}
}
