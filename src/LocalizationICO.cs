/*
 * Marks the current language in a row of language icons. On Start and on each locale load it hides
 * every icon, then, once the localization manager is ready, gives the icon for the loaded language
 * the selected sprite and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationICO : MonoBehaviour
{
    [SerializeField] private Sprite selected;
    /// <summary>
    /// Index order must match the switch below: 0 en_US, 1 es_ES, 2 it_IT, 3 pt_PT, 4 ru_RU; fewer
    /// than five entries throws for the later languages.
    /// </summary>
    [SerializeField] private Image[] languages;

    private void OnEnable()
    {
        LocalizationManagement.OnLoadLocale += UpdateICO;
    }

    private void OnDisable()
    {
        LocalizationManagement.OnLoadLocale -= UpdateICO;
    }

    private void Start()
    {
        // Start covers a locale that loaded before this object subscribed, since OnLoadLocale is
        // not raised again for it.
        UpdateICO();
    }

    void UpdateICO()
    {
        DisableSelection();
        // While a load is in progress, all icons stay hidden until the next OnLoadLocale.
        if (LocalizationManagement.instance.GetIsReady())
        {
            switch (LocalizationManagement.instance.LocalizationLoaded)
            {
                case LocalizationLanguage.en_US:
                    languages[0].sprite = selected;
                    languages[0].gameObject.SetActive(true);
                    break;
                case LocalizationLanguage.es_ES:
                    languages[1].sprite = selected;
                    languages[1].gameObject.SetActive(true);
                    break;
                case LocalizationLanguage.it_IT:
                    languages[2].sprite = selected;
                    languages[2].gameObject.SetActive(true);
                    break;
                case LocalizationLanguage.pt_PT:
                    languages[3].sprite = selected;
                    languages[3].gameObject.SetActive(true);
                    break;
                case LocalizationLanguage.ru_RU:
                    languages[4].sprite = selected;
                    languages[4].gameObject.SetActive(true);
                    break;
            }
        }
    }

    void DisableSelection()
    {
        foreach (var language in languages)
        {
            language.gameObject.SetActive(false);
        }
    }
}
