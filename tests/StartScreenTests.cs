using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartScreenTests
{
    [Fact]
    public void StartUpShowsATipFromTheDatabaseInTheSavedLanguage()
    {
        string dir = Harness.Start();
        Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "language.txt")).Trim());
        Assert.Contains(Host.Drawn, d => d.StartsWith("label ") && d.Length > 8);
    }
}
