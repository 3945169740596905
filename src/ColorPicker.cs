/*
 * When this object's Button is clicked, reads the color of its Image and broadcasts it through
 * OnColorPicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorPicker : MonoBehaviour
{
    public static event Action<Color> OnColorPicked = delegate { };
    private Color pickedColor;

    private Button colorButton;

    private void Start()
    {
        colorButton = GetComponent<Button>();

        colorButton.onClick.AddListener(() => GetColor());
    }

    private void GetColor()
    {
        // The color is read at click time, so later changes to the Image are picked up.
        pickedColor = GetComponent<Image>().color;
        OnColorPicked(pickedColor);
        Debug.Log(gameObject.name + ": " + pickedColor);
    }
}
