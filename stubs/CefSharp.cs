// Stand-in for CefSharp, the Chromium browser engine for .NET (not served here). It is not a
// browser: it starts Debian's Chromium headless and drives it through the DevTools protocol, with
// only the members the program calls. Written from the program's calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CefSharp
{
    public class CefSettings
    {
        /// <summary>
        /// This stub ignores the setting, whereas CefSharp then keeps session cookies in the cache
        /// folder between runs.
        /// </summary>
        public bool PersistSessionCookies { get; set; }
        public string Locale { get; set; }
        public string CachePath { get; set; }
        public string AcceptLanguageList { get; set; }
        public string UserAgent { get; set; }
    }

    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public class BrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }
        public CefState UniversalAccessFromFileUrls { get; set; }
        public CefState WebSecurity { get; set; }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
    }

    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface ILifeSpanHandler
    {
        /// <summary>
        /// Asked before a page opens a pop-up; true closes the pop-up.
        /// </summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl);
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public class AddressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// CefSharp's arguments also carry the new Address; here it can only be read through the
        /// browser's main frame.
        /// </summary>
        public Browser Browser { get; internal set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public Browser Browser { get; internal set; }
    }

    public static class Cef
    {
        private static Process chromium;
        private static DevTools devTools;

        /// <summary>The browser's DevTools WebSocket address.</summary>
        internal static string Endpoint { get; private set; }

        public static bool IsInitialized
        {
            get { return chromium != null; }
        }

        /// <summary>
        /// Starts Chromium with the settings; once per process, as in CEF later calls throw.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            if (chromium != null)
            {
                throw new InvalidOperationException("The browser engine can be initialized only once per process");
            }
            string dataDir = settings.CachePath.Replace('\\', '/');
            Directory.CreateDirectory(dataDir);
            string portFile = Path.Combine(dataDir, "DevToolsActivePort");
            File.Delete(portFile);
            // CEF has no pop-up blocker: every pop-up goes to the LifeSpanHandler.
            ProcessStartInfo start = new ProcessStartInfo("chromium",
                "--headless --disable-popup-blocking --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking --disable-component-update --disable-sync --remote-debugging-port=0" +
                " \"--user-data-dir=" + dataDir + "\" \"--lang=" + settings.Locale + "\" \"--accept-lang=" + settings.AcceptLanguageList + "\" \"--user-agent=" + settings.UserAgent + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            chromium = Process.Start(start);
            chromium.BeginOutputReadLine();
            chromium.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Shutdown();
            for (int waited = 0; waited < 30000; waited += 100)
            {
                string[] lines = File.Exists(portFile) ? File.ReadAllLines(portFile) : new string[0];
                if (lines.Length >= 2)
                {
                    Endpoint = "ws://127.0.0.1:" + lines[0] + lines[1];
                    return true;
                }
                Thread.Sleep(100);
            }
            Shutdown();
            throw new TimeoutException("Chromium did not open its DevTools port");
        }

        private static void Shutdown()
        {
            try
            {
                chromium.Kill();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas CefSharp makes the process DPI-aware here.
        /// </summary>
        public static void EnableHighDPISupport()
        {
        }

        public static CookieManager GetGlobalCookieManager()
        {
            return new CookieManager();
        }

        public class CookieManager
        {
            /// <summary>
            /// Hands every cookie of the browser to the visitor, in order, then disposes it.
            /// </summary>
            public bool VisitAllCookies(ICookieVisitor visitor)
            {
                lock (typeof(Cef))
                {
                    devTools = devTools ?? new DevTools(Endpoint);
                }
                JArray cookies = (JArray)devTools.Call("Storage.getCookies", null, null).Result["cookies"];
                for (int i = 0; i < cookies.Count; i++)
                {
                    bool deleteCookie = false;
                    Cookie cookie = new Cookie { Name = (string)cookies[i]["name"], Value = (string)cookies[i]["value"], Domain = (string)cookies[i]["domain"] };
                    // A deleteCookie the visitor sets to true is ignored here, while CefSharp
                    // deletes that cookie; the visit also runs on the caller's thread before this
                    // method returns, not later on CEF's own thread.
                    if (!visitor.Visit(cookie, i, cookies.Count, ref deleteCookie))
                    {
                        break;
                    }
                }
                visitor.Dispose();
                // Always true here; CefSharp gives false when the cookies cannot be reached.
                return true;
            }
        }
    }
}
