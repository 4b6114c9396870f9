using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the game's persistent folder (PlayerPrefs, the copied td.db) at a new temporary folder,
/// and runs code in a new AppDomain, which is a fresh start of the game over the same files.
/// </summary>
public static class Sandbox
{
    public static string NewPersistentFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        return dir;
    }

    /// <summary>Runs a static method in a fresh AppDomain and returns what it stored with Result.</summary>
    public static object Restart(CrossAppDomainDelegate run)
    {
        AppDomain domain = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.DoCallBack(run);
            return domain.GetData("result");
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    public static void Result(object value)
    {
        AppDomain.CurrentDomain.SetData("result", value);
    }
}
