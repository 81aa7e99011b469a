using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty stand-in and an empty data folder. The folder is one per test
/// run, because GameConfig and GameCollection keep the first path they see.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected TestBase()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        StandIn.Output = null;
        StandIn.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        StandIn.persistentDataPath = DataPath;
    }

    public virtual void Dispose()
    {
        StandIn.Reset();
    }
}
