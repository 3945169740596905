/*
 * Loads a locale's key and value strings from a JSON file in StreamingAssets and serves them by
 * key. Awake picks a locale file name from PlayerPrefs or, on first run, from the system language,
 * then loads it at once. Each load replaces the dictionary, records the matching language enum,
 * saves the file name back to PlayerPrefs and raises OnLoadLocale. Later changes go through a
 * coroutine that waits for the ready flag before loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationManagement : MonoBehaviour
{
    public static event Action OnLoadLocale = () => { };

    /// <summary>
    /// Static access point for the UI scripts; it is set by the first instance to run Awake.
    /// </summary>
    public static LocalizationManagement instance;

    private Dictionary<string, string> localizedText;
    private string localizationFile;
    private bool isReady;

    /// <summary>
    /// Returned for keys absent from the loaded file.
    /// </summary>
    private string missingText = "Localized text not found";

    public LocalizationLanguage LocalizationLoaded { get; private set; }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
        // The order matters: StartupLocale writes the Locale key on first run, and LoadLocaleData
        // reads it.
        StartupLocale();
        LoadLocaleData();
    }

    void StartupLocale()
    {
        string passedLocale = PlayerPrefs.GetString("Locale");
        // Only runs when no locale is saved; for example, a German system falls to default and
        // gets en_US.json.
        if (passedLocale == string.Empty)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                case SystemLanguage.Belarusian:
                case SystemLanguage.Ukrainian:
                {
                    PlayerPrefs.SetString("Locale", "ru_RU.json");
                    Debug.Log("Locale RU");
                    break;
                }
                case SystemLanguage.Spanish:
                {
                    PlayerPrefs.SetString("Locale", "es_ES.json");
                    Debug.Log("Locale ES");
                    break;
                }
                case SystemLanguage.Italian:
                {
                    PlayerPrefs.SetString("Locale", "it_IT.json");
                    Debug.Log("Locale IT");
                    break;
                }
                case SystemLanguage.Portuguese:
                {
                    PlayerPrefs.SetString("Locale", "pt_PT.json");
                    Debug.Log("Locale PT");
                    break;
                }
                case SystemLanguage.English:
                {
                    PlayerPrefs.SetString("Locale", "en_US.json");
                    Debug.Log("Locale US");
                    break;
                }
                default:
                {
                    PlayerPrefs.SetString("Locale", "en_US.json");
                    Debug.Log("Locale US");
                    break;
                }
            }
        }
    }

    ////##########################################################
    ////-###############( LOCALIZATION MANAGEMENT )################-
    void LoadLocalizedText(string fileName)
    {
        // Readers see not ready while the dictionary is being rebuilt.
        isReady = false;
        localizedText = new Dictionary<string, string>();
        string newFilePath = Path.Combine(Application.streamingAssetsPath, fileName);
        string dataAsJson;
        // The loop blocks until the request is done, so the file is fully read before parsing.
        WWW www = new WWW(newFilePath);
        while (!www.isDone)
        { /* wait */
        }

        dataAsJson = www.text;
        www.Dispose();
        LocalizationData loadedData =
            JsonUtility.FromJson<LocalizationData>(dataAsJson);

        for (int i = 0; i < loadedData.items.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each key may appear once per file.
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        UpdateLanguageLoaded(fileName);
        SaveLocaleData(fileName);

        Debug.Log("Loading locale done");
        isReady = true;
        // The event is raised after isReady is set, so handlers that check GetIsReady read the new
        // strings.
        OnLoadLocale();
    }

    /// <summary>
    /// A file name not listed here leaves LocalizationLoaded at its previous value.
    /// </summary>
    void UpdateLanguageLoaded(string fileName)
    {
        switch (fileName)
        {
            case "en_US.json":
                LocalizationLoaded = LocalizationLanguage.en_US;
                break;
            case "ru_RU.json":
                LocalizationLoaded = LocalizationLanguage.ru_RU;
                break;
            case "es_ES.json":
                LocalizationLoaded = LocalizationLanguage.es_ES;
                break;
            case "it_IT.json":
                LocalizationLoaded = LocalizationLanguage.it_IT;
                break;
            case "pt_PT.json":
                LocalizationLoaded = LocalizationLanguage.pt_PT;
                break;
        }
    }

    public void LoadLocalization(string fileName)
    {
        StartCoroutine(LoadingLocalizationData(fileName));
    }

    public string GetLocalizedValue(string key)
    {
        string result = missingText;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    /// <summary>
    /// Yields one frame at a time while a load is in progress, then loads the requested file name.
    /// </summary>
    public IEnumerator LoadingLocalizationData(string lang)
    {
        while (!GetIsReady())
        {
            yield return null;
        }

        LoadLocalizedText(lang);
    }

    public void LoadLocaleData()
    {
        localizationFile = PlayerPrefs.GetString("Locale");
        LoadLocalizedText(localizationFile);
    }

    void SaveLocaleData(string fileName)
    {
        PlayerPrefs.SetString("Locale", fileName);
    }
}
