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
        // OnFilled is raised when the move ends, so the next step starts once the object stops.
        StartCoroutine(Delay(duration));
    }

    private IEnumerator Delay(float duration)
    {
        yield return new WaitForSeconds(duration);
        OnFilled();
    }

    public void ClearStep() { }
}
