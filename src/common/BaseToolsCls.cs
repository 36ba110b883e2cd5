using System.Net;

namespace TianMaoTaoBao_WholePage.common
{
    public static class BaseToolsCls
    {
        /// <summary>
        /// The browser's cookies, gathered on every page load.
        /// </summary>
        public static CookieContainer container = new CookieContainer();
    }
}
