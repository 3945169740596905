/*
 * Blends a mesh's _Color toward the picked color while input moves, and shows progress on a slider
 * that runs from -1 to 0. Each move event lerps the material color toward the target and
 * recomputes the remaining difference. Once the smallest channel difference is within 0.005, it
 * raises OnSurfaceBlended and stops listening.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlendingColorStep : MonoBehaviour, IBlender
{
    public static event Action OnSurfaceBlended = delegate { };

    [SerializeField] private GameObject blendingObject;
    [SerializeField] private Slider statusBar;
    private Color targetColor = Color.white;
    private float progress;
    private MeshRenderer meshRenderer;
    private Color deltaColor;

    private void Start()
    {
        meshRenderer = blendingObject.GetComponent<MeshRenderer>();
    }

    private void OnEnable()
    {
        ColorPicker.OnColorPicked += PickedColor;
    }

    private void OnDisable()
    {
        InputManager.OnInputMoved -= BlendingSurface;
        ColorPicker.OnColorPicked -= PickedColor;
    }

    public void RunStep()
    {
        InputManager.OnInputMoved += BlendingSurface;

        statusBar.maxValue = 0.0f;
        statusBar.minValue = -1.0f;
        statusBar.value = -1.0f;
    }

    private void PickedColor(Color color)
    {
        targetColor = color;
        // The gap is measured against the material color at the moment of the pick. If no color
        // was picked, deltaColor stays zero and the first move raises OnSurfaceBlended at once.
        deltaColor = targetColor - meshRenderer.material.GetColor("_Color");
    }

    private void BlendingSurface()
    {
        // Only the smallest signed channel difference is tested. For example, delta (0.3, -0.2,
        // 0.1) gives a minimum of -0.2 and an absolute value of 0.2, so blending continues.
        if (Mathf.Abs(Mathf.Min(deltaColor.r, deltaColor.b, deltaColor.g)) > 0.005f)
        {
            // progress grows on every move event and is never reset, so each lerp covers a
            // slightly larger fraction of the remaining gap.
            progress += Time.deltaTime * 0.002f;

            statusBar.value = Mathf.Min(deltaColor.r, deltaColor.b, deltaColor.g);

            meshRenderer.material.SetColor("_Color",
                Color.Lerp(meshRenderer.material.GetColor("_Color"), targetColor, progress));

            deltaColor = targetColor - meshRenderer.material.GetColor("_Color");
        }
        else
        {
            OnSurfaceBlended();
            InputManager.OnInputMoved -= BlendingSurface;
            Debug.Log("BLENDING");
        }
    }

    public void ClearStep()
    {
        Debug.Log("Cleared");
    }
}
