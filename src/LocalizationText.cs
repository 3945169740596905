/*
 * Shows the string for its key in the Text component on the same object, refreshing on each locale
 * load and on re-enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{
    public string key;
    private bool isReady;

    private void OnEnable()
    {
        LocalizationManagement.OnLoadLocale += GetText;
        // isReady is only true after Start, so the first enable skips the lookup and Start does it
        // instead.
        if(isReady)
            GetText();
    }

    private void OnDisable()
    {
        LocalizationManagement.OnLoadLocale -= GetText;
    }

    private void Start()
    {
        isReady = true;
        GetText();
    }

    void GetText()
    {
        if (LocalizationManagement.instance.GetIsReady())
        {
            Text txt = GetComponent<Text>();
            txt.text = LocalizationManagement.instance.GetLocalizedValue(key);
        }
    }
}
