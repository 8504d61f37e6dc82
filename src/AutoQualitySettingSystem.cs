/*
 * Applies the saved quality choice at start and on every change until destroyed; choice 0 means
 * automatic, and any other choice n selects level n-1.
 */
using UnityEngine;

public class AutoQualitySettingSystem : MonoBehaviour {

	private void Start () {
        GTAQualitySettingsParams.OnQualityChanged += OnQualityChanged;
        OnQualityChanged(GTAQualitySettingsParams.SavedQualitySetting);
	}

    private void OnDestroy()
    {
        GTAQualitySettingsParams.OnQualityChanged -= OnQualityChanged;
    }

    private void OnQualityChanged(int i)
    {
        // With three levels: 3 selects level 2, 0 or a negative value runs the automatic pick, and
        // values above 3 clamp to 3.
        i = Mathf.Clamp(i, 0, QualitySettings.names.Length);
        if (i > 0)
        {
            QualitySettings.SetQualityLevel(i-1);
        }
        else
        {
            DoAutoQuality();
        }
    }

    private void DoAutoQuality()
    {
        // Memory is in megabytes; below 1500, or with only one level defined, the lowest level is
        // used.
        if (SystemInfo.systemMemorySize < 1500 || QualitySettings.names.Length == 1)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (SystemInfo.processorCount < 6 || QualitySettings.names.Length <= 2)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else
        {
            QualitySettings.SetQualityLevel(2);
        }
    }
}
