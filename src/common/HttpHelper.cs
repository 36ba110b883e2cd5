using System.Collections.Generic;
using System.Text;

namespace TianMaoTaoBao_WholePage.common
{
    public static class HttpHelper
    {
        /// <summary>
        /// As PurchaseForm3.OpenUrl, sending the cookie string as the Cookie header; "" on failure.
        /// </summary>
        public static string OpenUrl2(string url, string method, string postData, string cookie, Dictionary<string, string> headers, Encoding encoding)
        {
            Dictionary<string, string> allHeaders = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            allHeaders["Cookie"] = cookie;
            return PurchaseForm3.OpenUrl(url, method, postData, false, allHeaders, encoding);
        }
    }
}
