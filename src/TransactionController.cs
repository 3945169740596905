using System;
using UnityEngine;

public class TransactionController : MonoBehaviour
{
    public static event Action<int> OnTransactionSuccessed = delegate { };

    /// <summary>
    /// Pays from the saved balance; when it is short nothing changes and no event is raised.
    /// </summary>
    public void Purchase(int price)
    {
        int currency = PlayerPrefs.GetInt("currency", 0);
        if (currency >= price)
        {
            currency -= price;
            PlayerPrefs.SetInt("currency", currency);
            OnTransactionSuccessed(currency);
        }
    }
}
