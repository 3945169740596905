using System;
using UnityEngine;

/// <summary>
/// Stores the last picked colour as six hex digits under "SavedColor". Rebroadcasts it on start and
/// whenever a standard material is picked.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static event Action<Color> OnColorLoaded = delegate { };

    private void OnEnable()
    {
        ColorPicker.OnColorPicked += SaveColor;
        SurfacePicker.OnStandardMaterialPicked += GetSavedColor;
    }

    private void OnDisable()
    {
        ColorPicker.OnColorPicked -= SaveColor;
        SurfacePicker.OnStandardMaterialPicked -= GetSavedColor;
    }

    void Start()
    {
        // The int argument is unused; it only matches the OnStandardMaterialPicked signature.
        GetSavedColor(0);
    }

    private void SaveColor(Color color)
    {
        // Color converts to Color32 here, so channels are rounded to 0–255 and alpha is dropped.
        PlayerPrefs.SetString("SavedColor", ColorToHex(color));
    }
    private void GetSavedColor(int i)
    {
        // Defaults to white when nothing has been saved.
        Color color = HexToColor(PlayerPrefs.GetString("SavedColor", "FFFFFF"));
        OnColorLoaded(color);
    }

    /// <summary>
    /// Converts a Color32 value to an RGB hex string.
    /// Example:
    ///		Color32(255,255,255,255) to "FFFFFF"
    /// </summary>
    private string ColorToHex(Color32 color)
    {
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }
    /// <summary>
    /// Converts an RGB hex string to an opaque color.
    /// Example:
    ///		"FFFFFF" to Color32(255,255,255,255)
    /// </summary>
    private Color HexToColor(string hex)
    {
        // Needs at least six hex characters; shorter or non-hex text throws. Only the first six
        // are read.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);        
        return new Color32(r, g, b, 255);
    }
}
