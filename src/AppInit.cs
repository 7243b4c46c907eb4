/*
 * Sets fullscreen, a 60 fps target, no screen sleep and no tooltips in Awake, then runs the
 * migrations.
 */
using UnityEngine;

public class AppInit : MonoBehaviour
{
    void Awake()
    {
        Screen.fullScreen = true;
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        UICamera.showTooltips = false;
        
        MigrationRunner.RunMigrations();
    }
    
    void setQualityLevelBasedOnDevice()
    {
        int qualityLevel = 2;
        int resolution = Mathf.Max(Screen.width, Screen.height);
        
        // The larger screen side decides: 800x480 gives 800 and so level 1, while 1920x1080 keeps
        // level 2 unless graphics memory is 128 MB or less.
        if(resolution <= 800 || SystemInfo.graphicsMemorySize <= 128) {
            qualityLevel = 1;
        }
        
        QualitySettings.SetQualityLevel(qualityLevel, true);
    }
}
