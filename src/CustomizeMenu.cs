/*
 * Drives the character customization screen, where items grouped into clothing and hat categories
 * are browsed, bought and equipped. Showing the menu fades it in over whichever of the main or
 * level-selection menus is active and opens category 0, which fills the preview slots and selects
 * an item. Selecting sets the preview camera, the name and which of the equip or buy buttons
 * appear. Buying hands the chosen price to ConfirmPurchase with UnlockItem as the callback, so the
 * item is unlocked and equipped only after payment goes through, and curCategory and curItem carry
 * the current choice between these calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class CustomizeMenu : MonoBehaviour
{
    public static CustomizeMenu instance;
    public GameObject CustomizeItemScreen;
    public GameObject MainSelectionCamera;
    private ItemCategory curCategory;
    private CustomizeItem curItem;

    public RectTransform ScrollBar;
    public RectTransform Slot;


    public Text WeaponName;
    public Text SoftPrice;
    public Text HardPrice;
    public GameObject SoftButton;
    public GameObject HardButton;
    public GameObject EquipButton;
    public List<ItemCategory> itemCategories = new List<ItemCategory>();
    public List<WeaponSlot> ItemSlots = new List<WeaponSlot>();
    /// <summary>
    /// Remembers the currency of the last BuyItem call so UnlockItem, run later as the payment
    /// callback, can report which currency paid.
    /// </summary>
    bool buyingItemWithSoft = true;

    public void Init()
    {
        instance = this;
    }

    public void ShowCustomizeMenu()
    {
        // If neither menu is active, no fade runs here, though the first category is still shown.
        if (MenuManager.instance.MainMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>());
        }
        else if(MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>());
        }

        Analytics.gua.sendAppScreenHit("CustomizeMenu");
        MainSelectionCamera.gameObject.SetActive(true);

        ShowCustomizeItemCategory(0);
    }

    public void CloseCustomizeMenu()
    {
        if (MenuManager.instance.lastScreenIsLevelSelect)
        {
            MenuManager.instance.ShowLevelSelectionMenu();
        }
        else
        {
            MenuManager.instance.ShowMainMenu();
        }

        // Every slot preview camera is turned off on leaving, along with the main selection camera
        // below.
        for (int i = 0; i < ItemSlots.Count; i++)
        {
            ItemSlots[i].camera.gameObject.SetActive(false);
        }


        MainSelectionCamera.gameObject.SetActive(false);
        MenuManager.instance.menuBar.ShowMenuBar();
    }

    public void GoBack()
    {
        CloseCustomizeMenu();
    }

    public void ShowCustomizeItemCategory(int index)
    {

        curCategory = itemCategories[index];

        // Ends as the last unlocked item that is followed by a locked one: with unlocked,
        // unlocked, locked it is 1. If every item is unlocked, or none is, it stays 0.
        int lastUnlockedIndex = 0;
        // Slots beyond the category's item count are hidden with their cameras, and items beyond
        // the slot count get no slot.
        for (int i = 0; i < ItemSlots.Count; i++)
        {
            if (i < curCategory.CustomizablesInCategory.Count)
            {
                CustomizeItem item = curCategory.CustomizablesInCategory[i];
                ItemSlots[i].gameObject.SetActive(true);
                ItemSlots[i].camera.gameObject.SetActive(true);
                ItemSlots[i].SetSlot(item);
                if (item.Unlocked && ((i + 1) < curCategory.CustomizablesInCategory.Count))
                {
                    if (!curCategory.CustomizablesInCategory[i + 1].Unlocked)
                    {
                        lastUnlockedIndex = i;
                    }
                }
            }
            else
            {
                ItemSlots[i].camera.gameObject.SetActive(false);
                ItemSlots[i].gameObject.SetActive(false);
            }
        }
        SelectWeapon(lastUnlockedIndex);

        // The scroll content widens to one slot per item, so slots 200 wide and 5 items give a
        // width of 1000.
        ScrollBar.sizeDelta = new Vector2(Slot.sizeDelta.x * (curCategory.CustomizablesInCategory.Count), ScrollBar.sizeDelta.y);

    }



    public void SelectWeapon(int index)
    {
        curItem = curCategory.CustomizablesInCategory[index];
        MainSelectionCamera.transform.position = curItem.MenuModel.MainSelectionCameraPosition.position;

        WeaponName.text = curItem.Name;

        int equippedItemOfCategory;
        if (curCategory.customizeType == CustomizeType.Clothing)
        {
            equippedItemOfCategory = MenuManager.instance.PlayerCustomization.EquippedClothing;
        }
        else
        {
            equippedItemOfCategory = MenuManager.instance.PlayerCustomization.EquippedHat;
        }

        // The equipped item shows no buttons, an owned one only Equip, and a locked one both
        // prices.
        if (equippedItemOfCategory == curItem.Index)
        {
            EquipButton.gameObject.SetActive(false);
            SoftButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(false);
        }
        else if (curItem.Unlocked)
        {
            EquipButton.gameObject.SetActive(true);
            SoftButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(false);
        }
        else
        {
            EquipButton.gameObject.SetActive(false);
            SoftButton.gameObject.SetActive(true);
            HardButton.gameObject.SetActive(true);

            SoftPrice.text = MenuManager.instance.ConvertToShortString(curItem.SoftPrice);
            HardPrice.text = MenuManager.instance.ConvertToShortString(curItem.HardPrice);
        }
    }

    public void EquipItem()
    {
        if (curCategory.customizeType == CustomizeType.Clothing)
        {
            MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;
        }
        else
        {
            MenuManager.instance.PlayerCustomization.EquippedHat = curItem.Index;
        }
        MenuManager.instance.CustomizeCharacter();
        Account.instance.Save();
        // curItem.Index is passed as a list position, so this reselects the same item only where
        // Index equals its place in CustomizablesInCategory.
        SelectWeapon(curItem.Index);
    }

    public void BuyItem(bool withSoft)
    {
        buyingItemWithSoft = withSoft;
        int price = (withSoft ? curItem.SoftPrice : curItem.HardPrice);
        // UnlockItem runs only when ConfirmPurchase.ProcessPayment is reached after the player
        // confirms.
        ConfirmPurchase.instance.HandlePayment(price, withSoft, UnlockItem);
    }

    public void UnlockItem()
    {
        // A bought item is equipped at once; the preview refreshes and the account saves before
        // the rate prompt flag and the analytics event are set.
        curItem.Unlocked = true;

        if (curCategory.customizeType == CustomizeType.Clothing)
        {
            MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;
        }
        else
        {
            MenuManager.instance.PlayerCustomization.EquippedHat = curItem.Index;
        }


        MenuManager.instance.CustomizeCharacter();
        SelectWeapon(curItem.Index);

        Account.instance.Save();

        MenuManager.instance.AskToRate = true;
        if (buyingItemWithSoft)
        {
            Analytics.gua.sendEventHit("Bought Customize with Soft Currency", curItem.Name);
        }
        else
        {
            Analytics.gua.sendEventHit("Bought Customize with Hard Currency", curItem.Name);
        }
    }

    [Serializable]
    public class ItemCategory
    {
        public string Name;
        public CustomizeType customizeType;
        public List<CustomizeItem> CustomizablesInCategory;
    }

    [Serializable]
    public enum CustomizeType
    {
        Clothing,
        Hats
    }

}
