/*
 * Turns screen input positions into mesh deformation and optional vibration. Each ContinuousInput
 * position is raycast from the main camera; when the hit collider has a SlimeDeformer, the force
 * is applied at a point slightly off the surface and OnParticleMoved is raised with the hit point
 * and touch ID. Vibration runs on input moves only while the toggle events have set it on.
 */
using System;
using TapticPlugin;
using UnityEngine;

public class SlimeDeformerInput : MonoBehaviour
{
    private Vector3 point;

    public float force = 10;
    /// <summary>
    /// Distance along the hit normal, so with normal (0, 1, 0) and hit point (2, 0, 3) the force
    /// point becomes (2, 0.1, 3).
    /// </summary>
    public float forceOffset = 0.1f;

    private float forceY;
    public static event Action<Vector3, int> OnParticleMoved = (a, b) => { };

    /// <summary>
    /// False until a toggle event arrives, so there is no vibration before then.
    /// </summary>
    bool vibrationState;

    private void OnEnable()
    {
        InputManager.ContinuousInput += HandleInput;
        InputManager.OnInputMoved += Vibration;
        ToggleSpriteSystem.OnToggleInitiated += ToggleVibration;
        ToggleSpriteSystem.OnToggleSwitched += ToggleVibration;
    }

    private void OnDisable()
    {
        InputManager.ContinuousInput -= HandleInput;
        InputManager.OnInputMoved -= Vibration;
        ToggleSpriteSystem.OnToggleInitiated -= ToggleVibration;
        ToggleSpriteSystem.OnToggleSwitched -= ToggleVibration;
    }

    void Start()
    {
    }

    private void HandleInput(Vector3 inputPos, int touchId)
    {
        Ray ray = Camera.main.ScreenPointToRay(inputPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            var deformer = hit.collider.GetComponent<SlimeDeformer>();
            if (deformer)
            {
                point = hit.point;
                point += hit.normal * forceOffset;
                deformer.AddDeformingForce(point, force);
                // Listeners get the surface hit point, not the offset point used for the force.
                OnParticleMoved(hit.point, touchId);
            }
        }
    }

    void Vibration()
    {
        if (vibrationState)
        {
            // iPhone uses light taptic feedback only when supported; Android uses the handheld
            // vibrate; other platforms do nothing.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (TapticManager.IsSupport())
                {
                    TapticManager.Impact(ImpactFeedback.Light);
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Handheld.Vibrate();
            }
        }
    }

    void ToggleVibration(bool state)
    {
        vibrationState = state;
    }
}
