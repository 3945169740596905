/*
 * A singleton that walks an ordered array of step objects, each carrying an IBlender. Picking a
 * custom material runs step 0. After that, every completion event from the steps clears the
 * current step, advances the index and runs the step at the new index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlenderManager : MonoBehaviour
{
    public static BlenderManager Instance { get; private set; }
    private int stepIndex;
    private IBlender blender;
    [SerializeField] private GameObject[] blenderSteps;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(gameObject);
    }

    private void OnEnable()
    {
        SurfacePicker.OnCustomMaterialPicked += FirstStep;
        ColorPicker.OnColorPicked += CompleteStep;
        TransferBetweenSteps.OnStepComplete += CompleteStep;
        BlendingSurfaceStep.OnSurfaceBlended += CompleteStep;
        BlendingColorStep.OnSurfaceBlended += CompleteStep;
        Filling.OnFilled += CompleteStep;
    }

    private void OnDisable()
    {
        SurfacePicker.OnCustomMaterialPicked -= FirstStep;
        ColorPicker.OnColorPicked -= CompleteStep;
        TransferBetweenSteps.OnStepComplete -= CompleteStep;
        BlendingSurfaceStep.OnSurfaceBlended -= CompleteStep;
        BlendingColorStep.OnSurfaceBlended -= CompleteStep;
        Filling.OnFilled -= CompleteStep;
    }

    public void CompleteStep()
    {
        // Before a base material starts the first step there is no step to complete.
        if (blender == null)
            return;
        ClearStep();
        stepIndex++;
        // Clamping keeps the index on the last slot, so for a non-empty array the check below
        // always passes. With 3 steps, completing step 2 gives 3, which is clamped back to 2, and
        // step 2 runs again.
        stepIndex = Mathf.Clamp(stepIndex, 0, blenderSteps.Length - 1);

        if (stepIndex < blenderSteps.Length)
        {
            NextStep();
        }
    }
    
    /// <summary>
    /// This overload lets ColorPicker's Color event reach the same completion path; the color
    /// itself is ignored.
    /// </summary>
    public void CompleteStep(Color color)
    {
        CompleteStep();
    }

    public void NextStep()
    {
        // A null slot runs nothing and leaves blender pointing at the previous step's component,
        // which the next completion clears again.
        if (blenderSteps[stepIndex] != null)
        {
            blender = blenderSteps[stepIndex].GetComponent<IBlender>();
            blender.RunStep();
        }
    }

    public void FirstStep(int i)
    {
        NextStep();
        // Unsubscribing here means only the first custom-material pick starts the sequence.
        SurfacePicker.OnCustomMaterialPicked -= FirstStep;
    }

    public void ClearStep() => blender.ClearStep();
}
