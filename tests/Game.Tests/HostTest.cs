using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that run the game on the engine stand-in. The stand-in is one global world,
/// so these tests run one at a time (collection "Host"), each from a fresh world with a persistent
/// data folder of its own.
/// </summary>
[Collection("Host")]
public abstract class HostTest : IDisposable
{
    protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Host.Reset();
        Host.PersistentDataPath = m_DataPath;
    }

    /// <summary>Runs frames at the start's pace (30 a second of the wall clock), where a job races the wall clock or the network.</summary>
    protected static bool AtPace(Func<bool> condition, float timeoutSeconds)
    {
        return Host.RunUntil(() => { System.Threading.Thread.Sleep(33); return condition(); }, timeoutSeconds);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(m_DataPath, true); } catch (IOException) { }
        // The update config keeps the persistent path it first read (a static), so every test's
        // updates land in one folder: it goes with each test, and its persistent folder once empty.
        string root = TordaRixUpdatesConfig.DEVICE_STORAGE_PATH;
        try { Directory.Delete(Directory.GetParent(TordaRixUpdatesConfig.PATH_ASSET).Parent.FullName, true); } catch (IOException) { }
        if (Directory.Exists(root) && Directory.GetFileSystemEntries(root).Length == 0) Directory.Delete(root);
    }
}
