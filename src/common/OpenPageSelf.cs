using CefSharp;

namespace TianMaoTaoBao_WholePage.common
{
    /// <summary>
    /// Opens a pop-up's page in the same browser instead of a new window.
    /// </summary>
    public class OpenPageSelf : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl)
        {
            chromiumWebBrowser.Load(targetUrl);
            return true;
        }
    }
}
