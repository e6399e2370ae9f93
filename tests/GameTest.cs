/*
 * Points PLAYERPREFS_FILE at a new temporary file before each test and deletes it afterwards;
 * tests run one at a time because the environment variable is shared by the whole process.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh PlayerPrefs file.
public abstract class GameTest : IDisposable
{
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), "antigw-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", _prefs);
    }

    public virtual void Dispose()
    {
        File.Delete(_prefs);
    }
}
