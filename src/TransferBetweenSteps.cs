/*
 * A step that crossfades two canvas groups. It activates the target and fades the source out over
 * duration. After that wait, it fades the target in and raises OnStepComplete; the manager then
 * calls ClearStep, which deactivates the source.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class TransferBetweenSteps : MonoBehaviour, IBlender
{
    public static event Action OnStepComplete = delegate { };

    [SerializeField] private CanvasGroup transferFrom;
    [SerializeField] private CanvasGroup transferTo;
    [SerializeField] private float duration;

    public void RunStep()
    {
        transferTo.gameObject.SetActive(true);
        transferFrom.DOFade(0, duration);
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(duration);
        transferTo.DOFade(1, duration);
        OnStepComplete();
    }

    public void ClearStep()
    {
        transferFrom.gameObject.SetActive(false);
    }
}
