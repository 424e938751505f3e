// Stand-in for the Unibill billing plug-in (Unibill, Unibill.Impl): it answers unpaid; only a test's own call makes purchases complete.
using System;
using System.IO;
using System.Linq;
using Unibill.Impl;
using UnityEngine;

namespace Unibill
{
    public static class Unibiller
    {
        static int[] counts = new int[0];
        static bool paying;

        public static PurchasableItem[] AllPurchasableItems { get; private set; }

        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        /// <summary>A fresh store: reads the project's purchasable-item list, one "id name" a line.</summary>
        public static void Initialise(object listener)
        {
            AllPurchasableItems = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PurchasableItems.txt"))
                .Select(line => new PurchasableItem(line.Substring(0, line.IndexOf(' ')), line.Substring(line.IndexOf(' ') + 1)))
                .ToArray();
            counts = new int[AllPurchasableItems.Length];
            paying = false;
            onPurchaseCompleteEvent = null;
        }

        /// <summary>For tests only: the store takes payment from now on.</summary>
        public static void PayForTests()
        {
            paying = true;
        }

        /// <summary>
        /// In this stub, developerPayload is ignored and an unpaid purchase only logs, with no
        /// event raised. Unibill passes the purchase to the platform store and reports how it ended
        /// through its events.
        /// </summary>
        public static void initiatePurchase(PurchasableItem item, string developerPayload)
        {
            if (!paying)
            {
                Debug.Log("Unibill: purchase of " + item.Id + " not paid");
                return;
            }
            counts[Array.IndexOf(AllPurchasableItems, item)]++;
            if (onPurchaseCompleteEvent != null)
            {
                onPurchaseCompleteEvent(new PurchaseEvent(item, "receipt-" + item.Id));
            }
        }

        public static int GetPurchaseCount(PurchasableItem item)
        {
            return counts[Array.IndexOf(AllPurchasableItems, item)];
        }
    }
}

namespace Unibill.Impl
{
    public class PurchasableItem
    {
        public string Id { get; private set; }
        public string name { get; private set; }

        public PurchasableItem(string id, string name)
        {
            Id = id;
            this.name = name;
        }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }

        public PurchaseEvent(PurchasableItem item, string receipt)
        {
            PurchasedItem = item;
            Receipt = receipt;
        }
    }
}
