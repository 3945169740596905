using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reads touches every frame and sends them on as static events for deformation, vibration and
/// release.
/// </summary>
public class InputManager : MonoBehaviour
{
    public delegate void InputHandler(Vector3 vector, int index);

    public static event InputHandler ContinuousInput = (a, b) => { };
    public static event InputVoidHandler OnInputBegan = () => { };
    public static event InputVoidHandler OnInputMoved = () => { };
    public static event InputVoidHandler OnInputRelease = () => { };
    public static event Action<int> MultiTouchRelease = (a) => { };

    public delegate void InputVoidHandler();

    Touch[] touches;

    private void Awake()
    {
        // A high target frame rate so the deformation is sampled as often as the device allows.
        Application.targetFrameRate = 1000;
    }

    // Update is called once per frame
    void Update()
    {
        TouchInput();
        ClearTouch();
    }

    void TouchInput()
    {
        if (Input.touchCount > 0)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Only the first touch decides: if it is over UI or not on a Surface-tagged
                // collider, no touch is sent this frame.
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) &&
                    hit.collider.tag == "Surface")
                {
                    touches = Input.touches;
                    foreach (var touch in touches)
                    {
                        ContinuousInput(touch.position, touch.fingerId);
                        if (touch.phase == TouchPhase.Ended)
                        {
                            MultiTouchRelease(touch.fingerId);
                        }
                    }

                    // Began, Moved and Ended events follow the first touch only.
                    InputPhases(touches[0]);
                }
            }
        }
    }

    void ClearTouch()
    {
        // When all fingers lift, a release is sent for every finger seen in the last handled
        // frame, covering touches that ended on frames that were skipped. The input release is
        // sent too, so a finger lifted off the surface or over UI still ends the drag.
        if (touches != null && Input.touchCount <= 0)
        {
            OnInputRelease();
            foreach (var touch in touches)
            {
                MultiTouchRelease(touch.fingerId);
            }

            touches = null;
        }
    }

    void InputPhases(Touch touch)
    {
        switch (touch.phase)
        {
            case TouchPhase.Began:
                OnInputBegan();
                break;
            case TouchPhase.Moved:
                OnInputMoved();
                break;
            case TouchPhase.Ended:
                OnInputRelease();
                break;
        }
    }
}
