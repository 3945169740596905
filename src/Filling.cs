using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Filling : MonoBehaviour, IBlender
{
    public static event Action OnFilled = delegate { };

    [SerializeField] private GameObject targetObject;
    [SerializeField] private float endValue;
    [SerializeField] private float duration;

    public void RunStep()
    {
        targetObject.transform.DOLocalMoveY(endValue, duration);
        // Raised immediately, not when the tween ends, so the next step starts while the object is
        // still moving.
        OnFilled();
    }

    private IEnumerator Delay(float duration)
    {
        yield return new WaitForSeconds(duration);
        OnFilled();
    }

    public void ClearStep() { }
}
