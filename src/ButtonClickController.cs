/*
 * Connects a UI button to one of two static click events, reward video or interstitial, chosen by
 * the serialized ad type. On Start it takes the Button on the same object and adds a listener for
 * that type only; any other type value adds none. After raising the event, a button placed under
 * an ADSButtonLoader hides itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickController : MonoBehaviour
{
    [SerializeField] private int rewardAmount;
    [SerializeField] private bool showOnce;
    [SerializeField] private ADSType adsType;

    private Button button;
    /// <summary>
    /// Starts with an empty handler so raising it with no subscribers does nothing instead of
    /// throwing.
    /// </summary>
    public static event Action<Button, bool, int> OnButtonClick = (a, b, c) => { };
    public static event Action<Button, bool> OnInterstitialClick = (a, b) => { };

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        switch (adsType)
        {
            case ADSType.RewardVideo:
                button.onClick.AddListener(() => { RewardVideoClick(); });
                break;
            case ADSType.Interstitial:
                button.onClick.AddListener(() => { InterstitialClick(); });
                break;
        }
    }

    public void RewardVideoClick()
    {
        OnButtonClick(button, showOnce, rewardAmount);
        // The event is raised before the hide, so subscribers still get an active button.
        if (button.GetComponentInParent<ADSButtonLoader>() != null)
        {
            button.gameObject.SetActive(false);
        }
    }

    public void InterstitialClick()
    {
        OnInterstitialClick(button, showOnce);
        if (button.GetComponentInParent<ADSButtonLoader>() != null)
        {
            button.gameObject.SetActive(false);
        }
    }
}
