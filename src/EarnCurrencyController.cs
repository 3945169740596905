/*
 * Awards currency while the pointer moves. Touching down starts a timer, and each move event with
 * a changed pointer position adds multiplier coins once waitingFor seconds have passed since the
 * touch or the last award. Releasing input saves the total to PlayerPrefs. Purchases replace the
 * total, ad rewards add to it, and OnEarnCurrency broadcasts each new total.
 */
using System;
using UnityEngine;

public class EarnCurrencyController : MonoBehaviour
{
    public static event Action<int> OnEarnCurrency = delegate { };
    public static event Action<int> OnSaveCurrency = delegate { };

    Vector3 previousPosition;
    [SerializeField]
    int multiplier = 1;
    [SerializeField]
    float waitingFor = 1.5f;
    int currency;
    float incomingValue;

    private void OnEnable()
    {
        TransactionController.OnTransactionSuccessed += UpdateCurrency;
        InputManager.OnInputBegan += UpdateTimer;
        InputManager.OnInputMoved += EarnCurrency;
        InputManager.OnInputRelease += SaveCurrency;
        GoogleMobileADS.OnPlayerRewarded += AddMoney;
    }

    private void OnDisable()
    {
        TransactionController.OnTransactionSuccessed -= UpdateCurrency;
        InputManager.OnInputBegan -= UpdateTimer;
        InputManager.OnInputMoved -= EarnCurrency;
        InputManager.OnInputRelease -= SaveCurrency;
        GoogleMobileADS.OnPlayerRewarded -= AddMoney;
    }

    void Start()
    {
        // Loads the saved total, or 0 when nothing was stored.
        currency = PlayerPrefs.GetInt("currency", 0);
    }

    private void UpdateTimer()
    {
        incomingValue = Time.realtimeSinceStartup;
    }

    private void CurrencyCounter()
    {
        // The loop returns on its first pass, so it works as an if. With waitingFor at 1.5 and a
        // touch at 10.0 s, moves before 11.5 s earn nothing.
        while (Time.realtimeSinceStartup < incomingValue + waitingFor)
        { return; }

        currency += multiplier;
        OnEarnCurrency(currency);
        // The check above adds waitingFor, so every coin waits waitingFor seconds, not twice it.
        incomingValue = Time.realtimeSinceStartup;
    }

    private void EarnCurrency()
    {
        if (IsMouseMoved())
            CurrencyCounter();
        
        // The position is stored after the check, so the next move compares against this one. Only
        // x and y are compared.
        previousPosition = Input.mousePosition;
    }

    private void SaveCurrency()
    {
        PlayerPrefs.SetInt("currency", currency);
    }

    private void UpdateCurrency(int updatedCurrency)
    {
        currency = updatedCurrency;
    }

    private bool IsMouseMoved()
    {
        return Input.mousePosition.x != previousPosition.x || Input.mousePosition.y != previousPosition.y;
    }

    private bool IsContactSurface()
    {
        return Input.GetMouseButton(0);
    }

    /// <summary>
    /// Ad rewards are saved at once rather than waiting for the next release.
    /// </summary>
    private void AddMoney(int value)
    {
        currency += value;
        SaveCurrency();
        UpdateCurrency(currency);
        OnEarnCurrency(currency);
    }
}
