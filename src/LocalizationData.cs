/*
 * Shape of a locale JSON file: an array of key and value items.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}
