/*
 * Button handlers for the rate-us popup, each raising the matching static event that RateUsManager
 * listens to. The events start with an empty delegate, so raising them with no subscribers is
 * harmless.
 */
using UnityEngine;

public class RateUsController : MonoBehaviour
{
    public delegate void RateUsEvents();

    public static event RateUsEvents OnRateUs = delegate { };
    public static event RateUsEvents OnRemindMe = delegate { };
    public static event RateUsEvents OnShowPopUp = delegate { };
    public static event RateUsEvents OnNoThanks = delegate { };

    public void RateUs()
    {
        OnRateUs();
    }

    public void RemindMe()
    {
        OnRemindMe();
    }

    public void NoThanks()
    {
        OnNoThanks();
    }

    public void ShowPopUp()
    {
        OnShowPopUp();
    }
}
