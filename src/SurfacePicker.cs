using System;
using UnityEngine;
using UnityEngine.UI;

public class SurfacePicker : MonoBehaviour
{
    public static event Action<int> OnStandardMaterialPicked = delegate { };
    public static event Action<int> OnCustomMaterialPicked = delegate { };

    /// <summary>
    /// Picks raise OnCustomMaterialPicked when set, OnStandardMaterialPicked otherwise.
    /// </summary>
    [SerializeField] private bool customMaterial;

    private Button surfaceButton;

    private void Start()
    {
        surfaceButton = GetComponent<Button>();

        surfaceButton.onClick.AddListener(() => PickSurface());
    }

    private void PickSurface()
    {
        // Objects are named by their index: "0", "1", ... for standard surfaces and "100", ... for
        // saved slimes.
        int index = int.Parse(gameObject.name);
        if (customMaterial)
        {
            OnCustomMaterialPicked(index);
        }
        else
        {
            OnStandardMaterialPicked(index);
        }

        Debug.Log(gameObject.name + ": surface " + index);
    }
}
