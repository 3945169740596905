/*
 * On each input move, raises the deformer's damping by 0.04, starting from the serialized value
 * and stopping at the value the deformer had when the step began. The slider mirrors each new
 * value. When the target is passed, it raises OnSurfaceBlended and unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlendingSurfaceStep : MonoBehaviour, IBlender
{
    public static event Action OnSurfaceBlended = delegate { };

    [SerializeField] private GameObject blendingObject;
    [SerializeField] private Slider statusBar;
    [SerializeField] private float damping;
    private SlimeDeformer slimeDeformer;
    private float surfaceDamping;

    private void Start()
    {
        slimeDeformer = blendingObject.GetComponent<SlimeDeformer>();
    }

    private void OnDisable()
    {
        InputManager.OnInputMoved -= BlendingSurface;
    }

    public void RunStep()
    {
        InputManager.OnInputMoved += BlendingSurface;
        surfaceDamping = slimeDeformer.damping;
        statusBar.maxValue = surfaceDamping;
        statusBar.minValue = damping;
    }

    private void BlendingSurface()
    {
        // Because the test uses <=, the value passes the target by one increment. With a start of
        // 0.1 and a target of 0.2, the values go 0.14, 0.18, 0.22, and the next move ends the
        // step.
        if (damping <= surfaceDamping)
        {
            damping += 0.04f;
            statusBar.value = damping;
            slimeDeformer.damping = damping;
        }
        else
        {
            OnSurfaceBlended();
            InputManager.OnInputMoved -= BlendingSurface;
        }

        Debug.Log("BLENDING");
    }

    public void ClearStep()
    {
        Debug.Log("Cleared");
    }
}
