using System.IO;
using Xunit;

/// <summary>
/// The built program started as its own process from a folder of its own.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartWithLauncherArgumentsSavesTheSettingsAndOpensTheWindow()
    {
        string dir = Work.NewFolder();
        using (App app = new App(dir, "u p 0 31536000"))
        {
            // The main window's Load starts the browser in Cache/Ali.
            Work.Until(() => File.Exists(Path.Combine(dir, "Cache", "Ali", "DevToolsActivePort")), "the main window opened");

            Assert.False(app.Process.HasExited);
            Assert.Contains("SendUrl=0", app.File("Config.ini"));
            Assert.Contains("version=1.0.5", app.File("Config.ini"));
            Assert.Contains("yearVip=1", app.File("Config.ini"));
            Assert.Null(app.File("ErrorRecordLog.txt"));
        }
    }
}
