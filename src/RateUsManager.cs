/*
 * Drives the rate-us popup. A real-time countdown of timeMinutes marks the popup ready, and a show
 * request activates it only when it is ready. Any of the three answers slides it down and
 * deactivates it after the 1.5 s tween. The countdown starts at launch unless the RateUs
 * preference is nonzero, and it restarts after Remind me.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class RateUsManager : MonoBehaviour
{
    [SerializeField] private GameObject popUp;
    [SerializeField] private float timeMinutes = 10f;
    private RectTransform popUpTransform;
    private bool isPopUpReady = false;

    private void OnEnable()
    {
        RateUsController.OnRemindMe += StartTimer;
        RateUsController.OnShowPopUp += ShowPopUp;
        // Both handlers run on every show request, so the slide-in tween plays even when the popup
        // is not ready and stays inactive.
        RateUsController.OnShowPopUp += PopUpShowAnim;
        RateUsController.OnRateUs += HidePopUp;
        RateUsController.OnRemindMe += HidePopUp;
        RateUsController.OnNoThanks += HidePopUp;
    }

    private void OnDisable()
    {
        RateUsController.OnRemindMe -= StartTimer;
        RateUsController.OnShowPopUp -= ShowPopUp;
        RateUsController.OnShowPopUp -= PopUpShowAnim;
        RateUsController.OnRateUs -= HidePopUp;
        RateUsController.OnRemindMe -= HidePopUp;
        RateUsController.OnNoThanks -= HidePopUp;

    }

    private void Start()
    {
        popUpTransform = popUp.GetComponent<RectTransform>();

        // Only a RateUs value of zero, or no stored value, starts the countdown.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
            StartCoroutine(Timer());
    }

    private void ShowPopUp()
    {
        if (isPopUpReady)
        {
            popUp.SetActive(true);
            // Clearing the flag means each finished countdown allows one showing.
            isPopUpReady = false;
        }
    }

    private void HidePopUp()
    {
        PopUpHideAnim();
        StartCoroutine(Hide(popUp));
    }

    private void PopUpShowAnim()
    {
        popUpTransform.DOLocalMove(new Vector3(0, 92.7f, 0), 1.5f, true).SetEase(Ease.OutBack);
    }

    private void PopUpHideAnim()
    {
        popUpTransform.DOLocalMove(new Vector3(0, -1000, 0), 1.5f, true).SetEase(Ease.OutBack);
    }

    private void StartTimer()
    {
        StartCoroutine(Timer());
    }

    private IEnumerator Timer()
    {
        Debug.Log("IS POP UP READY" + isPopUpReady);
        // WaitForSecondsRealtime ignores Time.timeScale; with the default of 10 minutes, this
        // waits 600 seconds.
        yield return new WaitForSecondsRealtime(timeMinutes * 60);
        isPopUpReady = true;
        Debug.Log("IS POP UP READY" + isPopUpReady);
    }

    private IEnumerator Hide(GameObject go)
    {
        // The 1.5 s wait matches the hide tween, so the popup deactivates after it has slid off.
        yield return new WaitForSeconds(1.5f);
        go.SetActive(false);
    }
}
