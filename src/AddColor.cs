/*
 * As a blender step, this fades the assigned text to full opacity over the set duration. Clearing
 * the step only logs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddColor : MonoBehaviour, IBlender
{
    [SerializeField] private float duration;
    [SerializeField] private Text text;

    public void RunStep()
    {
        text.DOFade(1, duration);
        Debug.Log("AddColor");
    }

    public void ClearStep()
    {
        Debug.Log("Cleared");
    }
}
