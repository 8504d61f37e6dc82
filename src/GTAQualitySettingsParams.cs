/*
 * Keeps the quality level in PlayerPrefs with 0 as the default, and raises OnQualityChanged on
 * every write, even when the value is unchanged.
 */
using System;
using UnityEngine;

public static class GTAQualitySettingsParams
{
    private const string Key = "QualitySetting";

    public static event Action<int> OnQualityChanged;

    public static int SavedQualitySetting
    {
        get { return PlayerPrefs.GetInt(Key, 0); }
        set
        {
            PlayerPrefs.SetInt(Key, value);
            PlayerPrefs.Save();
            if (OnQualityChanged != null)
                OnQualityChanged(value);
        }
    }
}
