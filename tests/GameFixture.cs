using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh save file and the example's scene for each test, and the errors the
/// game logged during it.
/// </summary>
public abstract class GameFixture : IDisposable
{
    protected readonly List<string> errors = new List<string>();
    readonly Application.LogCallback m_onLog;

    protected GameFixture()
    {
        EngineHost.prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        m_onLog = (condition, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
                errors.Add(condition);
        };
        Application.logMessageReceived += m_onLog;
        EngineHost.SetPlatform(RuntimePlatform.WindowsPlayer, false);
    }

    /// <summary>Builds the example's scene (the fight flag set, as the menus would) and runs one frame.</summary>
    protected void Build(bool inFighting = true)
    {
        GameScene.Build(inFighting);
        if (inFighting)
            FightUIPanelMgr.SetOpenSelf();
        EngineHost.Frame();
    }

    protected static GameManager Game { get { return GameManager.instance; } }

    public void Dispose()
    {
        Application.logMessageReceived -= m_onLog;
        EngineHost.Reset();
        if (File.Exists(EngineHost.prefsPath))
            File.Delete(EngineHost.prefsPath);
    }
}
