/*
 * Lets the player buy packages with either of two in-game currencies. SelectPack records the pack
 * number, shows both prices and opens the payment-choice panel. The Buy methods compare the
 * Account balance with that price, deduct it and call PurchaseComplete, or else show the
 * not-enough-money popup, and then close the panel. Prices are read by reflection from the
 * per-pack fields below.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Shop_Packages : MonoBehaviour {

	public MenuManager MM;

	public GameObject BuyWithSoftOrHardCurrencyMenu;
	public Text SoftCurrencyPrice;
	public Text HardCurrencyPrice;

	/// <summary>
	/// Field names must follow Pack_&lt;n&gt;_RP_Price and Pack_&lt;n&gt;_DI_Price, because
	/// GetPrice builds these names from SelectedPack. RP is the soft-currency price and DI the
	/// hard-currency price.
	/// </summary>
	public int Pack_1_RP_Price;
	public int Pack_1_DI_Price;

	public int Pack_2_RP_Price;
	public int Pack_2_DI_Price;
	
	public int Pack_3_RP_Price;
	public int Pack_3_DI_Price;
	
	public int Pack_4_RP_Price;
	public int Pack_4_DI_Price;


	private int SelectedPack = 1;
	// Use this for initialization
	void Start () {
		if (MM == null)	{Debug.LogError ("Menu Manager not assigned! | "+gameObject.name);}
	}
	
	void OnEnable(){
		ClosePaymentMethodMenu();
	}
	
	
	public void SelectPack(int Pack){
		SelectedPack = Pack;
		SoftCurrencyPrice.text = GetPrice (1).ToString();
		HardCurrencyPrice.text = GetPrice (2).ToString();
		ShowPaymentMethodMenu ();
	}
	
	public void BuyPackSoftCurrency(){
		int CurrencyAccount = Account.instance.SoftCurrency;
		int PackPrice = GetPrice(1);
		// Example: a balance of 250 buys a pack priced 250 and leaves 0, while 249 shows the popup
		// instead.
		if (CurrencyAccount >= PackPrice){
			Account.instance.DecreaseSoftCurrency(PackPrice);
			PurchaseComplete();
		}
		else {
			Debug.Log("Not Enough currency for pack: "+SelectedPack.ToString());
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
		ClosePaymentMethodMenu ();
	}
	
	public void BuyPackHardCurrency(){
		int CurrencyAccount = Account.instance.HardCurrency;
		int PackPrice = GetPrice(2);
		if (CurrencyAccount >= PackPrice){
			Account.instance.DecreaseHardCurrency(PackPrice);
			PurchaseComplete();
		}
		else {
			Debug.Log("Not Enough currency for pack: "+SelectedPack.ToString());
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
		ClosePaymentMethodMenu ();
	}
	
	/// <summary>
	/// Runs after the deduction. It saves both stores and refreshes the top bar so the new balance
	/// is shown.
	/// </summary>
	public void PurchaseComplete(){
		Debug.Log("Purchase complete pack: "+SelectedPack.ToString());
		
		if (SelectedPack == 1){ // Pack_1_OP
			
		}
		if (SelectedPack == 2){ // Pack_2_OP
			
		}
		if (SelectedPack == 3){ // Pack_3_OP
			
		}
		if (SelectedPack == 4){ // Pack_4_OP
			
		}

		
		Account.instance.Save ();
		Database.instance.Save ();
		MM.UpdateTopbar ();
	}
	
	public void ClosePaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive (false);
	}
	
	public void ShowPaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive (true);
	}
	
	/// <summary>
	/// PaymentMethod 1 reads the RP field, 2 reads the DI field, and any other value returns 0.
	/// </summary>
	int GetPrice(int PaymentMethod){
		int Price = 0;
		
		if (PaymentMethod == 1){
			Price = (int)GetType().GetField("Pack_"+SelectedPack+"_RP_Price").GetValue(this);
		}		
		
		if (PaymentMethod == 2){
			Price = (int)GetType().GetField("Pack_"+SelectedPack+"_DI_Price").GetValue(this);
		}
		
		return Price;
	}
}
