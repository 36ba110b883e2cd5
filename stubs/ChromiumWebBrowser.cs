// Part of the CefSharp stand-in: the browser control, its page and its frames, each page a
// target of the Chromium that Cef.Initialize started, driven through the DevTools protocol.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace CefSharp.WinForms
{
    /// <summary>
    /// A control showing one page target: it paints a screenshot of the page, scaled, after each
    /// load and each script.
    /// </summary>
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly DevTools devTools;
        private readonly Browser browser;
        private readonly Queue<bool> popupAnswers = new Queue<bool>();
        private readonly Queue<string> popupTargets = new Queue<string>();
        private int paintRequests;

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public ILifeSpanHandler LifeSpanHandler { get; set; }
        /// <summary>
        /// This stub keeps the settings but never reads them, so WebSecurity and the file-access
        /// settings have no effect, unlike CefSharp, which applies them to the browser.
        /// </summary>
        public BrowserSettings BrowserSettings { get; set; }

        public ChromiumWebBrowser(string url)
        {
            BackgroundImageLayout = ImageLayout.Stretch;
            DoubleBuffered = true;
            devTools = new DevTools(Cef.Endpoint);
            devTools.EventReceived += OnEvent;
            string targetId = (string)devTools.Call("Target.createTarget", new JObject { ["url"] = "about:blank" }, null).Result["targetId"];
            string sessionId = (string)devTools.Call("Target.attachToTarget", new JObject { ["targetId"] = targetId, ["flatten"] = true }, null).Result["sessionId"];
            browser = new Browser(this, targetId, sessionId);
            Task.WaitAll(Send("Page.enable", null), Send("Runtime.enable", null), devTools.Call("Target.setDiscoverTargets", new JObject { ["discover"] = true }, null));
            Load(url);
        }

        internal Task<JObject> Send(string method, JObject parameters)
        {
            return devTools.Call(method, parameters, browser.SessionId);
        }

        public void Load(string url)
        {
            Send("Page.navigate", new JObject { ["url"] = url });
        }

        public Browser GetBrowser()
        {
            return browser;
        }

        public Frame GetMainFrame()
        {
            return browser.MainFrame;
        }

        public void ExecuteScriptAsync(string script)
        {
            browser.MainFrame.ExecuteJavaScriptAsync(script, "about:blank", 1);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return browser.MainFrame.EvaluateScriptAsync(script);
        }

        private void OnEvent(string method, JObject data, string sessionId)
        {
            if (method == "Target.targetCreated" && (string)data["targetInfo"]["openerId"] == browser.TargetId)
            {
                popupTargets.Enqueue((string)data["targetInfo"]["targetId"]);
                ClosePopups();
            }
            if (sessionId != browser.SessionId)
            {
                return;
            }
            switch (method)
            {
                case "Page.windowOpen":
                    // In CEF, true from OnBeforePopup stops the pop-up from being made; here
                    // Chromium has already opened it, and ClosePopups closes its target
                    // afterwards.
                    popupAnswers.Enqueue(LifeSpanHandler != null && LifeSpanHandler.OnBeforePopup(this, (string)data["url"]));
                    ClosePopups();
                    break;
                case "Page.frameNavigated":
                    if (data["frame"]["parentId"] == null)
                    {
                        MainFrameNavigated((string)data["frame"]["id"], (string)data["frame"]["url"] + (string)data["frame"]["urlFragment"]);
                    }
                    break;
                case "Page.navigatedWithinDocument":
                    if ((string)data["frameId"] == browser.MainFrameId)
                    {
                        MainFrameNavigated(browser.MainFrameId, (string)data["url"]);
                    }
                    break;
                case "Page.frameStoppedLoading":
                    // The arguments carry only the browser, whereas CefSharp's also give the
                    // frame, its URL and the HTTP status code.
                    FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs { Browser = browser });
                    Repaint();
                    break;
                case "Runtime.executionContextCreated":
                    JToken context = data["context"];
                    if ((bool?)context["auxData"]?["isDefault"] == true)
                    {
                        browser.Contexts[(string)context["auxData"]["frameId"]] = (int)context["id"];
                    }
                    break;
                case "Runtime.executionContextsCleared":
                    browser.Contexts.Clear();
                    break;
            }
        }

        private void MainFrameNavigated(string frameId, string url)
        {
            browser.MainFrameId = frameId;
            browser.MainUrl = url;
            AddressChanged?.Invoke(this, new AddressChangedEventArgs { Browser = browser });
        }

        /// <summary>
        /// Pairs each pop-up the page asked for with the target it opened, in order, and closes
        /// those the handler took over.
        /// </summary>
        private void ClosePopups()
        {
            while (popupAnswers.Count > 0 && popupTargets.Count > 0)
            {
                string targetId = popupTargets.Dequeue();
                if (popupAnswers.Dequeue())
                {
                    devTools.Call("Target.closeTarget", new JObject { ["targetId"] = targetId }, null);
                }
            }
        }

        /// <summary>
        /// Asks for a new screenshot; requests made while one is taken are served by one more.
        /// </summary>
        internal void Repaint()
        {
            if (Interlocked.Increment(ref paintRequests) == 1)
            {
                Task.Run(Capture);
            }
        }

        private async Task Capture()
        {
            int served;
            do
            {
                served = paintRequests;
                try
                {
                    JObject shot = await Send("Page.captureScreenshot", null).ConfigureAwait(false);
                    Image page = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)shot["data"])));
                    if (IsHandleCreated)
                    {
                        BeginInvoke((Action)(() => BackgroundImage = page));
                    }
                }
                catch (Exception)
                {
                    // No picture this time (the page is gone, or the window is closing).
                }
            }
            while (Interlocked.Add(ref paintRequests, -served) > 0);
        }
    }
}

