/*
 * Lists five language-region codes after a None entry.
 */
using UnityEngine;

public enum LocalizationLanguage
{
    /// <summary>
    /// None is 0, so an unassigned LocalizationLanguage field defaults to it.
    /// </summary>
    None                                = 0,
    en_US                               = 1,
    ru_RU                               = 2,
    es_ES                               = 3,
    it_IT                               = 4,
    pt_PT                               = 5,
}
