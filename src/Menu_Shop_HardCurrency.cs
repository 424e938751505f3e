/*
 * Sells real-money items through Unibill and applies what each completed purchase grants. Awake
 * initialises Unibiller and caches its item list. BuyPack maps a pack number to a position in that
 * list and starts the purchase. The result arrives later through onPurchaseCompleteEvent, which
 * the handler listens to only while this component is enabled. onPurchased matches the bought
 * item's Id against the cached list to add hard currency, or to unlock weapons, customization
 * items or unlimited ammo, then refreshes the top bar and saves.
 */
using Unibill;
using Unibill.Impl;
using UnityEngine;


public class Menu_Shop_HardCurrency : MonoBehaviour {
	
	public MenuManager MM;
	
	
	// Use this for initialization
	void Start () {
		if (MM == null)	{Debug.LogError ("Menu Manager not assigned! | "+gameObject.name);}
	}


	/// <summary>
	/// Positions 0 to 8 of this array are tied both to pack numbers in BuyPack and to rewards in
	/// onPurchased, so the order Unibiller reports items in decides what each pack grants.
	/// </summary>
	private PurchasableItem[] items;

	/// <summary>
	/// Unity runs Awake before OnEnable, so the items are cached before the purchase handler is
	/// attached.
	/// </summary>
	void Awake(){
		Unibiller.Initialise (null);
	
		items = Unibiller.AllPurchasableItems;
	}

	void OnEnable(){
		Debug.Log ("Unibill add Listener");
		Unibiller.onPurchaseCompleteEvent +=onPurchased;
	}
	
	/// <summary>
	/// Pairs with OnEnable so the handler is attached at most once per enable cycle and is never
	/// invoked twice for one purchase.
	/// </summary>
	void OnDisable(){
		Debug.Log ("Unibill remove Listener");
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}

	/// <summary>
	/// Pack n purchases items[n-1]. For example, pack 3 starts items[2], which onPurchased credits
	/// with 20000. Numbers outside 1 to 9 start nothing.
	/// </summary>
	public void BuyPack (int Pack){
		if (Pack == 1){
			// 5000 Cash
			Unibiller.initiatePurchase(items[0], string.Empty);
		}
		
		else if (Pack == 2){
			// 10000 Cash
			Unibiller.initiatePurchase(items[1], string.Empty);
		}
		else if (Pack == 3){
			// 20000 Cash
			Unibiller.initiatePurchase(items[2], string.Empty);
		}
		else if (Pack == 4){
			// 40000 Cash
			Unibiller.initiatePurchase(items[3], string.Empty);
		}
		else if (Pack == 5){
			// 80000 Cash
			Unibiller.initiatePurchase(items[4], string.Empty);
		}
		else if (Pack == 6){
			// Weapons
			Unibiller.initiatePurchase(items[5], string.Empty);
		}
		else if (Pack == 7){
			// Customize
			Unibiller.initiatePurchase(items[6], string.Empty);
		}
		else if (Pack == 8){
			// Mega Pack
			Unibiller.initiatePurchase(items[7], string.Empty);
		}
		else if (Pack == 9){
			// Unlimited ammo
			Unibiller.initiatePurchase(items[8], string.Empty);
		}
	}


	private void onPurchased(PurchaseEvent e) {
		Debug.Log("Unibill purchase completed in Menu_Shop_HardCurrency.cs");
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		
		Debug.Log(string.Format("{0} has now been purchased {1} times.",
		                        e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		// In this else-if chain only the first matching Id is applied. An item not among the first
		// nine grants nothing, but the top bar still refreshes and both stores still save.
		if (e.PurchasedItem.Id == items[0].Id){ // 5000 Cash
			Account.instance.HardCurrency+= 5000;
		}
		else if (e.PurchasedItem.Id == items[1].Id){ // 10000 Cash
			Account.instance.HardCurrency+= 10000;
			
		}
		else if (e.PurchasedItem.Id == items[2].Id){ // 20000 Cash
			Account.instance.HardCurrency+= 20000;
			
		}
		else if (e.PurchasedItem.Id == items[3].Id){ // 40000 Cash
			Account.instance.HardCurrency+= 40000;
			
		}
		else if (e.PurchasedItem.Id == items[4].Id){ // 80000 Cash
			Account.instance.HardCurrency+= 80000;
			
		}
		
		else if (e.PurchasedItem.Id == items[5].Id){ // Weapons
			UnlockAllWeapons();
		}
		
		else if (e.PurchasedItem.Id == items[6].Id){ // Customize
			UnlockAllCustomization();
		}
		
		else if (e.PurchasedItem.Id == items[7].Id){ // Mega Pack
			// The Mega Pack combines the weapon, customization and ammo grants.
			UnlockAllWeapons();
			UnlockAllCustomization();
			UnlockUnlimitedAmmo();
		}
		
		else if (e.PurchasedItem.Id == items[8].Id){ // Unlimited Ammo
			UnlockUnlimitedAmmo();
		}
		
		// Both Account and Database are saved because the grants above change currency and ammo on
		// the account and unlock flags in the database.
		MM.UpdateTopbar ();	
		Account.instance.Save ();
		Database.instance.Save ();
	}
	
	/// <summary>
	/// Sets every weapon's flag to unlocked. Buying again has no further effect.
	/// </summary>
	void UnlockAllWeapons(){
		for (int i = 0; i < Database.instance.Weapons.Count; i++){
			Database.instance.Weapons[i].Unlocked = true;
		}
	}
	
	/// <summary>
	/// Applies the same unlock to every clothing, hat and glasses entry.
	/// </summary>
	void UnlockAllCustomization(){
		for (int i = 0; i < Database.instance.Clothing.Count; i++){
			Database.instance.Clothing[i].Unlocked = true;
		}
		for (int i = 0; i < Database.instance.Hats.Count; i++){
			Database.instance.Hats[i].Unlocked = true;
		}
		for (int i = 0; i < Database.instance.Glasses.Count; i++){
			Database.instance.Glasses[i].Unlocked = true;
		}
	}
	
	void UnlockUnlimitedAmmo(){
		Account.instance.UnlimitedAmmo = true;
	}
}
