// Stand-in for the game's in-app billing service StoreService (global) as UnlockUI and MenuScene call it.
// It answers UNPAID: a purchase or a restore ends, on the next frame, with OnDisableWaiting only; it sets no
// paid flag and no PlayerPrefs key, and raises neither OnPurchaseDone nor OnGotPrices (no price is known).
// Lives on the hidden "StoreService (stand-in)" object. Host: StoreService.Requests lists what was asked.
// Host.Resetting drops the subscribers and the list.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreService : MonoBehaviour
{
    public static event Action OnPurchaseDone;
    public static event Action OnDisableWaiting;
    public static event Action OnGotPrices;
    /// <summary>Host: every request, e.g. "getPrices", "purchase UNLOCK_ALL", "restore".</summary>
    public static readonly List<string> Requests = new List<string>();

    static StoreService instance;
    static StoreService()
    {
        Host.Resetting += () =>
        {
            instance = null; Requests.Clear();
            OnPurchaseDone = null; OnDisableWaiting = null; OnGotPrices = null;
        };
    }

    readonly List<int> pending = new List<int>();

    public static StoreService GetInstance()
    {
        if (!instance)
        {
            var go = new GameObject("StoreService (stand-in)");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<StoreService>();
        }
        return instance;
    }

    public static string GetProduct(string id) => id;

    public void getPrices() => Ask("getPrices");
    public void purchaseProduct(string product) { Ask("purchase " + product); pending.Add(Time.frameCount); }
    public void restoreCompletedTransactions() { Ask("restore"); pending.Add(Time.frameCount); }

    void Ask(string request)
    {
        Requests.Add(request);
        Debug.Log("StoreService: " + request + " (unpaid)");
    }

    void Update()
    {
        int due = pending.RemoveAll(f => f < Time.frameCount);
        for (int i = 0; i < due; i++) OnDisableWaiting?.Invoke();
    }
}
