/*
 * Switches between the menu screens and keeps the currency top bar current. Each Show method first
 * hides all four menu screens and records whether level selection was the last one shown. It then
 * hands the chosen screen's CanvasGroup to FadeManager.DoFade. Currency amounts from Account are
 * shortened to K and M text for the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;
    public GameObject MainMenu;
    public GameObject LevelSelectionMenu;
    public GameObject CustomizeMenuScreen;
    public GameObject ShopCurrency;
    public MenuBar menuBar;
    public PlayerCustomization PlayerCustomization;
    public PopUpSystem PopUpSystem;
    public Text SoftCurrencyLabel;
    public Text HardCurrencyLabel;
    public bool lastScreenIsLevelSelect;
    public bool AskToRate;

    public void Init()
    {
        // Must run after Account and FadeManager are set up, because UpdateTopbar and ShowMainMenu
        // read their instances.
        instance = this;
        PlayerCustomization.SetCharacter();
        UpdateTopbar();
        ShowMainMenu();
    }

    /// <summary>
    /// Short-number text: 950 stays "950", 1500 gives "1.5K", 2500000 gives "2.5M".
    /// </summary>
    public string ConvertToShortString(int amount)
    {
        if (amount < 1000)
        {
            return amount.ToString();
        }
        if (amount < 1000000)
        {
            // Truncates rather than rounds: 1599 / 100 is 15, giving 1.5 and "1.5K", and 999999
            // gives "999.9K". The invariant culture keeps a dot as the decimal separator.
            return (amount / 100 / 10f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        // The same truncation applies here: 2999999 / 100000 is 29, giving "2.9M".
        return (amount / 100000 / 10f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
    }

    public void UpdateTopbar()
    {
        SoftCurrencyLabel.text = ConvertToShortString(Account.instance.SoftCurrency);
        HardCurrencyLabel.text = ConvertToShortString(Account.instance.HardCurrency);
    }

    public void CloseAllMenus()
    {
        MainMenu.SetActive(false);
        LevelSelectionMenu.SetActive(false);
        CustomizeMenuScreen.SetActive(false);
        ShopCurrency.SetActive(false);
    }

    public void ShowMainMenu()
    {
        CloseAllMenus();
        lastScreenIsLevelSelect = false;
        FadeManager.instance.DoFade(null, MainMenu.GetComponent<CanvasGroup>());
    }

    public void ShowLevelSelectionMenu()
    {
        CloseAllMenus();
        lastScreenIsLevelSelect = true;
        FadeManager.instance.DoFade(null, LevelSelectionMenu.GetComponent<CanvasGroup>());
    }

    public void CustomizeCharacter()
    {
        PlayerCustomization.CustomizeCharacter(PlayerCustomization.EquippedClothing, PlayerCustomization.EquippedHat,
            PlayerCustomization.EquippedGlasses, PlayerCustomization.EquippedWeapon);
        PlayerCustomization.Save();
    }
}
