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
