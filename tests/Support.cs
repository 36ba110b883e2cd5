using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TianMaoTaoBao_WholePage;
using Xunit;

// The program keeps its settings in the working directory, which is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Temporary folders; the in-process tests work in Work.Dir.
/// </summary>
static class Work
{
    public static readonly string Dir = NewFolder();

    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "tmtb-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static void Enter()
    {
        Directory.SetCurrentDirectory(Dir);
    }

    public static void Until(Func<bool> condition, string what)
    {
        for (int waited = 0; waited < 30000 && !condition(); waited += 100)
        {
            Thread.Sleep(100);
        }
        Assert.True(condition(), what);
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

/// <summary>
/// A web site of the test's own on 127.0.0.1: fixed answers by path, the paths asked for and
/// the Cookie header of the last request.
/// </summary>
class Site : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, byte[]> pages = new Dictionary<string, byte[]>();

    public Site()
    {
        Url = "http://127.0.0.1:" + Work.FreePort();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Url { get; }
    public string LastCookie { get; private set; }
    public List<string> Requested { get; } = new List<string>();

    public string Add(string path, string text)
    {
        return Add(path, Encoding.UTF8.GetBytes(text));
    }

    public string Add(string path, byte[] body)
    {
        lock (pages)
        {
            pages[path] = body;
        }
        return Url + path;
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            LastCookie = context.Request.Headers["Cookie"];
            Requested.Add(context.Request.Url.AbsolutePath);
            byte[] body;
            lock (pages)
            {
                pages.TryGetValue(context.Request.Url.AbsolutePath, out body);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = "text/html; charset=utf-8";
            body = body ?? new byte[0];
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}

/// <summary>
/// The built program run as its own process under Mono, as the README starts it.
/// </summary>
class App : IDisposable
{
    private readonly string dir;

    public App(string dir, string arguments)
    {
        this.dir = dir;
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(PurchaseForm3).Assembly.CodeBase).LocalPath + "\" " + arguments);
        start.WorkingDirectory = dir;
        start.UseShellExecute = false;
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process = Process.Start(start);
    }

    public Process Process { get; }

    public string File(string name)
    {
        string path = Path.Combine(dir, name);
        return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
    }

    /// <summary>
    /// Ends the program by its id, and the Chromium it started in its folder.
    /// </summary>
    public void Dispose()
    {
        if (!Process.HasExited)
        {
            Process.Kill();
        }
        Process.Start("pkill", "-f " + dir).WaitForExit();
    }
}

/// <summary>
/// One main window for the in-process tests, shown on a UI thread of its own.
/// </summary>
static class Ui
{
    private static readonly Lazy<PurchaseForm3> form = new Lazy<PurchaseForm3>(Show);

    public static PurchaseForm3 Form
    {
        get { return form.Value; }
    }

    /// <summary>
    /// Opens a new main window on a UI thread of its own.
    /// </summary>
    public static PurchaseForm3 Show()
    {
        Work.Enter();
        PurchaseForm3 shown = null;
        ManualResetEventSlim ready = new ManualResetEventSlim();
        Thread ui = new Thread(() =>
        {
            PurchaseForm3 window = new PurchaseForm3();
            window.Shown += (sender, e) => { shown = window; ready.Set(); };
            Application.Run(window);
        });
        ui.SetApartmentState(ApartmentState.STA);
        ui.IsBackground = true;
        ui.Start();
        Assert.True(ready.Wait(60000), "the main window did not open");
        return shown;
    }

    public static void Click(string button)
    {
        Form.Invoke((Action)(() => ((Button)Form.Controls.Find(button, true)[0]).PerformClick()));
    }

    /// <summary>
    /// Opens the page in the window's browser and waits until it has loaded.
    /// </summary>
    public static void Open(string url)
    {
        Form.webBrowser1.Load(url);
        Work.Until(() => Form.webBrowser1.GetMainFrame().Url == url && Eval("document.readyState") == "complete", "loaded " + url);
    }

    public static string Eval(string script)
    {
        return Form.webBrowser1.EvaluateScriptAsync(script).Result.Result?.ToString();
    }
}
