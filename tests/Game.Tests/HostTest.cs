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
    }
}
