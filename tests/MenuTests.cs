/*
 * Checks the menus and shops starting from a balance of 1000 soft and 50 hard currency. It covers
 * customizing, buying and equipping items, consumable and package packs, hard-currency packs
 * through Unibill, and pop-ups. It also covers progress kept across a restart, ammo pools and
 * number shortening. Each test issues commands to Managers or a shop, then reads balances, unlock
 * flags and the PlayerPrefs keys they are saved under. Store purchases are granted only in tests
 * that call Unibiller.PayForTests.
 */
using UnityEngine;
using Unibill;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartsOnTheMainMenuWithTheTopBar()
    {
        Assert.True(Shown("MainMenu"));
        // The starting 1000 soft shortens to 1K.
        Assert.Equal("1K", Text("TopBar/Soft"));
        Assert.Equal("50", Text("TopBar/Hard"));
    }

    [Fact]
    public void CustomizeBuysUnlocksEquipsAndSaves()
    {
        Run("click Managers ShowCustomizeMenu", "wait 1");
        Assert.True(Shown("CustomizeMenu"));
        Assert.False(Shown("MainMenu"));
        Assert.Equal("Hoodie", Text("ItemName"));
        Assert.True(Shown("EquipButton"));

        // Item 2 of the first tab costs 2400 soft and 60 hard, both above the balance.
        Run("click Managers SelectWeapon 2");
        Assert.Equal("Army Vest", Text("ItemName"));
        Assert.Equal("2.4K", Text("SoftPrice"));
        Assert.Equal("60", Text("HardPrice"));

        // So payment stops at NotEnoughCurrency, with nothing spent or unlocked.
        Run("click Managers BuyItem true", "wait 1", "click Managers ProcessPayment");
        Assert.True(Shown("NotEnoughCurrency"));
        Assert.Equal(1000, Account.SoftCurrency);
        Assert.False(Database.instance.Clothing[2].Unlocked);

        // Hat 1 costs 40 hard, leaving 50 - 40 = 10. It is unlocked, equipped and saved, and the
        // equip button hides because the hat is already worn.
        Run("click Managers CloseNotEnoughCurrency", "wait 1", "click Managers ShowCustomizeItemCategory 1",
            "click Managers SelectWeapon 1", "click Managers BuyItem false", "wait 1");
        Assert.Equal("40", Text("EnoughCurrency/Amount"));
        Run("click Managers ProcessPayment", "wait 1");
        Assert.Equal(10, Account.HardCurrency);
        Assert.Equal("10", Text("TopBar/Hard"));
        Assert.True(Database.instance.Hats[1].Unlocked);
        Assert.Equal(1, Player.myCustomization.EquippedHat);
        Assert.True(Player.myCustomization.Hats[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Hats1Unlocked", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("EquippedHat", 0));
        Assert.False(Shown("EquipButton"));
        Assert.False(Shown("ConfirmPurchase"));

        // Equipping clothing 1 swaps the player material's texture to Skin1 and saves the index.
        Run("click Managers ShowCustomizeItemCategory 0", "click Managers SelectWeapon 1", "click Managers EquipItem");
        Assert.Equal("Skin1", Player.myCustomization.playerMaterial.mainTexture.name);
        Assert.Equal(1, PlayerPrefs.GetInt("EquippedClothing", 0));

        Run("click Managers CloseCustomizeMenu", "wait 1");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("CustomizeMenu"));
    }

    [Fact]
    public void CustomizeClosesBackToLevelSelection()
    {
        // When customize is opened from level selection, closing it returns there. The hat tab
        // shows Cap and no third slot.
        Run("click Managers ShowLevelSelectionMenu", "wait 1", "click Managers ShowCustomizeMenu", "wait 1",
            "click Managers ShowCustomizeItemCategory 1");
        Assert.Equal("Cap", Text("ItemName"));
        Assert.False(Shown("Slot2"));
        Run("click Managers CloseCustomizeMenu", "wait 1");
        Assert.True(Shown("LevelSelection"));
    }

    [Fact]
    public void ConsumablesAndPackagesTakeThePriceOrAskForMoney()
    {
        // Pack 3 costs 300 soft or 15 hard; paying soft leaves 700 in the account, the prefs and
        // the top bar, and closes the payment panel.
        Run("click ShopConsumables SelectPack 3");
        Assert.Equal("300", Text("ShopConsumables/PaymentMethod/SoftPrice"));
        Assert.Equal("15", Text("ShopConsumables/PaymentMethod/HardPrice"));
        Run("click ShopConsumables BuyPackSoftCurrency");
        Assert.Equal(700, Account.SoftCurrency);
        Assert.Equal(700, PlayerPrefs.GetInt("SoftCurrency", 0));
        Assert.Equal("700", Text("TopBar/Soft"));
        Assert.False(Shown("ShopConsumables/PaymentMethod"));

        // Package 2 paid in hard currency exceeds the 50 held, so the balance stays and the
        // not-enough-money pop-up opens.
        Run("click ShopPackages SelectPack 2");
        Assert.Equal("5000", Text("ShopPackages/PaymentMethod/SoftPrice"));
        Run("click ShopPackages BuyPackHardCurrency");
        Assert.Equal(50, Account.HardCurrency);
        Assert.True(Shown("PopUp/NotEnoughMoney"));
    }

    [Fact]
    public void HardCurrencyShopGrantsNothingUnpaid()
    {
        // Without PayForTests neither pack grants currency or unlimited ammo.
        Run("click ShopHardCurrency BuyPack 1", "click ShopHardCurrency BuyPack 9");
        Assert.Equal(50, Account.HardCurrency);
        Assert.False(Account.UnlimitedAmmo);
    }

    [Fact]
    public void HardCurrencyShopGrantsEachPackWhenPaid()
    {
        // Pack 2 adds 10000 hard, and 10050 shortens to 10K. Pack 6 unlocks every weapon, pack 7
        // the three listed items, and pack 9 unlimited ammo, each saved to prefs.
        Unibiller.PayForTests();
        Run("click ShopHardCurrency BuyPack 2");
        Assert.Equal(10050, Account.HardCurrency);
        Assert.Equal("10K", Text("TopBar/Hard"));
        Run("click ShopHardCurrency BuyPack 6");
        Assert.True(Database.instance.Weapons.TrueForAll(w => w.Unlocked));
        Run("click ShopHardCurrency BuyPack 7");
        Assert.True(Database.instance.Hats[1].Unlocked && Database.instance.Clothing[2].Unlocked && Database.instance.Glasses[0].Unlocked);
        Run("click ShopHardCurrency BuyPack 9");
        Assert.True(Account.UnlimitedAmmo);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlimitedAmmo", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapons2Unlocked", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Hats1Unlocked", 0));
    }

    [Fact]
    public void ShopMainMenuAndPopUps()
    {
        // Showing packages hides the currency shop.
        MenuManager.instance.ShopCurrency.SetActive(true);
        Run("click Shop ShowShopPackages");
        Assert.False(Shown("ShopCurrency"));

        // Each pop-up replaces the one shown before it.
        Run("click PopUp OpenSimplePopUp Welcome back");
        Assert.Equal("Welcome back", Text("Simple/Text"));
        Run("click PopUp NotEnoughMoneyPopUp");
        Assert.False(Shown("Simple"));
        Assert.StartsWith("You do not have enough currency", Text("NotEnoughMoney/Text"));
        Run("click PopUp AskForCustomizePopUp");
        Assert.True(Shown("AskForCustomize"));

        // GotoWeapons opens the customize menu on its weapons tab and closes both the main menu
        // and the pop-up.
        Run("click PopUp GotoWeapons");
        Assert.True(Shown("CustomizeMenu/WeaponsTab"));
        Assert.False(Shown("CustomizeMenu/CustomizeTab"));
        Assert.False(Shown("MainMenu"));
        Assert.False(Shown("PopUp"));
        MenuManager.instance.PopUpSystem.GotoCustomize();
        Assert.True(Shown("CustomizeMenu"));
    }

    [Fact]
    public void ProgressIsKeptForTheNextStart()
    {
        // Prefs live in a temporary file so saved values outlast Engine.Reset. The finally block
        // resets the engine before deleting the file.
        string file = System.IO.Path.GetTempFileName();
        try
        {
            PlayerPrefs.Open(file);
            Unibiller.PayForTests();
            // Consumable pack 1 takes 100 soft, leaving 900, and gauge10 ammo gains 12 on top of
            // its 30 for a StartAmount of 42.
            Run("click ShopHardCurrency BuyPack 7", "click ShopConsumables SelectPack 1", "click ShopConsumables BuyPackSoftCurrency");
            Database.instance.Weapons[1].DamageUpgrade = 3;
            Database.instance.GiveAmmo(Database.AmmoType.gauge10, 12);
            Player.myCustomization.EquippedHat = 1;
            MenuManager.instance.CustomizeCharacter();
            Account.Save();

            // A reset and a rebuild on the same file act as a new start, and every change made
            // above must come back.
            Engine.Reset();
            PlayerPrefs.Open(file);
            Scene.Build();
            Assert.Equal(900, Account.SoftCurrency);
            Assert.True(Database.instance.Hats[1].Unlocked);
            Assert.Equal(3, Database.instance.Weapons[1].DamageUpgrade);
            Assert.Equal(42, Database.instance.GetAmmo(Database.AmmoType.gauge10).StartAmount);
            Assert.True(Player.myCustomization.Hats[1].activeSelf);
            Assert.Equal("900", Text("TopBar/Soft"));
        }
        finally
        {
            Engine.Reset();
            System.IO.File.Delete(file);
        }
    }

    [Fact]
    public void AmmoPricesPoolsAndWeaponLookups()
    {
        AmmoPack pack = new GameObject("Pack").AddComponent<AmmoPack>();
        pack.Soft = new GameObject("Soft").AddComponent<UnityEngine.UI.Text>();
        pack.Hard = new GameObject("Hard").AddComponent<UnityEngine.UI.Text>();
        // SetPrices writes 1500 in full, whereas ConvertToShortString gives 1.5K.
        pack.SetPrices(1500, 20);
        Assert.Equal("1500", pack.Soft.text);

        Database db = Database.instance;
        Database.AmmoPool pool = db.GetAmmo(Database.AmmoType.mm7_7);
        // The mm7_7 pool starts at 30. Giving 5 raises Amount and StartAmount to 35, and ResetAmmo
        // restores Amount from StartAmount.
        db.GiveAmmo(Database.AmmoType.mm7_7, 5);
        Assert.Equal(35, pool.Amount);
        Assert.Equal(35, pool.StartAmount);
        pool.Amount = 3;
        db.ResetAmmo();
        Assert.Equal(35, pool.Amount);
        // A type without a pool and an unknown weapon name both return null.
        Assert.Null(db.GetAmmo(Database.AmmoType.mm50));
        Assert.Same(db.Weapons[2], db.GetWeapon(2));
        Assert.Same(db.Weapons[1], db.GetWeapon("Rifle"));
        Assert.Null(db.GetWeapon("Bazooka"));
    }

    [Fact]
    public void ShortNumbersDropAZeroDecimal()
    {
        MenuManager menu = MenuManager.instance;
        // Values under 1000 stay whole. Larger ones get one decimal, dropped when it is zero: 1500
        // is 1.5K, 20000 is 20K and 2500000 is 2.5M.
        Assert.Equal("950", menu.ConvertToShortString(950));
        Assert.Equal("1.5K", menu.ConvertToShortString(1500));
        Assert.Equal("20K", menu.ConvertToShortString(20000));
        Assert.Equal("2.5M", menu.ConvertToShortString(2500000));
    }
}
