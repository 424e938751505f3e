/*
 * Runs the confirm-purchase popup, shared through the static instance set by Init. A caller passes
 * a price, a currency flag and a completion callback to HandlePayment, which stores them, shows
 * either the enough-currency or the not-enough panel and fades the popup in. When the player
 * confirms, ProcessPayment takes the stored amount from the chosen balance, runs the callback,
 * refreshes the top bar, saves the account and fades the popup out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConfirmPurchase : MonoBehaviour
{
    public static ConfirmPurchase instance;
    public GameObject ConfirmPurchaseScreen;
    public GameObject EnoughCurrencyScreen;
    public Text AmountLabel;
    public GameObject SoftIcon;
    public GameObject HardIcon;
    public GameObject NotEnoughSoft;
    public GameObject NotEnoughHard;
    public GameObject NotEnoughCurrencyScreen;

    private bool withSoft = true;
    private Action onPurchaseComplete;
    private int Amount;

    public void Init()
    {
        instance = this;
        ConfirmPurchaseScreen.SetActive(false);

    }
    /// <summary>
    /// A balance exactly equal to the price counts as enough: with 500 soft and a price of 500 the
    /// difference is 0, while a price of 600 gives -100 and the not-enough panel.
    /// </summary>
    public void HandlePayment(int amount, bool soft, Action onComplete)
    {
        Amount = amount;
        withSoft = soft;
        onPurchaseComplete = onComplete;

        if (soft)
        {
            if((Account.instance.SoftCurrency - amount)<0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughCurrency();
            }
        }
        else
        {
            if((Account.instance.HardCurrency - amount) < 0)
            {
                NotEnoughCurrency();
            }
            else
            {
                EnoughCurrency();
            }
        }
        FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>());
    }

    private void EnoughCurrency()
    {
        string display = MenuManager.instance.ConvertToShortString(Amount);

        AmountLabel.text = (display);
        SoftIcon.SetActive(withSoft);
        HardIcon.SetActive(!withSoft);
        NotEnoughCurrencyScreen.SetActive(false);
        EnoughCurrencyScreen.SetActive(true);
    }

    public void CloseEnoughCurrency()
    {            
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null);
    }

    private void NotEnoughCurrency()
    {
        NotEnoughCurrencyScreen.SetActive(true);
        EnoughCurrencyScreen.SetActive(false);
    }

    public void CloseNotEnoughCurrency()
    {
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null);
    }

    /// <summary>
    /// Relies on HandlePayment having run first, since it uses the amount, currency and callback
    /// stored there; the callback runs before the top bar refresh and the save.
    /// </summary>
    public void ProcessPayment()
    {
        if (withSoft)
        {
            Account.instance.SoftCurrency -= Amount;
        }
        else
        {
            Account.instance.HardCurrency -= Amount;
        }
        onPurchaseComplete();

        MenuManager.instance.UpdateTopbar();
        Account.instance.Save();
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null);


    }
}
