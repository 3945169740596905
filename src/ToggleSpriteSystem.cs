/*
 * Flips an on/off state each time its own button is clicked, swapping the Image between the
 * IconReplacer's On and Off sprites. Other code hears about it only through the static events: the
 * first state once from Start, then each new state on every click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The vibration toggle button.
/// </summary>
public class ToggleSpriteSystem : MonoBehaviour
{
    public static event Action<bool> OnToggleInitiated = delegate { };
    public static event Action<bool> OnToggleSwitched = delegate { };

    [SerializeField] private bool state = true;
    [SerializeField] private IconReplacer icons;

    private Image image;
    private Button toggleButton;

    private void Start()
    {
        image = GetComponent<Image>();
        toggleButton = GetComponent<Button>();

        toggleButton.onClick.AddListener(() => Toggle());
        OnToggleInitiated(state);
    }

    private void Toggle()
    {
        state = !state;
        image.sprite = state ? icons.On : icons.Off;
        OnToggleSwitched(state);
    }
}
