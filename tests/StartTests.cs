/*
 * Runs the built program under Mono as its own process in a fresh folder, through App, and judges
 * each start by the files it leaves there. The window counts as open once the browser's
 * DevToolsActivePort file appears under Cache/Ali. The update tests write a Config.ini whose
 * UpdateUrl points at the python update server, at an unreachable port, or at a Site answer whose
 * zip is missing. They then check whether the program exits for the updater or opens its window,
 * and what it writes to ErrorRecordLog.txt.
 */
using System;
using System.Diagnostics;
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
        // From these launcher arguments, Config.ini is expected to end up holding SendUrl=0 and
        // yearVip=1 next to the program's version.
        using (App app = new App(dir, "u p 0 31536000"))
        {
            // The main window's Load starts the browser in Cache/Ali.
            Work.Until(() => File.Exists(Path.Combine(dir, "Cache", "Ali", "DevToolsActivePort")), "the main window opened");

            Assert.False(app.Process.HasExited);
            Assert.Contains("SendUrl=0", app.File("Config.ini"));
            Assert.Contains("version=1.0.5", app.File("Config.ini"));
            Assert.Contains("yearVip=1", app.File("Config.ini"));
            // A normal start writes no error, so the log file must not exist.
            Assert.Null(app.File("ErrorRecordLog.txt"));
        }
    }

    [Fact]
    public void NewerVersionIsDownloadedUnpackedAndHandedToTheUpdater()
    {
        string dir = Work.NewFolder();
        using (UpdateServer server = new UpdateServer("1.0.6", "7"))
        {
            // Rj_id 7 matches the server's and gives the updater's name, m_update7.exe, which must
            // be left in the folder.
            File.WriteAllText(Path.Combine(dir, "Config.ini"), "[Config]\nUpdateUrl=" + server.AnswerUrl + "\nRj_id=7\n");
            using (App app = new App(dir, "u p 0 31536000"))
            {
                // Instead of opening its window, the program must exit on its own within a minute.
                Assert.True(app.Process.WaitForExit(60000), "the program ends for the update");
                // The updater is a separate process, so its output file is polled for.
                Work.Until(() => app.File("updater-args.txt") != null, "the updater ran");

                // The updater is expected to receive the version without its dots: 1.0.6 gives
                // 106.
                Assert.Equal("106", app.File("updater-args.txt"));
                Assert.True(File.Exists(Path.Combine(dir, "m_update7.exe")));
                // The downloaded zip must be deleted once it has been unpacked.
                Assert.False(File.Exists(Path.Combine(dir, "update-1.0.6.zip")));
            }
        }
    }

    [Fact]
    public void WithoutANewerVersionOrItsZipTheWindowOpens()
    {
        // The server answers 1.0.5, equal to the program's own version, so no update applies.
        using (UpdateServer server = new UpdateServer("1.0.5", "7"))
        using (Site site = new Site())
        {
            string noZip = site.Add("/answer.txt", "1.0.6|" + site.Url + "/update-1.0.6.zip");
            // Three cases: an equal version, nothing listening on a free port, and a newer version
            // whose zip the Site answers with 404.
            foreach (string updateUrl in new[] { server.AnswerUrl, "http://127.0.0.1:" + Work.FreePort() + "/answer.txt", noZip })
            {
                string dir = Work.NewFolder();
                File.WriteAllText(Path.Combine(dir, "Config.ini"), "[Config]\nUpdateUrl=" + updateUrl + "\nRj_id=7\n");
                using (App app = new App(dir, "u p 0 31536000"))
                {
                    Work.Until(() => File.Exists(Path.Combine(dir, "Cache", "Ali", "DevToolsActivePort")), "the main window opened");

                    Assert.False(File.Exists(Path.Combine(dir, "update-1.0.5.zip")));
                    // Only the unreachable server and the failed download are logged.
                    Assert.Equal(updateUrl != server.AnswerUrl, app.File("ErrorRecordLog.txt") != null);
                }
            }
        }
    }

    /// <summary>
    /// The update-server replacement of stubs/update-server, run on a port of the test's own.
    /// </summary>
    private class UpdateServer : IDisposable
    {
        private readonly Process server;

        public UpdateServer(string version, string rjId)
        {
            // The search for serve.py starts at the test assembly's folder and climbs one parent
            // at a time.
            string dir = Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(dir, "stubs", "update-server", "serve.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            int port = Work.FreePort();
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "update-server", "serve.py") + "\" --port " + port + " --version " + version + " --rj-id " + rjId);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // ReadLine blocks until the server prints its first line, so no request is made before
            // it reports 'serving'.
            Assert.StartsWith("serving", server.StandardOutput.ReadLine());
            AnswerUrl = "http://127.0.0.1:" + port + "/answer.txt";
        }

        public string AnswerUrl { get; }

        public void Dispose()
        {
            server.Kill();
        }
    }
}
