/*
 * Keeps a language dropdown and the OptionsValue asset in sync. Start shows the stored language,
 * and each frame copies the dropdown index back and applies that locale.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;

public class LanguageDropdown : MonoBehaviour
{
    [Header("Scriptable Objects")]
    [SerializeField] private OptionsValue optionsValue;

    private TMP_Dropdown dropdown;

    private void Start() 
    {
        dropdown = GetComponent<TMP_Dropdown>();
        dropdown.value = optionsValue.language;
    }

    private void Update() 
    {
        if (dropdown.value == 0) 
        {
            // Only indices 0 and 1 are copied back; any other index leaves the stored language
            // unchanged.
            optionsValue.language = 0;
        } 
        else if (dropdown.value == 1) 
        {
            optionsValue.language = 1;
        }

        SetLanguage(optionsValue.language);
    }

    private void SetLanguage(int i) 
    {
        // The index selects from the available locales list, so the order of that list decides
        // which language each index means.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[i];
    }
}
