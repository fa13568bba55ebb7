using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A test class on one scene: opened for each test (after `before`, if given), closed after it; the log is collected.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>Every message logged while the test runs.</summary>
    protected readonly List<string> log = new List<string>();
    /// <summary>The messages logged as LogType.Exception.</summary>
    protected readonly List<string> exceptions = new List<string>();

    /// <param name="scene">The scene Host.Open builds; null: each test opens it itself.</param>
    /// <param name="before">Work that has to come before the scene starts (Host.Open already runs its first frame).</param>
    protected SceneTest(string scene, Action before = null)
    {
        before?.Invoke();
        Application.logMessageReceived += Log;
        if (scene != null) Host.Open(scene);
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= Log;
        Host.Close();
    }

    void Log(string condition, string stackTrace, LogType type)
    {
        log.Add(condition);
        if (type == LogType.Exception) exceptions.Add(condition);
    }

    /// <summary>Dates and numbers as the clinic's machines show them.</summary>
    protected static void ChineseCulture()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
    }

    /// <summary>Runs work where ',' is the decimal separator (de-DE), then puts the culture back.</summary>
    protected static void WithCommaDecimals(Action work)
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { work(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    /// <summary>The full path of a file in example/input.</summary>
    protected static string Input(string name)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "example", "input", name))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "example", "input", name);
    }

    /// <summary>Runs one host command, which must print nothing.</summary>
    protected static void Run(string line)
    {
        var output = new StringWriter();
        Host.Execute(line, output);
        Assert.Equal("", output.ToString());
    }

    protected static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }
    protected static bool On(string path) { return Host.Find(path).activeInHierarchy; }
}