namespace CefSharp
{
    using CefSharp.WinForms;

    /// <summary>
    /// The page of a ChromiumWebBrowser: its frames and their URLs.
    /// </summary>
    public class Browser
    {
        private readonly ChromiumWebBrowser control;
        private readonly List<string> frameNumbers = new List<string>();

        internal Browser(ChromiumWebBrowser control, string targetId, string sessionId)
        {
            this.control = control;
            TargetId = targetId;
            SessionId = sessionId;
            MainFrame = new Frame(this, null);
        }

        internal string TargetId { get; }
        internal string SessionId { get; }
        internal string MainFrameId { get; set; }
        internal string MainUrl { get; set; } = "";

        /// <summary>Each frame's own script context, by frame id.</summary>
        internal ConcurrentDictionary<string, int> Contexts { get; } = new ConcurrentDictionary<string, int>();

        public Frame MainFrame { get; }

        /// <summary>
        /// The main frame first, then the child frames in document order.
        /// </summary>
        public List<long> GetFrameIdentifiers()
        {
            // The identifiers are positions in the list of frame ids seen so far, not CEF's frame
            // identifiers; a frame keeps its number for the life of this Browser.
            List<long> identifiers = new List<long>();
            lock (frameNumbers)
            {
                foreach (JToken frame in Frames())
                {
                    if (!frameNumbers.Contains((string)frame["id"]))
                    {
                        frameNumbers.Add((string)frame["id"]);
                    }
                    identifiers.Add(frameNumbers.IndexOf((string)frame["id"]));
                }
            }
            return identifiers;
        }

        /// <summary>
        /// The page's frames as they are now, in document order.
        /// </summary>
        private List<JToken> Frames()
        {
            List<JToken> frames = new List<JToken>();
            AddFrames(control.Send("Page.getFrameTree", null).Result["frameTree"], frames);
            return frames;
        }

        private static void AddFrames(JToken tree, List<JToken> frames)
        {
            frames.Add(tree["frame"]);
            foreach (JToken child in tree["childFrames"] ?? new JArray())
            {
                AddFrames(child, frames);
            }
        }

        public Frame GetFrame(long identifier)
        {
            lock (frameNumbers)
            {
                // An identifier that GetFrameIdentifiers never handed out throws here, where
                // CefSharp gives null.
                return new Frame(this, frameNumbers[(int)identifier]);
            }
        }

        /// <summary>
        /// Runs the script in the frame's own context (the main frame's when frameId is null).
        /// </summary>
        internal Task<JavascriptResponse> Evaluate(string frameId, string script)
        {
            JObject parameters = new JObject { ["expression"] = script, ["returnByValue"] = true };
            int contextId;
            if (frameId != null && frameId != MainFrameId)
            {
                if (!Contexts.TryGetValue(frameId, out contextId))
                {
                    return Task.FromResult(new JavascriptResponse { Message = "The frame has no script context" });
                }
                parameters["contextId"] = contextId;
            }
            return control.Send("Runtime.evaluate", parameters).ContinueWith(done =>
            {
                control.Repaint();
                if (done.IsFaulted)
                {
                    return new JavascriptResponse { Message = done.Exception.InnerException.Message };
                }
                JToken exception = done.Result["exceptionDetails"];
                if (exception != null)
                {
                    return new JavascriptResponse { Message = (string)(exception["exception"]?["description"] ?? exception["text"]) };
                }
                JToken value = done.Result["result"]["value"];
                return new JavascriptResponse { Success = true, Result = value is JValue ? ((JValue)value).Value : value?.ToObject<object>() };
            }, TaskScheduler.Default);
        }

        internal string FrameUrl(string frameId)
        {
            if (frameId == null || frameId == MainFrameId)
            {
                return MainUrl;
            }
            JToken frame = Frames().Find(f => (string)f["id"] == frameId);
            return frame == null ? "" : (string)frame["url"];
        }
    }

    /// <summary>
    /// A frame of a page; its scripts run in the frame's own page context, so a top-level var of
    /// one script is seen by the next.
    /// </summary>
    public class Frame
    {
        private readonly Browser browser;
        private readonly string frameId;

        internal Frame(Browser browser, string frameId)
        {
            this.browser = browser;
            this.frameId = frameId;
        }

        public string Url
        {
            get { return browser.FrameUrl(frameId); }
        }

        /// <summary>The document's current HTML.</summary>
        public Task<string> GetSourceAsync()
        {
            return EvaluateScriptAsync("document.documentElement.outerHTML").ContinueWith(done => (string)done.Result.Result, TaskScheduler.Default);
        }

        /// <summary>
        /// scriptUrl and startLine are ignored, unlike CefSharp, which uses them in error reports.
        /// </summary>
        public void ExecuteJavaScriptAsync(string script, string scriptUrl, int startLine)
        {
            browser.Evaluate(frameId, script);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank", int startLine = 1)
        {
            return browser.Evaluate(frameId, script);
        }
    }
}
