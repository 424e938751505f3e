/*
 * Lets the player buy consumable packs with either of two in-game currencies. SelectPack stores
 * the pack number, fills both price labels and shows the payment-choice panel. Each Buy method
 * then checks the Account balance against the same pack's price, and either deducts it and calls
 * PurchaseComplete or shows the not-enough-money popup. Either way the panel closes afterwards.
 * Prices come from the public per-pack fields, looked up by reflection, so pack numbers and field
 * names must agree.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Shop_Consumables : MonoBehaviour {

	public MenuManager MM;

	public GameObject BuyWithSoftOrHardCurrencyMenu;
	public Text SoftCurrencyPrice;
	public Text HardCurrencyPrice;

	/// <summary>
	/// GetPrice finds these by building the names Pack_&lt;n&gt;_RP_Price and
	/// Pack_&lt;n&gt;_DI_Price, so renaming a field breaks pricing for that pack. RP fields are the
	/// soft-currency prices and DI fields the hard-currency prices.
	/// </summary>
	public int Pack_1_RP_Price;
	public int Pack_1_DI_Price;

	public int Pack_2_RP_Price;
	public int Pack_2_DI_Price;

	public int Pack_3_RP_Price;
	public int Pack_3_DI_Price;

	public int Pack_4_RP_Price;
	public int Pack_4_DI_Price;

	public int Pack_5_RP_Price;
	public int Pack_5_DI_Price;

	public int Pack_6_RP_Price;
	public int Pack_6_DI_Price;
	
	public int Pack_7_RP_Price;
	public int Pack_7_DI_Price;
	
	public int Pack_8_RP_Price;
	public int Pack_8_DI_Price;
	
	public int Pack_9_RP_Price;
	public int Pack_9_DI_Price;
	
	public int Pack_10_RP_Price;
	public int Pack_10_DI_Price;
	
	public int Pack_11_RP_Price;
	public int Pack_11_DI_Price;
	
	public int Pack_12_RP_Price;
	public int Pack_12_DI_Price;

	public int Pack_13_RP_Price;
	public int Pack_13_DI_Price;


	/// <summary>
	/// Read by GetPrice and PurchaseComplete. It starts at 1, so prices resolve even before any
	/// SelectPack call.
	/// </summary>
	private int SelectedPack = 1;
	// Use this for initialization
	void Start () {
		if (MM == null)	{Debug.LogError ("Menu Manager not assigned! | "+gameObject.name);}
	}

	/// <summary>
	/// The payment-choice panel is hidden every time this menu becomes active, so it only appears
	/// after a pack is chosen.
	/// </summary>
	void OnEnable(){
		ClosePaymentMethodMenu();
	}


	/// <summary>
	/// Example: SelectPack(3) shows Pack_3_RP_Price in the soft label and Pack_3_DI_Price in the
	/// hard label.
	/// </summary>
	public void SelectPack(int Pack){
		SelectedPack = Pack;
		SoftCurrencyPrice.text = GetPrice (1).ToString();
		HardCurrencyPrice.text = GetPrice (2).ToString();
		ShowPaymentMethodMenu ();
	}

	public void BuyPackSoftCurrency(){
		int CurrencyAccount = Account.instance.SoftCurrency;
		int PackPrice = GetPrice(1);
		// An exact match is enough: a balance of 100 against a price of 100 buys the pack and
		// leaves 0.
		if (CurrencyAccount >= PackPrice){
			Account.instance.DecreaseSoftCurrency(PackPrice);
			PurchaseComplete();
		}
		else {
			Debug.Log("Not Enough currency for pack: "+SelectedPack.ToString());
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
		// Runs on both branches, so the panel closes whether or not the purchase went through.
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
	/// Within this class it runs only after the price has been deducted. It saves Account and
	/// Database, then refreshes the top bar so the shown balance matches the deduction.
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
		if (SelectedPack == 5){ // Pack_5_OP

		}
		if (SelectedPack == 6){ // Pack_6_OP

		}

		if (SelectedPack == 7){ // Pack_7_OP

		}
		if (SelectedPack == 8){ // Pack_8_OP

		}
		if (SelectedPack == 9){ // Pack_9_OP

		}
		if (SelectedPack == 10){ // Pack_10_OP

		}
		if (SelectedPack == 11){ // Pack_11_OP

		}
		if (SelectedPack == 12){ // Pack_12_OP
			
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
	/// PaymentMethod 1 reads the RP field and 2 the DI field; any other value returns 0. If no
	/// public field matches the built name, GetField returns null and GetValue throws.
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
