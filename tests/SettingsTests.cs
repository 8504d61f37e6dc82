/*
 * Tests for the quality and scene-optimisation components. AutoQualitySettingSystem is checked for
 * turning a saved setting into a quality level clamped to the available levels, and for picking a
 * level from memory and core count when the setting is 0. Further tests check that AddLodGroup
 * makes one LOD, that the projector and street-light switches turn on at a distance of 100, and
 * that the death count outlasts a relaunch.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : SceneTest
{
    /// <summary>
    /// Saves a setting, then reads the quality level that results from it.
    /// </summary>
    static int Level(int saved) { GTAQualitySettingsParams.SavedQualitySetting = saved; return QualitySettings.GetQualityLevel(); }

    /// <summary>
    /// Run(0.02f) is exactly one step, enough for the new system to start.
    /// </summary>
    static GameObject Sys() { var q = Object("Q"); q.AddComponent<AutoQualitySettingSystem>(); Run(0.02f); return q; }

    [Fact]
    public void Quality()
    {
        Level(3);
        var q = Sys();
        // A saved 3 gives level 2, a saved 5 gives level 4, and 99 is clamped to the last of the
        // six levels, index 5.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(4, Level(5));
        Assert.Equal(5, Level(99));
        GameObject.Destroy(q);
        Run(0.02f);
        // Once the system is destroyed, changing the saved setting no longer changes the level.
        Assert.Equal(5, Level(1));
    }

    [Fact]
    public void Auto()
    {
        int m = SystemInfo.systemMemorySize, c = SystemInfo.processorCount;
        string[] names = QualitySettings.names;
        Sys();
        try
        {
            // Each tuple is memory in MB, cores, level count and expected level. Under 1500 MB
            // gives 0. 5 cores gives 1 and 6 cores gives 2, and the result is clamped to the last
            // level when only 2 or 1 levels exist.
            foreach (var (mb, cores, levels, level) in new[] { (1499, 8, 6, 0), (1500, 5, 6, 1), (1500, 6, 6, 2), (1500, 6, 2, 1), (1500, 6, 1, 0) })
            {
                SystemInfo.systemMemorySize = mb;
                SystemInfo.processorCount = cores;
                // names[..levels] keeps the first levels names. The finally block restores the
                // real values so later tests see the original hardware.
                QualitySettings.names = names[..levels];
                Assert.Equal(level, Level(0));
            }
        }
        finally { SystemInfo.systemMemorySize = m; SystemInfo.processorCount = c; QualitySettings.names = names; }
    }

    [Fact]
    public void Lod()
    {
        var b = Object("B");
        Renderer[] r = { b.AddComponent<MeshRenderer>(), b.AddComponent<MeshRenderer>() };
        b.AddComponent<AddLodGroup>().CreateLodGroup();
        LOD lod = Assert.Single(b.GetComponent<LODGroup>().GetLODs());
        Assert.Equal(r, lod.renderers);
        Assert.Equal(0.15f, lod.screenRelativeTransitionHeight);
    }

    [Fact]
    public void Switches()
    {
        // The switches sit 100.1 units away, just beyond the distance at which they turn on.
        var p = Object("P", new Vector3(0, 0, -0.1f));
        p.tag = "Player";
        var s = Object("S", new Vector3(0, 0, 100));
        var pr = s.AddComponent<Projector>();
        var l = s.AddComponent<MeshRenderer>();
        s.AddComponent<ProjectorController>();
        s.AddComponent<StreetLightPlaneController>();
        Run(0.1f);
        Assert.Equal((false, false), (pr.enabled, l.enabled));
        p.transform.position = Vector3.zero;
        Run(0.1f);
        // At exactly 100 units both the projector and the light are enabled.
        Assert.Equal((true, true), (pr.enabled, l.enabled));
    }

    [Fact]
    public void Deaths()
    {
        DeadController.AddDead();
        DeadController.AddDead();
        PlayerHost.NewLaunch();
        // Two deaths recorded before the relaunch are still counted after it.
        Assert.Equal(2, DeadController.GetCountDead());
    }
}
