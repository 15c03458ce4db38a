/*
 * Runs Host.Main against a fresh temporary web folder for each test and checks what it leaves
 * behind. The constructor builds the folder tree and points Mono's local event log into it. Run
 * writes the stock core.css and then runs each operation in order. The tests check the first
 * logged entry and the CSS files left in _styles.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

public class ReceiverTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own GUID-named folder.
    /// </summary>
    private readonly string web = Path.GetTempPath() + Guid.NewGuid();

    // Mono 6.8 aborts if its first timer starts at exit, as the runner's does; start one now.
    static ReceiverTests() => Task.Delay(1);

    public ReceiverTests()
    {
        Directory.CreateDirectory(web + "/_layouts/1033/styles");
        Directory.CreateDirectory(web + "/_styles");
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + web + "/eventlog");
    }

    private void Run(string stock, params string[] operations)
    {
        File.WriteAllText(web + "/_layouts/1033/styles/core.css", stock);
        foreach (string operation in operations)
            Host.Main(new[] { operation, web });
    }

    [Theory]
    [InlineData("install", "Site Action feature installed", EventLogEntryType.SuccessAudit)]
    [InlineData("uninstall", "Site Action uninstalling", EventLogEntryType.Information)]
    [InlineData("activate", "core.css", EventLogEntryType.Error)]
    public void OperationLogsItsEntry(string operation, string message, EventLogEntryType type)
    {
        Host.Main(new[] { operation, web });
        // Reads the first entry of the log kept in this test's folder.
        EventLogEntry entry = new EventLog("Application").Entries[0];
        Assert.Equal(("SharePoint", type), (entry.Source, entry.EntryType));
        Assert.Contains(message, entry.Message);
    }

    [Fact]
    public void ActivateArchivesStockCssOnceAndPutsVascCssInPlace()
    {
        Run("first", "activate");
        // The stock core.css is now "second", yet the archive must still say "first", so a second
        // activation must not archive again.
        Run("second", "activate");
        Assert.Equal(File.ReadAllText(AppContext.BaseDirectory + "VASC-core.css"), File.ReadAllText(web + "/_styles/core.css"));
        Assert.Equal("first", File.ReadAllText(web + "/_styles/core-archive-VASC.css"));
    }

    [Fact]
    public void DeactivateRemovesCoreCssAndKeepsArchive()
    {
        Run("first", "activate", "deactivate");
        Assert.False(File.Exists(web + "/_styles/core.css"));
        Assert.True(File.Exists(web + "/_styles/core-archive-VASC.css"));
    }
}
