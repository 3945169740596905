/*
 * Shows the label only on the object whose name matches the chosen skin index, using the saved
 * skin on Start and each later pick from SurfacePicker.
 */
using UnityEngine;

public class SetLabel : MonoBehaviour
{
    [SerializeField] private GameObject label;

    private void OnEnable()
    {
        SurfacePicker.OnStandardMaterialPicked += ChangeLabel;
    }

    private void OnDisable()
    {
        SurfacePicker.OnStandardMaterialPicked -= ChangeLabel;
    }


    private void Start()
    {
        // With no saved "skin" key, GetInt returns 0, so the object named "0" shows its label.
        ChangeLabel(PlayerPrefs.GetInt("skin"));
    }

    private void ChangeLabel(int index)
    {
        if (index.ToString() == gameObject.name)
        {
            label.SetActive(true);
        }
        else
        {
            label.SetActive(false);
        }
        
    }
}
