/*
 * Hosts an embedded Chromium browser (CefSharp) in the lower panel and a row of buttons that drive
 * whatever page it shows. The Load handler initializes CEF once per process, creates the browser
 * on a fixed offer page, and hooks AddressChanged and FrameLoadEnd. On every frame load, all
 * cookies are copied into a header-style string, a static dictionary and a shared container, and
 * URL checks set private flags that mark which kind of page was reached. Button handlers inject
 * JavaScript into the live page to pick a colour and size, fill and save an address, edit a memo
 * inside a child frame, or mark up an order page; some of them wait on fixed sleeps. Get_ItemInfo
 * turns a product page's HTML into a dictionary with Chinese keys by searching between text
 * markers. Its multi-valued entries are joined with two marker strings, and static helpers decode
 * escapes, enlarge thumbnail URLs, fetch URLs and cut text between markers.
 */
using CefSharp.WinForms;
using CefSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using TianMaoTaoBao_WholePage.common;
using WindowsInput;
using WindowsInput.Native;

namespace TianMaoTaoBao_WholePage
{
    public partial class PurchaseForm3 : Form
    {
        /// <summary>
        /// Builds only the designer controls; the browser is created later in PurchaseForm3_Load,
        /// so webBrowser1 stays null until the form has loaded.
        /// </summary>
        public PurchaseForm3()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Created in PurchaseForm3_Load and docked into panel2. Every button handler calls into
        /// it, so a handler that runs while it is still null throws a NullReferenceException.
        /// </summary>
        public ChromiumWebBrowser webBrowser1;
        /// <summary>
        /// Holds the worker thread started by button2_Click; each click starts a new thread and
        /// overwrites this reference without waiting for the previous one.
        /// </summary>
        private Thread trd = null;
        private string outaddress = "";
        /// <summary>
        /// The three database paths are built from the process's current directory when the form is
        /// constructed, so they follow the working directory rather than the executable's folder.
        /// </summary>
        private string Dpshop_Db = Directory.GetCurrentDirectory() + "\\Dp.sqlite";
        private string Order_Db= Directory.GetCurrentDirectory() + "\\Order.sqlite";
        private string Purchase_Db = Directory.GetCurrentDirectory() + "\\Purchase.sqlite";
        /// <summary>
        /// Cookie header text ("name=value; " pairs) rebuilt on each frame load by
        /// visitor_SendCookie and saved under "logincookie" on the checkout and address pages.
        /// </summary>
        string ltcook = "";
        /// <summary>
        /// When non-empty, this name is written into the login page's username box each time that
        /// page finishes a frame load.
        /// </summary>
        public string uname = "";
        /// <summary>
        /// Static, so every instance of the form shares it; it is keyed by cookie name only, so two
        /// cookies with the same name on different domains end up as one entry holding the value
        /// visited last.
        /// </summary>
        public static Dictionary<string, string> MyCookies = new Dictionary<string, string>();
        /// <summary>
        /// Static container that OpenUrl attaches when useCookie is true and then fills with that
        /// response's cookies; visitor_SendCookie writes to BaseToolsCls.container, not to this
        /// one.
        /// </summary>
        public static CookieContainer container = new CookieContainer();
        /// <summary>
        /// Size tokens tried in array order by HandleXiaoTu; only the first token found in a URL is
        /// swapped for 800x800.
        /// </summary>
        private static string[] xiaotu_array = new string[] { "10x10", "20x20", "30x30", "40x40", "50x50", "60x60", "70x70", "80x80", "90x90" };//消除小图
        public string buy_id = "";
        private string shopid = "";
        private string sellerid = "";
        /// <summary>
        /// Set to true by WebBrowser1_AddressChanged when the main frame is on the delivery-address
        /// frame page.
        /// </summary>
        private bool autodizhi = false;
        /// <summary>
        /// goodurl, Buyurl and zhifuflag are set to true by WebBrowser1_FrameLoadEnd when the
        /// main-frame URL matches a product page, a checkout page or a successful payment result;
        /// that handler only ever sets them to true.
        /// </summary>
        private bool goodurl = false;
        private bool Buyurl = false;
        private bool zhifuflag = false;
        private bool flag = false;
        /// <summary>
        /// Runs when the form loads: prepares the cache folder, configures and initializes CEF,
        /// then creates the browser and wires its events. Any exception is caught and ignored, so a
        /// failure here leaves webBrowser1 null without any message to the user.
        /// </summary>
        private void PurchaseForm3_Load(object sender, EventArgs e)
        {
            try
            {
                // The cache sits under the current directory; CEF stores its profile and persisted
                // session cookies there, which keeps a login across restarts.
                string cachePath = Directory.GetCurrentDirectory() + "\\" + "Cache\\Ali";
                if (!Directory.Exists(cachePath))
                {
                    Directory.CreateDirectory(cachePath);
                }
                CefSettings setting = new CefSettings();
                setting.PersistSessionCookies = true;
                setting.Locale = "zh-CN";
                setting.CachePath = cachePath;
                setting.AcceptLanguageList = "zh-CN,zh;q=0.8";
                setting.PersistSessionCookies = true;
                // A fixed desktop Chrome user-agent string replaces CEF's default for every
                // request the browser makes.
                setting.UserAgent = "Mozilla/5.0(Windows NT 6.1; WOW64) AppleWebKit/537.36(KHTML, like Gecko) Chrome/70.0.3538.102 Safari/537.36";
                // Cef.Initialize may run only once per process, so this check lets the form be
                // opened a second time without a second initialization.
                if (!Cef.IsInitialized)
                {
                    Cef.Initialize(setting);
                }
                Cef.EnableHighDPISupport();

                // Fixed start page. GetSkuID and Get_ItemInfo later parse whatever page is loaded
                // when their buttons are pressed, not this URL.
                string url = "https://m.1688.com/offer/607204723652.html?spm=a26g8.7664810.0.0&__noNativeRedirect__=1&scm=1007.27014.156279.0";
                //設置webbrowser
                webBrowser1 = new ChromiumWebBrowser(url);
                // panel2 fills the area under the 75-pixel button panel, and the browser is docked
                // to fill panel2.
                this.panel2.Controls.Add(webBrowser1);

                // Local file URLs may read other files and other origins, while web security
                // itself stays enabled; the settings object is assigned to the browser before its
                // events are hooked.
                var browserSettings = new BrowserSettings();
                browserSettings.FileAccessFromFileUrls = CefState.Enabled;
                browserSettings.UniversalAccessFromFileUrls = CefState.Enabled;
                browserSettings.WebSecurity = CefState.Enabled;
                webBrowser1.BrowserSettings = browserSettings;


                webBrowser1.LifeSpanHandler = new common.OpenPageSelf();
                this.webBrowser1.Dock = DockStyle.Fill;
                // FrameLoadEnd fires once per frame, child frames included, so the cookie visit
                // and the URL checks can run several times for one page; the checks always read
                // the main frame's URL.
                this.webBrowser1.AddressChanged += WebBrowser1_AddressChanged;

                this.webBrowser1.FrameLoadEnd += WebBrowser1_FrameLoadEnd;
            }
            catch (Exception)
            {

            }


        }
        /// <summary>
        /// Reads the main frame's URL rather than e.Address. It only ever raises autodizhi to true,
        /// and every other address leaves the flag unchanged.
        /// </summary>
        private void WebBrowser1_AddressChanged(object sender, AddressChangedEventArgs e)
        {
            if (e.Browser.MainFrame.Url.Contains("member1.taobao.com/member/fresh/deliver_address_frame.htm"))
            {
                autodizhi = true;
                return;
            }
        }
        /// <summary>
        /// Called once for each cookie during a VisitAllCookies pass, on whatever thread CEF uses
        /// for the visit. Each cookie is mirrored into ltcook, MyCookies and
        /// BaseToolsCls.container.
        /// </summary>
        private void visitor_SendCookie(CefSharp.Cookie obj)
        {
            System.Net.Cookie newCookie = new System.Net.Cookie(obj.Name, obj.Value);
            // Each cookie is appended as "name=value; ". Cookies a=1 and b=2 give "a=1; b=2; ".
            // ltcook is cleared before each visit of the cookie store.
            ltcook = ltcook + obj.Name + "=" + obj.Value + "; ";
            // CookieContainer.Add rejects a cookie with an empty domain, so the CEF domain is
            // copied over before the cookie is added.
            newCookie.Domain = obj.Domain;

            // The name-only key means a later cookie with the same name replaces the stored value
            // instead of adding a second entry.
            if (MyCookies.ContainsKey(obj.Name))
            {
                MyCookies[obj.Name] = obj.Value;
            }
            else
            {
                MyCookies.Add(obj.Name, obj.Value);
            }

            // A cookie already in the container with the same name, domain and path is replaced,
            // so repeated visits don't pile up duplicates there.
            BaseToolsCls.container.Add(newCookie);


        }
        /// <summary>
        /// Adapts CEF's cookie-visitor callback into a .NET event so the form can handle each
        /// cookie in visitor_SendCookie; it holds no resources, so Dispose is empty.
        /// </summary>
        public class CookieVisitor : ICookieVisitor
        {
            public event Action<CefSharp.Cookie> SendCookie;



            public void Dispose()
            {

            }

            /// <summary>
            /// CEF calls this once per stored cookie, with count as its position and total as the
            /// number of cookies. Setting deleteCookie to false leaves the cookie in the store, and
            /// returning true asks for the next one; with no subscriber the cookie is just skipped.
            /// </summary>
            public bool Visit(CefSharp.Cookie cookie, int count, int total, ref bool deleteCookie)

            {
                deleteCookie = false;
                SendCookie?.Invoke(cookie);
                return true;

            }
        }
        /// <summary>
        /// fukuanflag, remakeflag and remakesub are raised by WebBrowser1_FrameLoadEnd when the
        /// main frame reaches the payment cashier, the memo-edit page or the bought-items list.
        /// </summary>
        private bool fukuanflag = false;//采购详情支付
        private bool remakeflag = false;//修改备注
        private bool remakesub = false;//是否保持到服务器
        /// <summary>
        /// Runs after every frame load. It first snapshots all cookies, then checks the main
        /// frame's URL against known pages to fill in the username or set flags; a URL can match
        /// more than one check.
        /// </summary>
        private void WebBrowser1_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // A new visitor is created and subscribed on each call, so earlier visitors and their
            // handlers are not reused.
            CookieVisitor visitor = new CookieVisitor();
            visitor.SendCookie += new Action<CefSharp.Cookie>(visitor_SendCookie);

            var cookieManager = Cef.GetGlobalCookieManager();
            // ltcook is emptied before the visit so it holds only the cookies of this pass.
            ltcook = "";
            cookieManager.VisitAllCookies(visitor);

            // The username is filled in only when uname was set by the caller; an empty uname
            // leaves the login page untouched.
            if (!string.IsNullOrEmpty(uname))
            {
                if (e.Browser.MainFrame.Url.Contains("login.taobao.com/member/login.jhtml"))
                {
                    // JavaScriptStringEncode escapes quotes and backslashes, so the name stays
                    // inside the single-quoted JavaScript literal. The "about:blank" and 1
                    // arguments are the script URL and start line CEF uses in error reports.
                    e.Browser.MainFrame.ExecuteJavaScriptAsync("document.getElementById('TPL_username_1').value='" + HttpUtility.JavaScriptStringEncode(uname) + "'", "about:blank", 1);
                }
            }
            // Checkout pages set Buyurl and store the current cookie string under "logincookie"
            // through Helper.SaveValue.
            if (e.Browser.MainFrame.Url.Contains("buy.taobao.com") || e.Browser.MainFrame.Url.Contains("order/confirm_order.htm"))
            {
                Buyurl = true;
                Helper.SaveValue("logincookie", ltcook);
            }
            // The delivery-address management page stores the cookie string as well, without
            // setting a flag.
            if (e.Browser.MainFrame.Url.Contains("member1.taobao.com/member/fresh/deliver_address.htm"))
            {
                Helper.SaveValue("logincookie", ltcook);
            }
            //淘宝商品详情页判断
            if (e.Browser.MainFrame.Url.Contains("h5.m.taobao.com/awp/core/detail.htm") || e.Browser.MainFrame.Url.Contains("item.taobao.com/item.htm") || e.Browser.MainFrame.Url.Contains("detail.tmall.com/item.htm") || e.Browser.MainFrame.Url.Contains("detail.yao.95095.com/item.htm"))
            {
                // Any of the four product-detail URL forms, mobile or desktop, counts as a product
                // page.
                goodurl = true;
            }

            //支付宝付款判断
            if (e.Browser.MainFrame.Url.Contains("alipay.com/standard/result/payResult.htm") && e.Browser.MainFrame.Url.Contains("statusCode=SUCCESS"))
            {
                zhifuflag = true;
            }
            //淘宝付款判断 马上付款页面
            if (e.Browser.MainFrame.Url.Contains("maliprod.alipay.com/w/trade_pay.do?") || e.Browser.MainFrame.Url.Contains("alipay.com/standard/lightpay/lightPayCashier.htm"))
            {
                // Either cashier URL form counts as reaching the payment page.
                fukuanflag = true;
            }
            //修改淘宝订单备注页面
            if (e.Browser.MainFrame.Url.Contains("trade.taobao.com/trade/memo/update_buy_memo.htm"))
            {
                // The memo-update page sets remakeflag.
                remakeflag = true;
            }

            //已买到的宝贝页面
            if (e.Browser.MainFrame.Url.Contains("buyertrade.taobao.com/trade/itemlist/list_bought_items.htm"))
            {
                // The bought-items list page sets remakesub.
                remakesub = true;
            }
        }



        /// <summary>
        /// 匹配SKU
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            //尺码
            string chima = "XL";
            //颜色
            string yanse = "黑色";
            //采购数量
            int num = 1;
            //采购产品链接
            string url = "https://detail.1688.com/offer/601778488427.html?spm=a260j.12536027.jr601u7p.1.71451adeYkLvqQ";
            // Colour 黑色, size XL, quantity 1 and the offer URL are fixed literals. GetSkuID takes
            // only the offer ID from the URL and searches the page the browser currently shows.
            string str = "";
            GetSkuID(url, yanse, chima, num);
        }
        /// <summary>
        /// 获取sku图片  并设置已选  
        /// </summary>
        /// <param name="url"></param>
        private void GetSkuID(string itemUrl, string yanse, string chima, int num)
        {
            // GetSourceAsync().Result blocks the calling UI thread until CEF returns the page
            // HTML. All string searches below run on this one snapshot, taken before any click.
            string pageSource = webBrowser1.GetMainFrame().GetSourceAsync().Result;
            // GetZhongjianStr with mode 1 takes the first class="list-leading" and cuts up to the
            // next </ul>; it returns "" when either marker is missing.
            string colorListHtml = GetZhongjianStr(pageSource, @"class=""list-leading""", "</ul>", "", "", 1, 1);

            List<string> colorlist = BaseTools.str_FindStr(colorListHtml, "<li>", "</li>", 0, true, false, false, "", "", "", "");
            string str = "";
            // "&" is appended before the search, so an offer URL without a query string is handled
            // the same way. For ".../offer/601778488427.html?spm=..." the text between "offer/"
            // and ".htm" is "601778488427".
            string offerId = GetZhongjianStr(itemUrl + "&", @"offer/", ".htm", "", "", 1, 1);

            // The index i of the matching li is used as the index into all elements with class
            // 'image'. This holds only if each li carries exactly one such element, in the same
            // order, with none before the list.
            if (colorlist.Count > 0)
            {
                for (int i = 0; i < colorlist.Count; i++)
                {
                    string colorTitle = GetZhongjianStr(colorlist[i], "title=\"", "\"", "", "", 1, 1);
                    if (colorTitle == yanse)
                    {
                        // The leading "javascript:" is read by the JavaScript engine as a
                        // statement label, so the snippet runs as plain script.
                        str = "javascript:document.getElementsByClassName('image')[" + i + "].click()";
                        // ExecuteScriptAsync queues the click and returns at once; break stops at
                        // the first colour whose title matches.
                        webBrowser1.ExecuteScriptAsync(str);
                        break;
                    }
                }
            }

            // The size rows come from the first class="table-sku" block up to its </table>, taken
            // from the same HTML snapshot.
            string skuTableHtml = GetZhongjianStr(pageSource, @"class=""table-sku""", "</table>", "", "", 1, 1);
            List<string> skuRows = BaseTools.str_FindStr(skuTableHtml, "<tr", "</tr>", 0, true, false, false, "", "", "", "");

            if (skuRows.Count > 0)
            {
                for (int i = 0; i < skuRows.Count; i++)
                {
                    // &quot; is stripped so the skuName value can be read. The value ends at the
                    // next comma.
                    string rowSize = GetZhongjianStr(skuRows[i].Replace("&quot;", ""), "skuName:", ",", "", "", 1, 1);
                    // The size must match exactly, so "XL" does not match "XL码" or " XL".
                    if (rowSize == chima)
                    {
                        // The click index is one past the row index: row 0 clicks the second
                        // 'amount-up' element, and row 2 clicks the fourth.
                        int amountUpIndex = i + 1;
                        str = "javascript:document.getElementsByClassName('amount-up')[" + amountUpIndex + "].click()";

                        // A single click is queued for the first matching row, and the loop ends.
                        webBrowser1.ExecuteScriptAsync(str);
                        break;
                    }
                }
            }

            //解析所有尺码检测数量
            Task<JavascriptResponse> rowCountTask = webBrowser1.GetMainFrame().EvaluateScriptAsync("document.getElementsByTagName('tr').length", null);
            // The row count is read from the live page, so it can differ from the rows found in
            // the snapshot above; Wait blocks until the script returns.
            string rowCount = "";
            rowCountTask.Wait();
            // Result.Result is null when the script fails or yields nothing, and rowCount then
            // stays empty so the loop below is skipped.
            if (rowCountTask.Result.Result != null)
            {
                rowCount = rowCountTask.Result.Result.ToString();
            }

            rowCountTask.Dispose();
            if (!string.IsNullOrEmpty(rowCount))
            {
                // Each row costs one synchronous script round trip, so a table of 20 rows means 20
                // waits in a row on the UI thread.
                for (int i = 0; i < Convert.ToInt32(rowCount); i++)
                {
                    str = "";
                    Task<JavascriptResponse> skuConfigTask = webBrowser1.EvaluateScriptAsync("document.getElementsByTagName('tr')[" + i + "].getAttribute('data-sku-config')");
                    skuConfigTask.Wait();
                    // getAttribute returns null for a row without data-sku-config, and that row is
                    // skipped.
                    if (skuConfigTask.Result.Result != null)
                    {

                        // The search pattern has literal quotes, so it matches only when the
                        // attribute text contains real quotes after &quot; is removed.
                        string skuname = GetZhongjianStr(skuConfigTask.Result.Result.ToString().Replace("&quot;", ""), @"""skuName"":""", @""",", "", "", 1, 1);
                        if (skuname == chima)
                        {
                            // Assigning style replaces any inline style the row had with red text;
                            // this call is not awaited.
                            webBrowser1.EvaluateScriptAsync("document.getElementsByTagName('tr')[" + i + "].style='color:red'");
                        }
                    }
                    skuConfigTask.Dispose();
                }
            }
        }

        /// <summary>
        /// 点击2次，选中后手动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // The address steps sleep between script calls, so they run on a background thread to
            // keep the UI responsive. IsBackground lets the process exit without waiting for the
            // thread.
            trd = new Thread(() => AutoDiZhi2());
            trd.IsBackground = true;
            trd.Start();
        }
        /// <summary>
        /// Opens the temporary-address editor, pastes a fixed address and triggers parsing, then
        /// clicks the second save button. Each step waits a fixed 500 ms, so on a slower page a
        /// later click can run before its element exists.
        /// </summary>
        private void AutoDiZhi2()
        {
            // Clicks the first element with both classes 'edit-temp-address' and 'link-lesser'.
            string openEditorScript = "javascript:document.getElementsByClassName('edit-temp-address link-lesser')[0].click()";
            webBrowser1.ExecuteScriptAsync(openEditorScript);
            Thread.Sleep(500);

            //地址填写
            string fillAddressScript = @" var el = document.getElementsByClassName('copy-address')[0]; el.value = '某省某市某区 示例大厦1号 张三 13000000000'; var evtObj,evtType = 'keyup',keyCode = 65;  if (document.createEvent) { if (window.KeyEvent) { evtObj = document.createEvent('KeyEvents'); evtObj.initKeyEvent(evtType, true, true, window, true, false, false, false, keyCode, 0); } else { evtObj = document.createEvent('UIEvents'); evtObj.initUIEvent(evtType, true, true, window, 1); delete evtObj.keyCode; if (typeof evtObj.keyCode === ""undefined"") { Object.defineProperty(evtObj, ""keyCode"", { value: keyCode });  } else {  evtObj.key = String.fromCharCode(keyCode); }} el.dispatchEvent(evtObj); } else if (document.createEventObject) { evtObj = document.createEventObject(); evtObj.keyCode = keyCode; el.fireEvent('on' + evtType, evtObj);} var event = document.createEvent('HTMLEvents'); event.initEvent('change',true,true,document.defaultView);  el.dispatchEvent(event); document.getElementsByClassName('transform-address')[0].removeAttribute('disabled');  document.getElementsByClassName('transform-address')[0].click(); setTimeout(function () { var els = document.getElementsByClassName('save'); for (var i = 0, len = els.length; i < len; i ++) {  var _el = els[i];  if ( window.getComputedStyle(_el).display !== 'none') { _el.click();  break;}}}, 1000); ";
            // This assignment replaces the script above before it runs. The version that runs
            // stops after clicking transform-address, and saving is left to saveScript below. The
            // script puts the text into the copy-address box and sends a synthetic keyup (keyCode
            // 65) and a change event so the page's own listeners see the input. It then enables
            // and clicks the transform-address button.
            fillAddressScript = @" var el = document.getElementsByClassName('copy-address')[0]; el.value = '某省某市某区 示例大厦1号 张三 13000000000'; var evtObj,evtType = 'keyup',keyCode = 65;  if (document.createEvent) { if (window.KeyEvent) { evtObj = document.createEvent('KeyEvents'); evtObj.initKeyEvent(evtType, true, true, window, true, false, false, false, keyCode, 0); } else { evtObj = document.createEvent('UIEvents'); evtObj.initUIEvent(evtType, true, true, window, 1); delete evtObj.keyCode; if (typeof evtObj.keyCode === ""undefined"") { Object.defineProperty(evtObj, ""keyCode"", { value: keyCode });  } else {  evtObj.key = String.fromCharCode(keyCode); }} el.dispatchEvent(evtObj); } else if (document.createEventObject) { evtObj = document.createEventObject(); evtObj.keyCode = keyCode; el.fireEvent('on' + evtType, evtObj);} var event = document.createEvent('HTMLEvents'); event.initEvent('change',true,true,document.defaultView);  el.dispatchEvent(event); document.getElementsByClassName('transform-address')[0].removeAttribute('disabled');  document.getElementsByClassName('transform-address')[0].click(); ";
            webBrowser1.ExecuteScriptAsync(fillAddressScript);
            Thread.Sleep(500);

            // Uses the second save button ([1]), unlike AutoDiZhi and button3_Click, which click
            // the first ([0]).
            string saveScript = "javascript:document.getElementsByClassName('button lang-button button-stress button-important save')[1].click()";
            webBrowser1.ExecuteScriptAsync(saveScript);
        }
        /// <summary>
        /// Mixes injected clicks with real mouse and keyboard input. Invoke runs InText and InText1
        /// on the form's thread, and the calling thread blocks until each returns; the 2-second
        /// sleeps give the page time to react between steps.
        /// </summary>
        private void AutoDiZhi()
        {
            string openEditorScript = "javascript:document.getElementsByClassName('edit-address-info link-lesser')[0].click()";
            webBrowser1.ExecuteScriptAsync(openEditorScript);

            // Clicks the element with id radio10 right after the editor click, without waiting for
            // the editor to open.
            string chooseRadioScript = "javascript:document.getElementById('radio10').click()";
            webBrowser1.ExecuteScriptAsync(chooseRadioScript);

            // InText clicks into the page with the real mouse, tabs to a field and types the
            // address, so the form window must stay where it is and keep focus during this step.
            this.Invoke(new Bind2(InText));

            Thread.Sleep(2000);
            // The same transform-address button is clicked here and again after the next pause;
            // the second click is the one the existing comment labels as confirmation.
            string parseAddressScript = "javascript:document.getElementsByClassName('transform-address button lang-button')[0].click()";
            webBrowser1.ExecuteScriptAsync(parseAddressScript);
            this.Invoke(new Bind2(InText1));

            Thread.Sleep(2000);

            //点击确认
            string confirmScript = "javascript:document.getElementsByClassName('transform-address button lang-button')[0].click()";
            webBrowser1.ExecuteScriptAsync(confirmScript);
            Thread.Sleep(500);

            // Saves with the first save button ([0]).
            string saveScript = "javascript:document.getElementsByClassName('button lang-button button-stress button-important save')[0].click()";
            webBrowser1.ExecuteScriptAsync(saveScript);
        }

        /// <summary>
        /// Moves the real mouse to a point computed from the form's screen position and the browser
        /// size, then left-clicks it. xx and yy scale pixels to the 0–65535 absolute range that
        /// InputSimulator's MoveMouseTo expects. On a 1920x1080 screen, 65535/1920 gives 34 and
        /// 65535/1080 gives 60 after integer division. With the form at (100,50) and a 1515x725
        /// browser, the point is (100+688.6, 50+145) = (788.6, 195), which maps to (26812, 11700).
        /// </summary>
        private void InText1()
        {
            //尝试录入
            Point point = base.Location;
            WindowsInput.InputSimulator inputSimulator = new WindowsInput.InputSimulator();
            int xx = 0xffff / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int yy = 0xffff / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //定位坐标

            double xxx = point.X + webBrowser1.Width / 2.2;
            // The offset is measured from the form's outer top-left corner, not from the browser's
            // own position under the 75-pixel button panel.
            double yyy = point.Y + webBrowser1.Height / 5;

            inputSimulator.Mouse.MoveMouseTo(xxx * xx, yyy * yy);
            inputSimulator.Mouse.Sleep(300);
            inputSimulator.Mouse.LeftButtonClick();

            // Disabling the input method for the form and the browser keeps later simulated
            // keystrokes from being turned into IME composition.
            this.ImeMode = ImeMode.Disable;
            webBrowser1.ImeMode = ImeMode.Disable;

        }
        /// <summary>
        /// Does the same click as InText1, then presses Tab twelve times to move focus and types
        /// the fixed address as Unicode text. Which field ends up with the text depends entirely on
        /// the page's tab order at that moment.
        /// </summary>
        private void InText()
        {
            Point point = base.Location;
            WindowsInput.InputSimulator inputSimulator = new WindowsInput.InputSimulator();
            int xx = 0xffff / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int yy = 0xffff / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //定位坐标

            double xxx = point.X + webBrowser1.Width / 2.2;
            double yyy = point.Y + webBrowser1.Height / 5;

            inputSimulator.Mouse.MoveMouseTo(xxx * xx, yyy * yy);
            inputSimulator.Mouse.Sleep(300);
            inputSimulator.Mouse.LeftButtonClick();

            this.ImeMode = ImeMode.Disable;
            webBrowser1.ImeMode = ImeMode.Disable;
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);
            inputSimulator.Keyboard.KeyPress(VirtualKeyCode.TAB);

            // TextEntry sends the characters as Unicode input, so the Chinese text reaches the
            // focused field whatever the keyboard layout is.
            inputSimulator.Keyboard.TextEntry("某省某市某区 示例大厦1号 张三 13000000000");
        }

        /// <summary>
        /// Runs on the UI thread: it queues the parse click, and Thread.Sleep(500) freezes the form
        /// while CEF handles that click on its own threads. Then it clicks the first save button.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            string parseAddressScript = "javascript:document.getElementsByClassName('transform-address button lang-button')[0].click()";
            webBrowser1.ExecuteScriptAsync(parseAddressScript);
            Thread.Sleep(500);
            string saveScript = "javascript:document.getElementsByClassName('button lang-button button-stress button-important save')[0].click()";
            webBrowser1.ExecuteScriptAsync(saveScript);
        }

        /// <summary>
        /// Fetches one order's detail page with a fixed cookie string, reads the tracking number,
        /// the carrier and the logistics data attributes, then requests the logistics-trace
        /// endpoint with those values.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            string bfbf = "COOKIE_PLACEHOLDER_1";
            string cookie = "COOKIE_PLACEHOLDER_2";

            string orderId = "504738208253448114";
            // The order ID and the tracking parameters are fixed literals inside the URL.
            string url = "https://trade.1688.com/order/new_step_order_detail.htm?orderId=" + orderId + "&tracelog=20120313bscentertologisticsbuyer&#logisticsTabTitle";
            // The order page is fetched with the cookie string and decoded as GBK.
            string orderPage = HttpHelper.OpenUrl2(url, "GET", "", cookie, null, Encoding.GetEncoding("gbk"));
            string startStr = "";
            string endStr = "";
            List<string> strlist = null;
            string yundanhao = "";
            string wuliugs = "";
            string wuliucode = "";
            // Parsing happens only when the page contains 物流信息; otherwise every result stays
            // empty.
            if (orderPage.Contains("物流信息"))
            {

                // Two-step cut: first the text after 运单号码： up to "/dd>", then inside that the
                // value cell up to the next "<".
                startStr = "运单号码：";
                endStr = @"/dd>";
                strlist = BaseTools.str_FindStr(orderPage, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (strlist != null && strlist.Count > 0)
                {
                    startStr = "<dd class=\"info-item-val\">";
                    endStr = "<";
                    strlist = BaseTools.str_FindStr(strlist[0], startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist != null && strlist.Count > 0)
                    {


                        // Newlines and tabs around the value are removed, so "\n\t1234\t" becomes
                        // "1234".
                        yundanhao = strlist[0].Replace("\n", "").Replace("\t", "");
                    }



                }

                startStr = "物流公司：";
                endStr = @"/dd>";
                strlist = BaseTools.str_FindStr(orderPage, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (strlist != null && strlist.Count > 0)
                {
                    startStr = "<dd class=\"info-item-val\">";
                    endStr = "<";
                    strlist = BaseTools.str_FindStr(strlist[0], startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist != null && strlist.Count > 0)
                    {


                        // The carrier name gets the same cleanup, and a fixed parenthesised suffix
                        // is also removed from it.
                        wuliugs = strlist[0].Replace("\n", "").Replace("\t", "").Replace("(4009565656)", "");
                    }




                }

                // Takes the opening tag of the element with class logistics-flow-exposure, up to
                // its first ">", and reads its data- attributes from that tag alone.
                startStr = @"class=""logistics-flow-exposure""";
                endStr = ">";
                strlist = BaseTools.str_FindStr(orderPage, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (strlist.Count > 0)
                {
                    string str = strlist[0];
                    string logisticsId = "";
                    string companyName = "";
                    string companyNo = "";
                    string billNo = "";
                    string tradeId = "";
                    // Each attribute value is read from after its opening quote up to the next
                    // quote; a missing attribute leaves its variable empty.
                    startStr = @"data-companyno=""";
                    endStr = @"""";
                    strlist = BaseTools.str_FindStr(str, startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist.Count > 0)
                    {
                        companyNo = strlist[0];
                    }
                    startStr = "data-billno=\"";
                    endStr = "\"";
                    strlist = BaseTools.str_FindStr(str, startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist.Count > 0)
                    {
                        billNo = strlist[0];
                    }
                    // data-companyName is searched with a capital N, unlike the other attribute
                    // names here.
                    startStr = @"data-companyName=""";
                    endStr = @"""";
                    strlist = BaseTools.str_FindStr(str, startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist.Count > 0)
                    {
                        companyName = strlist[0];
                    }
                    startStr = "data-logisticsid=\"";
                    endStr = "\"";
                    strlist = BaseTools.str_FindStr(str, startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist.Count > 0)
                    {
                        logisticsId = strlist[0];
                    }
                    startStr = "data-orderid=\"";
                    endStr = "\"";
                    strlist = BaseTools.str_FindStr(str, startStr, endStr, 1, false, false, false, "", "", "", "");
                    if (strlist.Count > 0)
                    {
                        tradeId = strlist[0];
                    }

                    //获取物流异常
                    string traceUrl = "https://wuliu.1688.com/order/ajax/logistics_trace_ajax.jsx?_input_charset=UTF-8&callback=jQuery17206685000385273367_1574233788664&tradeId=" + tradeId + "&mailNo=" + billNo + "&cpCode=" + companyNo + "&cpName=" + companyName + "&tradeSourceType=&logisticsId=" + logisticsId + "&viewType=buyer";
                    // The trace request uses the same cookie and GBK decoding as the order page;
                    // the response text is kept in html.
                    string html = HttpHelper.OpenUrl2(traceUrl, "GET", "", cookie, null, Encoding.GetEncoding("gbk"));
                }


            }
        }

        /// <summary>
        /// Marks up an order confirmation page: it styles the sender and item blocks, opens and
        /// fills the message box, and adds a red note after the last element with class 'control'.
        /// Each EvaluateScriptAsync is a separate call; later calls use the globals textareaDom and
        /// node made by earlier ones, so they depend on running in the order they are sent.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            //寄件人
            webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('address-info')[0].style='font-size:16px;color:red'");
            //寄件人手机号/物品名称相似度校验（重要）
            webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('offer-sku')[0].style='font-size:12px;color:red'");
            //留言
            webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('textarea-trigger')[0].style.display='none'");
            // Hides the message trigger and shows the textarea content block directly, so the
            // textarea can be reached without a user click.
            webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('textarea-content')[0].style.display='block'");
            webBrowser1.EvaluateScriptAsync("var textareaDom = document.getElementsByTagName('textarea')[0]");
            // The focus listener writes '123123' into the textarea. The focus, change and blur
            // events sent next make the page's own handlers see the new value.
            webBrowser1.EvaluateScriptAsync(@"textareaDom.addEventListener(""focus"", function() { textareaDom.value = '123123';});");
            webBrowser1.EvaluateScriptAsync("textareaDom.dispatchEvent(new Event('focus', {bubbles: true, cancelable: true}))");
            webBrowser1.EvaluateScriptAsync("textareaDom.dispatchEvent(new Event('change', {bubbles: true, cancelable: true}))");
            webBrowser1.EvaluateScriptAsync("textareaDom.dispatchEvent(new Event('blur', {bubbles: true, cancelable: true}))");

            Task<JavascriptResponse> controlCountTask = webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('control').length");
            string controlCount = "";
            controlCountTask.Wait();
            // A null script result leaves controlCount empty, and Convert.ToInt32("") then throws
            // FormatException, which nothing here catches.
            if (controlCountTask.Result.Result != null)
            {
                controlCount = controlCountTask.Result.Result.ToString();
            }

            controlCountTask.Dispose();
            // Index of the last 'control' element: with 3 controls it is 2.
            int lastControl = Convert.ToInt32(controlCount) - 1;
            webBrowser1.EvaluateScriptAsync(@"var node=document.createElement(""strong"");");
            webBrowser1.EvaluateScriptAsync("node.innerText = '（赚11.67）'");
            webBrowser1.EvaluateScriptAsync("node.setAttribute('style','font-weight:bold;font-size:16px;color:red')");
            // The note is appended as the last child of that control's parent element.
            webBrowser1.EvaluateScriptAsync("document.getElementsByClassName('control')[" + lastControl + "].parentNode.appendChild(node)");
        }

        /// <summary>
        /// Edits an order memo inside the second frame: it clicks the memo icon, sets the memo
        /// text, then clicks an OK button and a confirm button, calling BaseTools.wait(1) between
        /// steps. frameIds[1] throws ArgumentOutOfRangeException when the page has fewer than two
        /// frames.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            List<long> frameIds = webBrowser1.GetBrowser().GetFrameIdentifiers();
            var frame = webBrowser1.GetBrowser().GetFrame(frameIds[1]);
            frame.EvaluateScriptAsync("document.getElementsByClassName('comment action-edit-memo order-list-iconfont icon-write-note')[0].click()", "about:blank", 1);
            BaseTools.wait(1);
            frame.EvaluateScriptAsync("document.getElementsByClassName('input lang-input memo-txt')[0].value='11111122'", "about:blank", 1);
            BaseTools.wait(1);
            // The third OK button ([2]) and then the second confirm button ([1]) are clicked;
            // these indexes depend on how many such buttons the frame contains.
            frame.EvaluateScriptAsync("document.getElementsByClassName('button lang-button ok')[2].click()", "about:blank", 1);
            BaseTools.wait(1);
            frame.EvaluateScriptAsync("document.getElementsByClassName('lang-button button button-important ok')[1].click()", "about:blank", 1);
            BaseTools.wait(1);
        }


        /// <summary>
        /// Snapshots the current page's HTML synchronously and passes it to Get_ItemInfo.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            string pageSource = webBrowser1.GetMainFrame().GetSourceAsync().Result;

            Get_ItemInfo(pageSource);
        }






        /// <summary>
        /// Replaces the first size token from xiaotu_array found in the URL with 800x800, at every
        /// place it occurs. It then always removes ".460x460xz". So "a.jpg_60x60.jpg" becomes
        /// "a.jpg_800x800.jpg", and "b.460x460xz.jpg" becomes "b.jpg". A URL with no token is kept,
        /// and a null URL throws at Contains.
        /// </summary>
        public static string HandleXiaoTu(string url)//把小图转化为大图
        {
            string strXiaoTu = "";
            foreach (string get_xiao in xiaotu_array)
            {
                if (url.Contains(get_xiao))
                {
                    strXiaoTu = url.Replace(get_xiao, "800x800");
                    break;
                }
            }
            if (string.IsNullOrEmpty(strXiaoTu))
            {
                strXiaoTu = url;
            }

            strXiaoTu = strXiaoTu.Replace(".460x460xz", "");

            return strXiaoTu;
        }
        /// <summary>
        /// 根据特殊字符串分割字符串，比如A|sbB|sbC,分隔符为|sb
        /// </summary>
        /// <param name="str"></param>
        /// <param name="patternstr"></param>
        /// <param name="IsRemoveEmpty"></param>
        /// <returns></returns>
        public static string[] splitSpecial(string str, string patternstr, bool IsRemoveEmpty)
        {
            // Splits on a whole multi-character separator. For "a|sb|sbb" with "|sb", removing
            // empties gives ["a","b"], and keeping them gives ["a","","b"]. A null str throws.
            string[] result = null;
            if (IsRemoveEmpty)
            {
                result = str.Split(new string[] { patternstr }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                result = str.Split(new string[] { patternstr }, StringSplitOptions.None);
            }
            return result;
        }
        /// <summary>
        /// 处理Unicode编码字符串，还原中文和特殊字符
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static string UnicodeReplace(string os)
        {
            // q marks the position just after the ';' that ends an "&#" entity.
            int p = -1;
            int q = -1;
            //先处理\u开头的Uncode编码
            do
            {
                p = os.IndexOf(@"\u");
                if (p == -1) break;
                if (os.Length < p + 6)
                {
                    break;
                }
                string temp = os.Substring(p, 6);
                os = os.Replace(temp, UnicodeToString(temp));
            }
            while (p >= 0);
            //再处理&#开头的Uncode编码
            do
            {
                p = os.IndexOf("&#");
                if (p == -1) break;
                // Without a ';' after the "&#", IndexOf gives -1 and q becomes 0, which is not
                // greater than p, so the loop stops and that text stays as it is.
                q = os.IndexOf(";", p) + 1;
                if (q > p)
                {
                    string s = os.Substring(p, q - p);
                    // For example, "&#65;" becomes "A" and "&#x4e2d;" becomes 中. Non-numeric text
                    // between "&#" and ";" makes int.Parse throw.
                    os = os.Replace(s, AsciiToString(s.Replace(";", "")));
                }
                else
                {
                    break;
                }
            }
            while (p >= 0);
            return os;
        }

        /// <summary>
        /// 替换为Unicode支持的字符（如中文等）
        /// </summary>
        /// <param name="unicode"></param>
        /// <returns></returns>
        private static string UnicodeToString(string unicode)
        {
            string r = "";
            string[] codes = unicode.Split('u');
            for (int i = 1; i < codes.Length; i++)
            {
                r += (char)int.Parse(codes[i], System.Globalization.NumberStyles.HexNumber);
            }
            return r;
        }

        /// <summary>
        /// 替换为ASCII码支持的字符（如特殊字符）
        /// </summary>
        /// <param name="ascii"></param>
        /// <returns></returns>
        private static string AsciiToString(string ascii)
        {
            // Splits on the characters '&' and '#', not on the pair. "&#65" gives ["65"], and
            // "&#x4e2d" gives ["x4e2d"].
            string r = "";
            string[] codes = ascii.Split("&#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < codes.Length; i++)
            {
                // A leading x (either case) means hex. The result is cast to char without a range
                // check, so a code above 0xFFFF wraps: 128512 becomes 62976.
                if (codes[i].Substring(0, 1).ToLower() == "x") r += (char)int.Parse(codes[i].Substring(1), System.Globalization.NumberStyles.HexNumber);
                else r += (char)int.Parse(codes[i], System.Globalization.NumberStyles.Integer);
            }
            return r;
        }
        /// <summary>
        /// Shape used to read the SKU JSON with Newtonsoft. Property names match the JSON keys, and
        /// Skumap has no members, so the contents of skuMap are discarded here.
        /// </summary>
        public class GetSKuModel
        {
            /// <summary>
            /// Get_ItemInfo reads skuProps.skuProps: entry 0 is treated as the colour property and
            /// entry 1 as the size property.
            /// </summary>
            public Skuprops skuProps { get; set; }

            public class Skuprops
            {
                public string payAmount { get; set; }
                public string countdown { get; set; }
                public string installmentOffer { get; set; }
                public string isConsignMarketOffer { get; set; }
                public string isCybMicroSupply { get; set; }
                public string isEMallOffer { get; set; }
                public string isPreheatOffer { get; set; }
                public string channelStockAmount { get; set; }
                public string requestSK { get; set; }
                public string sellerLoginId { get; set; }
                public string sellerMemberId { get; set; }
                public string sellerUserId { get; set; }
                public string isBuyerLogin { get; set; }
                public string token { get; set; }
                /// <summary>
                /// Deserialized from the skuProps array; it is null when the JSON has no such
                /// array, and that case selects the fallback colour "图片色".
                /// </summary>
                public Skuprop[] skuProps { get; set; }
                public Skumap skuMap { get; set; }
                public string previewImageUrl { get; set; }
                public string offerId { get; set; }
                public string offerSubject { get; set; }
                public string showPromotionDiscount { get; set; }
                public string isPromotionOffer4PC { get; set; }
                public string beginAmount { get; set; }
                public string totalCanBookCount { get; set; }
                public string isSupportMix { get; set; }
                public string hasConsignPrice { get; set; }
                public string hasConsignReation { get; set; }
                public string mixAmount { get; set; }
                public string mixNumber { get; set; }
                public string mixBegin { get; set; }
                public string unit { get; set; }
                public string sellScale { get; set; }
                public string sellUnit { get; set; }
                public string promotionLimitCount { get; set; }
                public string personLimitCount { get; set; }
                public string isOfferSupportOnlineTrade { get; set; }
                public string isOfferDetailShielding { get; set; }
                public string isHottiming { get; set; }
                public string isRunning { get; set; }
                public string pageScene { get; set; }
                public string displayPrice { get; set; }
                public string promotionDisplayPrice { get; set; }
                public string flow { get; set; }
                public string activityBtnCartBackgroundColor { get; set; }
                public string activityBtnCartBackgroundImage { get; set; }
                public string visitorPicAuth { get; set; }
                public string visitorPriceAuth { get; set; }
            }

            public class Skumap
            {
            }

            public class Skuprop
            {
                public string prop { get; set; }
                /// <summary>
                /// Each option's name and, where present, its image URL; a null imageUrl makes
                /// Get_ItemInfo use the first main image instead.
                /// </summary>
                public Value[] value { get; set; }
            }

            public class Value
            {
                public string imageUrl { get; set; }
                public string name { get; set; }
            }
        }
        /// <summary>
        /// 获取详情页颜色尺码及详情图片
        /// </summary>
        /// <param name="GoodPageStr"></param>
        public Dictionary<string, string> Get_ItemInfo(string GoodPageStr)
        {
            // Everything after the delisted check runs without a try block until the freight step,
            // so a parse failure in the middle is thrown to the caller with no partial result.
            string p = "";
            // Separates items within one value, such as one image URL from the next or one SKU
            // record from the next.
            string splitStr = "*M*-*FG2*";//参数与值间隔符
            // Separates the fields inside one item. A colour list reads
            // "红*M*-*FG3*img1*M*-*FG2*蓝*M*-*FG3*img2".
            string splitStr2 = "*M*-*FG3*";//键与值间隔符
            // Nothing in this method assigns path, so field 7 of every SKU record is written as
            // "--".
            string path = "";
            string dizhichuli = "";
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Dictionary<string, string> dicShuxing = new Dictionary<string, string>();
            List<string> str_list = null;
            List<string> str_list1 = null;
            List<string> str_list2 = null;
            List<string> str_list3 = null;
            //检测是否下架
            if (GoodPageStr.IndexOf("此宝贝已下架") > 0)
            {
                // A delisted page returns a dictionary with just 商品存在 = "0"; the same happens
                // below when no title is found.
                dic.Add("商品存在", "0");
                return dic;
            }
            else
            {
                string startStr123 = @"class=""title-text"">";
                string endStr123 = @"</span>";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr123, endStr123, 1, false, false, false, "", "", "", "");
                if (str_list.Count > 0)
                {
                    // The title is cleaned of a site suffix, line breaks, span tags and all
                    // spaces, and then of one icon span whose text no longer contains spaces.
                    string gstr = str_list[0].Replace(" - 阿里巴巴", "").Replace("\n", "").Replace("\r", "").Replace("<span>", "").Replace("</span>", "").Replace(" ", "");
                    dic.Add("商品存在", "1");
                    dic.Add("商品标题", gstr.Replace(@"<spanclass=""title-text-iconbest-offer-icon"">", ""));
                }
                else
                {
                    dic.Add("商品存在", "0");
                    return dic;
                }

                // The pattern includes a space after the colon, so it finds only "offerId": "..."
                // written in that form.
                startStr123 = @"""offerId"": """;
                endStr123 = @"""";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr123, endStr123, 1, false, false, false, "", "", "", "");
                if (str_list.Count > 0)
                {
                    dic.Add("商品ID", str_list[0]);
                }


                //提取商品主体图

                startStr123 = @"id=""J_Detail_ImageSlidesLayer"">";
                // The main images come from the slide layer up to its active-index marker.
                endStr123 = @"class=""J_ImageSlide_ActiveIndex"">";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr123, endStr123, 1, false, false, false, "", "", "", "");
                if (str_list != null && str_list.Count > 0)
                {
                    startStr123 = @"swipe-lazy-src=""";
                    endStr123 = @"""";
                    str_list1 = BaseTools.str_FindStr(str_list[0], startStr123, endStr123, 0, false, false, false, "", "", "_50x50.jpg", "");
                    string zhuti = "";
                    foreach (string str in str_list1)
                    {

                        // URLs that contain 460x460xz only have ".460x460xz" removed. All others
                        // go through HandleXiaoTu, which can also enlarge a size token.
                        if (!str.Contains("460x460xz"))
                        {
                            if (zhuti != "")
                            {
                                zhuti = zhuti + splitStr + HandleXiaoTu(str);
                            }
                            else
                            {
                                zhuti = HandleXiaoTu(str);
                            }
                        }
                        else
                        {
                            if (zhuti != "")
                            {
                                zhuti = zhuti + splitStr + str.Replace(".460x460xz", "");
                            }
                            else
                            {
                                zhuti = str.Replace(".460x460xz", "");
                            }

                        }
                    }

                    // 商品主图 is added only when the slide layer was found, and the SKU step below
                    // reads it without checking.
                    dic.Add("商品主图", zhuti);
                }


                //提取SKU相关信息   
                string startStr = @"class=""  module-wap-detail-common-footer"">";
                // The SKU JSON is searched for inside the footer module, between the footer class
                // and the footer container.
                string endStr = @"class=""takla-wap-dpl-box detail-footer-container"">";
                string guigeinfo = "";

                str_list = BaseTools.str_FindStr(GoodPageStr, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (str_list.Count > 0)
                {
                    startStr = @"{";
                    endStr = "</script>";
                    str_list = BaseTools.str_FindStr(str_list[0], startStr, endStr, 1, false, false, false, @"{""skuProps"":{", @"}", "", "");
                    // Line breaks are removed from the first match; when the inner search finds
                    // nothing, str_list[0] throws ArgumentOutOfRangeException.
                    guigeinfo = str_list[0].Replace("\n", "");
                }
                if (!string.IsNullOrEmpty(guigeinfo))
                {
                    // All backslashes are dropped before parsing, so escaped quotes inside values
                    // become bare quotes in the JSON text.
                    guigeinfo = guigeinfo.Replace(@"\", "");




                    // JSON with no skuProps object leaves skuModel.skuProps null. A parse error is
                    // not caught in this method.
                    GetSKuModel skuModel = Newtonsoft.Json.JsonConvert.DeserializeObject<GetSKuModel>(guigeinfo);

                    List<string> skuId_list = new List<string>();
                    List<string> color_list = new List<string>();
                    string color = "";

                    string size = "";
                    // str[0] is the fallback image for colours without their own image. If 商品主图
                    // was never added, this line throws KeyNotFoundException; if it is an empty
                    // string, str is empty and str[0] throws only when a fallback is needed.
                    string[] str = splitSpecial(dic["商品主图"], splitStr, true);
                    if (skuModel.skuProps.skuProps != null)
                    {
                        // One property is treated as colour only, and no 尺码 entry is added. With
                        // two or more, entry 0 is colour, entry 1 is size, and any further
                        // properties are ignored.
                        if (skuModel.skuProps.skuProps.Length == 1)
                        {
                            // Option 红 with image a and option 蓝 without one give
                            // "红*M*-*FG3*a*M*-*FG2*蓝*M*-*FG3*" followed by the first main image.
                            for (int bb = 0; bb < skuModel.skuProps.skuProps[0].value.Length; bb++)
                            {
                                if (color != "")
                                {
                                    if (skuModel.skuProps.skuProps[0].value[bb].imageUrl == null)
                                    {
                                        color = color + splitStr + skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + str[0];
                                    }
                                    else
                                    {
                                        color = color + splitStr + skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + skuModel.skuProps.skuProps[0].value[bb].imageUrl;
                                    }

                                }
                                else
                                {
                                    if (skuModel.skuProps.skuProps[0].value[bb].imageUrl == null)
                                    {
                                        color = skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + str[0];
                                    }
                                    else
                                    {
                                        color = skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + skuModel.skuProps.skuProps[0].value[bb].imageUrl;
                                    }

                                }
                            }
                            dic.Add("颜色", color);
                        }
                        else
                        {
                            for (int bb = 0; bb < skuModel.skuProps.skuProps[0].value.Length; bb++)
                            {
                                if (color != "")
                                {
                                    if (skuModel.skuProps.skuProps[0].value[bb].imageUrl == null)
                                    {
                                        color = color + splitStr + skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + str[0];
                                    }
                                    else
                                    {
                                        color = color + splitStr + skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + skuModel.skuProps.skuProps[0].value[bb].imageUrl;
                                    }

                                }
                                else
                                {
                                    if (skuModel.skuProps.skuProps[0].value[bb].imageUrl == null)
                                    {
                                        color = skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + str[0];
                                    }
                                    else
                                    {
                                        color = skuModel.skuProps.skuProps[0].value[bb].name + splitStr2 + skuModel.skuProps.skuProps[0].value[bb].imageUrl;
                                    }

                                }
                            }
                            dic.Add("颜色", color);

                            // Size names are joined with splitStr and carry no image field.
                            for (int aa = 0; aa < skuModel.skuProps.skuProps[1].value.Length; aa++)
                            {
                                if (size != "")
                                {
                                    size = size + splitStr + skuModel.skuProps.skuProps[1].value[aa].name;
                                }
                                else
                                {
                                    size = skuModel.skuProps.skuProps[1].value[aa].name;
                                }
                            }
                            dic.Add("尺码", size);
                        }
                    }
                    else
                    {
                        // Without a property array, a single colour 图片色 is recorded with the first
                        // main image, and 尺码 is set to an empty string.
                        dic.Add("颜色", "图片色" + splitStr2 + str[0]);
                        dic.Add("尺码", size);
                    }
                }


                //提取商品属性
                startStr = @"data-trace=""btnAttribute"">";
                // Attributes are taken from the button marked btnAttribute up to the next list
                // block.
                endStr = @"class=""takla-wap-dpl-list dpl-has-margin-bottom"">";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (str_list != null && str_list.Count > 0)
                {
                    startStr = @"class=""takla-item-text"">";
                    endStr = @"</div>";
                    str_list1 = BaseTools.str_FindStr(str_list[0], startStr, endStr, 0, false, false, false, "", "", @"&nbsp;", "");
                    if (str_list1.Count > 0)
                    {
                        startStr = ">";
                        endStr = @"</span>";
                        // Each span's text becomes one attribute, joined with splitStr after line
                        // breaks and outer spaces are removed.
                        str_list1 = BaseTools.str_FindStr(str_list1[0], startStr, endStr, 0, false, false, false, "", "", "\n;", "");
                    }
                    string shuxing = "";
                    foreach (string str11 in str_list1)
                    {
                        if (shuxing != "")
                        {
                            shuxing = shuxing + splitStr + str11.Replace("\n", "").Trim();
                        }
                        else
                        {
                            shuxing = str11.Replace("\n", "").Trim();
                        }
                    }
                    shuxing = UnicodeReplace(shuxing);
                    dic.Add("商品属性", shuxing);
                }


                if (dic.ContainsKey("商品属性"))
                {
                    if (dic["商品属性"].Contains("货号"))
                    {
                        Dictionary<string, string> dics = new Dictionary<string, string>();
                        // Each attribute reads "name:value" with an ASCII or a full-width colon;
                        // one without a colon is skipped, and a repeated name keeps its last value.
                        // For example, "货号:A01" maps 货号 to "A01".
                        string[] attributes = dic["商品属性"].Split(new string[] {splitStr }, StringSplitOptions.RemoveEmptyEntries);
                        for (int ii = 0; ii < attributes.Length; ii++)
                        {
                            string[] kv = attributes[ii].Split(new char[] { ':', '：' });
                            if (kv.Length > 1)
                            {
                                dics[kv[0]] = kv[1];
                            }
                        }
                        // This throws KeyNotFoundException when 货号 appears only inside a longer
                        // name, such as "品牌货号:x", because no key is exactly 货号.
                        dic.Add("商品货号", dics["货号"]);
                    }
                }


                //提取商品详情
                startStr = @"""detailUrl"":";
                // The detailUrl value runs up to the next "}", and its quotes are stripped below.
                endStr = "}";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr, endStr, 1, false, false, false, "", "", "", "");
                if (str_list.Count > 0)
                {
                    string url3;
                    if (!str_list[0].Contains("http:") && !str_list[0].Contains("https:"))
                    {
                        url3 = "http:" + str_list[0].Replace("\"", "");
                    }
                    else
                    {
                        url3 = str_list[0].Replace("\"", "");
                    }
                    // Fetched without cookies and decoded as GBK; on any failure OpenUrl returns
                    // "", and no detail images are found.
                    string strGoodHtml2 = OpenUrl(url3, "Get", "", false, null, Encoding.GetEncoding("gbk"));

                    // First looks for escaped src=\"...\" (HTML inside a JavaScript string); only
                    // when there is none does it fall back to plain src="...".
                    startStr = @"src=\""";
                    endStr = @"\""";
                    str_list = BaseTools.str_FindStr(strGoodHtml2, startStr, endStr, 0, false, false, false, "", "", "", "");
                    if (str_list.Count == 0)
                    {
                        startStr = @"src=""";
                        endStr = @"""";
                        str_list = BaseTools.str_FindStr(strGoodHtml2, startStr, endStr, 0, false, false, false, "", "", "", "");
                    }
                    string totalstring = "";
                    foreach (string str in str_list)
                    {
                        string strUrl = str;
                        // Protocol-relative image URLs get https:, unlike the detail URL, which
                        // gets http:.
                        if (strUrl.IndexOf("http:") < 0 && strUrl.IndexOf("https:") < 0)
                        {
                            strUrl = @"https:" + strUrl;
                        }
                        if (totalstring != "")
                        {
                            totalstring = totalstring + splitStr + strUrl.Replace(".460x460xz", "");
                        }
                        else
                        {
                            totalstring = strUrl.Replace(".460x460xz", "");
                        }

                    }
                    dic.Add("商品详情图", totalstring);

                }


                // Only the first displayPrice is used, cut at the next comma. A range "1.50-3.00"
                // stores the upper value "3.00" as both 原价 and 商品价格.
                startStr = @"displayPrice"":";
                endStr = ",";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr, endStr, 0, false, false, false, "", "", "", "");
                if (str_list.Count > 0)
                {
                    if (str_list[0].Contains("-"))
                    {
                        dic.Add("原价", str_list[0].Replace("\"", "").Split(new char[] { '-' })[1]);
                        dic.Add("商品价格", str_list[0].Replace("\"", "").Split(new char[] { '-' })[1]);
                    }
                    else
                    {
                        dic.Add("原价", str_list[0].Replace("\"", ""));
                        dic.Add("商品价格", str_list[0].Replace("\"", ""));
                    }
                }
                //提取SKU信息
                startStr = "\"skuMap\": ";
                endStr = @"}}";
                str_list = BaseTools.str_FindStr(GoodPageStr, startStr, endStr, 0, false, false, false, "", "}", "", "");
                if (str_list != null && str_list.Count > 0)
                {
                    //新增判断规格是否是自定义

                    if (str_list[0].Contains("storageInfos"))
                    {
                        startStr = @"""";
                        endStr = @"""storageInfos"":";
                        // Each cut entry is one SKU; entries without a specId are skipped.
                        str_list = BaseTools.str_FindStr(str_list[0], startStr, endStr, 0, false, false, false, @"""", "}", "", "");
                        if (str_list != null && str_list.Count > 0)
                        {
                            string mystr = "";
                            foreach (string str in str_list)
                            {
                                startStr = @"specId"":""";
                                endStr = @"""";
                                if (BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "").Count > 0)
                                {
                                    string str_id = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "")[0];
                                    mystr = mystr + str_id + splitStr2;
                                    string colorField = "";
                                    startStr = "\"";
                                    // The key before ":{" holds the spec values. "红色&gt;XL"
                                    // becomes "红色", splitStr, "XL", which splits into spec parts
                                    // 红色 and XL.
                                    endStr = "\":{";
                                    string str2 = "";
                                    if (BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "").Count > 0)
                                    {
                                        str2 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "")[0];
                                        str2 = str2.Replace(@"\u0026gt;", splitStr).Replace(@"&gt;", splitStr)
                                            .Replace("[]", "").Replace(@"},", "").Replace("\"", "");
                                    }
                                    else
                                    {
                                        endStr = @"},";
                                        startStr = @"{""";
                                        // In this branch str2 stays empty, so both spec parts of
                                        // the record are written as "--".
                                        str_list1 = BaseTools.str_FindStr(str_list[0], startStr, endStr, 0, false, false, false, @"""", "}", "", "");

                                    }
                                    string[] str3 = str2.Split(new string[] { splitStr }, StringSplitOptions.RemoveEmptyEntries);
                                    if (str3.Length != 0)
                                    {
                                        mystr = mystr + str3[0] + splitStr2;
                                        // colorField keeps a trailing splitStr2, which is stripped
                                        // again before the colour comparison below.
                                        colorField = str3[0] + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                        colorField = "--" + splitStr2;
                                    }
                                    if (str3.Length > 1)
                                    {
                                        mystr = mystr + str3[1] + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                    }
                                    // The colour image is looked up by spec name in the 颜色 entry.
                                    // The last match wins, and no match gives "--".
                                    string color2 = "--";
                                    if (dic.ContainsKey("颜色"))
                                    {
                                        string[] colors = splitSpecial(dic["颜色"], splitStr, true);
                                        for (int ee = 0; ee < colors.Length; ee++)
                                        {
                                            string[] colorParts = splitSpecial(colors[ee], splitStr2, true);
                                            if (colorParts[0] == colorField.Replace(splitStr2, ""))
                                            {
                                                color2 = colorParts[1];
                                            }
                                        }
                                    }
                                    mystr = mystr + color2 + splitStr2;
                                    startStr = @"price"":""";
                                    endStr = @"""";
                                    str_list2 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    // The record's own price is used when present; otherwise 商品价格,
                                    // or "--" when that is missing or empty.
                                    if (str_list2.Count > 0)
                                    {
                                        mystr = mystr + str_list2[0] + splitStr2;
                                    }
                                    else
                                    {
                                        if (dic.ContainsKey("商品价格"))
                                        {
                                            if (!string.IsNullOrEmpty(dic["商品价格"]))
                                            {
                                                mystr = mystr + dic["商品价格"] + splitStr2;
                                            }
                                            else
                                            {
                                                mystr = mystr + "--" + splitStr2;
                                            }
                                        }
                                        else
                                        {
                                            mystr = mystr + "--" + splitStr2;
                                        }
                                    }
                                    startStr = @"discountPrice"":""";
                                    endStr = @"""";
                                    str_list3 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    // The discount price falls back to 原价 in the same way.
                                    if (str_list3.Count > 0)
                                    {
                                        mystr = mystr + str_list3[0] + splitStr2;
                                    }
                                    else
                                    {
                                        if (dic.ContainsKey("原价"))
                                        {
                                            if (!string.IsNullOrEmpty(dic["原价"]))
                                            {
                                                mystr = mystr + dic["原价"] + splitStr2;
                                            }
                                            else
                                            {
                                                mystr = mystr + "--" + splitStr2;
                                            }
                                        }
                                        else
                                        {
                                            mystr = mystr + "--" + splitStr2;
                                        }
                                    }
                                    // The stock count is the raw text after "canBookCount": up to
                                    // the next comma.
                                    startStr = @"""canBookCount"":";
                                    endStr = @",";
                                    List<string> str_list4 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    // A missing or empty stock count is written as "0".
                                    if (str_list4.Count == 0 || string.IsNullOrEmpty(str_list4[0]))
                                    {
                                        mystr = mystr + "0" + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + str_list4[0] + splitStr2;
                                    }
                                    if (string.IsNullOrEmpty(path))
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + path + splitStr2;
                                    }
                                    // Every record ends with the constant 1 and a trailing
                                    // splitStr. For example, specId s1, spec 红色/XL, image i, price
                                    // 10, no discount, 原价 12, stock 5 gives s1, 红色, XL, i, 10, 12,
                                    // 5, --, 1, joined by splitStr2.
                                    mystr += "1";
                                    mystr += splitStr;
                                }
                            }
                            // Added only when at least one entry was cut from skuMap; with no
                            // entries, no 商品SKU图构造 key is set.
                            dic.Add("商品SKU图构造", mystr);
                        }
                    }
                    else
                    {
                        //这里表示是自定义sku


                        startStr = @"""";
                        endStr = "}";
                        // The custom form is cut from quote to "}" over the whole skuMap text.
                        str_list = BaseTools.str_FindStr(str_list[0], startStr, endStr, 0, false, false, false, @"""", "}", "", "");
                        if (str_list != null && str_list.Count > 0)
                        {
                            string mystr = "";
                            foreach (string str in str_list)
                            {
                                startStr = @"specId"":""";
                                endStr = @"""";
                                if (BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "").Count > 0)
                                {
                                    string str_id = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "")[0];
                                    mystr = mystr + str_id + splitStr2;
                                    string color = "";
                                    startStr = "\"";
                                    endStr = "\":{";
                                    string str2 = "";
                                    if (BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "").Count > 0)
                                    {
                                        str2 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "")[0];
                                        str2 = str2.Replace(@"\u0026gt;", splitStr).Replace(@"&gt;", splitStr);
                                    }
                                    else
                                    {
                                        endStr = @"},";
                                        startStr = @"{""";
                                        str_list1 = BaseTools.str_FindStr(str_list[0], startStr, endStr, 0, false, false, false, @"""", "}", "", "");

                                    }
                                    string[] str3 = str2.Split(new string[] { splitStr }, StringSplitOptions.RemoveEmptyEntries);
                                    if (str3.Length != 0)
                                    {
                                        mystr = mystr + str3[0] + splitStr2;
                                        // color holds the bare spec name here and is compared with
                                        // the colour names directly.
                                        color = str3[0];
                                    }
                                    else
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                        color = "--";
                                    }
                                    if (str3.Length > 1)
                                    {
                                        mystr = mystr + str3[1] + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                    }
                                    string color2 = "--";
                                    if (dic.ContainsKey("颜色"))
                                    {
                                        string[] colors = splitSpecial(dic["颜色"], splitStr, true);
                                        for (int ee = 0; ee < colors.Length; ee++)
                                        {
                                            string[] colorParts = splitSpecial(colors[ee], splitStr2, true);
                                            if (colorParts[0] == color)
                                            {
                                                color2 = colorParts[1];
                                            }
                                        }
                                    }
                                    mystr = mystr + color2 + splitStr2;
                                    startStr = @"price"":""";
                                    endStr = @"""";
                                    str_list2 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    if (str_list2.Count > 0)
                                    {
                                        mystr = mystr + str_list2[0] + splitStr2;
                                    }
                                    else
                                    {
                                        if (dic.ContainsKey("商品价格"))
                                        {
                                            if (!string.IsNullOrEmpty(dic["商品价格"]))
                                            {
                                                mystr = mystr + dic["商品价格"] + splitStr2;
                                            }
                                            else
                                            {
                                                mystr = mystr + "--" + splitStr2;
                                            }
                                        }
                                        else
                                        {
                                            mystr = mystr + "--" + splitStr2;
                                        }
                                    }
                                    startStr = @"discountPrice"":""";
                                    endStr = @"""";
                                    str_list3 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    if (str_list3.Count > 0)
                                    {
                                        mystr = mystr + str_list3[0] + splitStr2;
                                    }
                                    else
                                    {
                                        if (dic.ContainsKey("原价"))
                                        {
                                            if (!string.IsNullOrEmpty(dic["原价"]))
                                            {
                                                mystr = mystr + dic["原价"] + splitStr2;
                                            }
                                            else
                                            {
                                                mystr = mystr + "--" + splitStr2;
                                            }
                                        }
                                        else
                                        {
                                            mystr = mystr + "--" + splitStr2;
                                        }
                                    }
                                    startStr = @"""canBookCount"":";
                                    endStr = @",";
                                    List<string> str_list4 = BaseTools.str_FindStr(str, startStr, endStr, 0, false, false, false, "", "", "", "");
                                    if (str_list4.Count == 0 || string.IsNullOrEmpty(str_list4[0]))
                                    {
                                        mystr = mystr + "0" + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + str_list4[0] + splitStr2;
                                    }
                                    if (string.IsNullOrEmpty(path))
                                    {
                                        mystr = mystr + "--" + splitStr2;
                                    }
                                    else
                                    {
                                        mystr = mystr + path + splitStr2;
                                    }
                                    mystr += "1";
                                    mystr += splitStr;
                                }
                            }
                            // The custom-form records have the same nine-field layout as the
                            // storageInfos form.
                            dic.Add("商品SKU图构造", mystr);
                        }
                    }

                }
                else
                {
                    // A page without skuMap gets an empty record list, which the freight step
                    // leaves as it is.
                    dic.Add("商品SKU图构造", "");
                }
                //判断运费情况
                try
                {
                    // Any exception in the freight step is swallowed. Updates already made stay,
                    // so 商品价格 can be raised while the SKU records and 是否有运费 are left unchanged.
                    string myStr = "";

                    // Freight text lies between "price-rmb"> and </div>; tags, the yen entity and
                    // whitespace are stripped, so "<span>&yen;</span> 8.00" becomes "8.00".
                    string estr = GetZhongjianStr(GoodPageStr, "\"price-rmb\">", "</div>", "", "", 1, 1);
                    estr = estr.Replace("</span>", "").Replace("<span>", "").Replace("&yen;", "").Replace("\r", "").Replace("\n", "").Replace(" ", "");
                    myStr = estr;
                    // Freight is handled only when the saved setting cb_addYunFei is "1".
                    if (Helper.GetValue("cb_addYunFei") == "1")
                    {
                        // An empty or "0.00" freight records 是否有运费 = 无 and changes no prices.
                        if (myStr == "" || myStr == "0.00")
                        {
                            if (!dic.ContainsKey("是否有运费"))
                            {
                                dic.Add("是否有运费", "无");
                            }
                        }
                        else
                        {
                            if (!dic.ContainsKey("是否有运费"))
                            {
                                // A trailing 元 is removed before parsing, so "8.00元" becomes
                                // "8.00".
                                myStr = myStr.Replace("元", "");
                                if (!dic.ContainsKey("运费"))
                                {
                                    dic.Add("运费", myStr);
                                }
                                if (Helper.GetValue("cb_addYunFei") == "1")
                                {
                                    if (dic.ContainsKey("商品价格"))
                                    {
                                        if (dic["商品价格"].Contains("-"))
                                        {
                                            string[] prices = dic["商品价格"].Split(new char[] { '-' });
                                            if (prices.Length != 0)
                                            {
                                                // Both ends of a range are raised: "10-20" with
                                                // freight 8 becomes "18-28". Convert.ToDecimal
                                                // parses with the current culture.
                                                prices[0] = (Convert.ToDecimal(prices[0]) + Convert.ToDecimal(myStr)).ToString();
                                                prices[1] = (Convert.ToDecimal(prices[1]) + Convert.ToDecimal(myStr)).ToString();
                                            }

                                            dic["商品价格"] = prices[0] + "-" + prices[1];
                                        }
                                        else
                                        {
                                            // decimal addition keeps the scale: "10.00" plus
                                            // "8.00" gives "18.00".
                                            dic["商品价格"] = (Convert.ToDecimal(dic["商品价格"]) + Convert.ToDecimal(myStr)).ToString();
                                        }

                                    }
                                    if (dic.ContainsKey("商品SKU图构造"))
                                    {
                                        string skuRecords = dic["商品SKU图构造"];
                                        List<string> records = new List<string>();
                                        List<string> childlist = new List<string>();
                                        if (!string.IsNullOrEmpty(skuRecords))
                                        {
                                            if (skuRecords.Contains(splitStr))
                                            {
                                                // Records are split on splitStr, and the trailing
                                                // separator after the last record gives an empty
                                                // piece that is dropped.
                                                records = splitSpecial(skuRecords, splitStr, true).ToList();
                                            }
                                            else
                                            {
                                                records.Add(skuRecords);
                                            }


                                        }
                                        if (records.Count > 0)
                                        {
                                            for (int i = 0; i < records.Count; i++)
                                            {
                                                var fields = splitSpecial(records[i], splitStr2, true);
                                                // Each SKU record has fixed positions: 0 specId, 1
                                                // first spec part, 2 second spec part, 3 colour
                                                // image, 4 price, 5 discount price, 6 stock, 7 path,
                                                // 8 the constant 1. Freight is added to fields 4 and
                                                // 5 only, where they hold a number ("--" stays), so
                                                // the record layout built above must keep those
                                                // positions.
                                                decimal skuPrice;
                                                if (decimal.TryParse(fields[4], out skuPrice))
                                                {
                                                    fields[4] = (skuPrice + Convert.ToDecimal(myStr)).ToString();
                                                }
                                                if (decimal.TryParse(fields[5], out skuPrice))
                                                {
                                                    fields[5] = (skuPrice + Convert.ToDecimal(myStr)).ToString();
                                                }
                                                // Fields are split with empties removed and joined
                                                // again with splitStr2, so the price fields now
                                                // carry the freight.
                                                childlist.Add(string.Join(splitStr2, fields));
                                            }
                                        }
                                        if (childlist.Count > 0)
                                        {
                                            // string.Join adds no trailing separator, so after
                                            // this step the SKU string no longer ends with
                                            // splitStr.
                                            dic["商品SKU图构造"] = string.Join(splitStr, childlist.ToArray());
                                        }
                                    }



                                }


                                // Marked 有 only after the price updates have finished without an
                                // exception.
                                dic.Add("是否有运费", "有");
                            }


                        }

                    }

                }
                catch (Exception)
                {
                }

                return dic;
            }
        }
        /// <summary>  
        /// 打开网页
        /// </summary>  
        /// <param name="url">网站格式如:https://mail.sina.com.cn/</param>      
        public static string OpenUrl(string url, string Method, string postData, bool useCookie, Dictionary<string, string> headers, Encoding responseEncoding)
        {
            // Sends one HTTP request and returns the response body decoded with responseEncoding.
            // Any failure, including an HTTP error status, gives "".
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {

                #region 设置httpwebrequest
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = Method;
                // HttpWebRequest rejects restricted headers such as Referer or Host in
                // Headers.Add, so those are set through their properties; names are matched
                // without regard to case.
                if (headers != null)
                {
                    foreach (string key in headers.Keys)
                    {
                        if (key.ToLower() == "referer")
                        {
                            request.Referer = headers[key];
                        }
                        else if (key.ToLower() == "host")
                        {
                            request.Host = headers[key];
                        }
                        else if (key.ToLower() == "user-agent")
                        {
                            request.UserAgent = headers[key];
                        }
                        else if (key.ToLower() == "accept")
                        {
                            request.Accept = headers[key];
                        }
                        else if (key.ToLower() == "content-type")
                        {
                            request.ContentType = headers[key];
                        }
                        else
                        {
                            request.Headers.Add(key, headers[key]);
                        }
                    }
                }
                // These two are set after the header loop, so they override any Content-Type or
                // User-Agent passed in headers.
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/45.0.2454.101 Safari/537.36";

                // Redirects are followed automatically, and the body returned is the final page's.
                request.AllowAutoRedirect = true;
                // The static container is shared by every OpenUrl call and every instance of the
                // form, so cookies gained by one request are sent on later ones.
                if (useCookie)
                {
                    request.CookieContainer = container;
                }
                request.KeepAlive = true;
                #endregion

                // A body is written only for non-empty postData; a "Get" call passes "".
                if (postData != null && postData != "")
                {

                    // The body is always sent as UTF-8. responseEncoding applies only to decoding
                    // the response.
                    UTF8Encoding encoding = new UTF8Encoding();
                    byte[] postBytes = encoding.GetBytes(postData);
                    //存储Post请求参数
                    request.ContentLength = postBytes.Length;
                    using (Stream outstream = request.GetRequestStream())
                    {
                        outstream.Write(postBytes, 0, postBytes.Length);
                    }
                }
                //发送请求连接
                response = (HttpWebResponse)request.GetResponse();
                string Result = string.Empty;
                using (Stream stream = response.GetResponseStream())
                {
                    // HttpWebResponse fills Cookies only when the request had a CookieContainer,
                    // so with useCookie false nothing is added here.
                    container.Add(response.Cookies);
                    StreamReader reader = new StreamReader(stream, responseEncoding);
                    Result = reader.ReadToEnd();
                }
                return Result;
            }
            catch (Exception)
            {

                // A failure gives the same "" as an empty body, so callers cannot tell the two
                // apart.
                return "";
            }
        }
        /// <summary>
        /// 获取中间字符串
        /// </summary>
        /// <param name="str_totalTxt">总字符串</param>
        /// <param name="str_leftTxt">左边字符串</param>
        /// <param name="str_rightTxt">右边字符串</param>
        /// <param name="str_frontTxt">添加前置字符串</param>
        /// <param name="str_afterTxt">添加后置字符串</param>
        /// <param name="DaoChaState">0是倒插入1是正插入</param>
        /// <param name="DelState">0去除首尾空格2去除全部空格</param>
        /// <returns></returns>
        public static string GetZhongjianStr(string str_totalTxt, string str_leftTxt, string str_rightTxt, string str_frontTxt, string str_afterTxt, int DaoChaState, int DelState)
        {
            // Any exception, such as a null input or a missing right marker that makes Substring's
            // length negative, is caught and returns "".
            try
            {
                string returnStr = "";
                // Mode 0 starts at the last occurrence of the left marker, and any other value at
                // the first. With "a[x]b[y]", "[" and "]", mode 1 gives "x" and mode 0 gives "y".
                if (DaoChaState == 0)
                {
                    int leftPos = str_totalTxt.LastIndexOf(str_leftTxt);
                    if (leftPos >= 0)
                    {
                        // The right marker is searched for only after the left marker, so an
                        // earlier copy of it is ignored.
                        int rightPos = str_totalTxt.IndexOf(str_rightTxt, leftPos + str_leftTxt.Length);
                        returnStr = str_totalTxt.Substring(leftPos + str_leftTxt.Length, rightPos - (leftPos + str_leftTxt.Length));
                        // The prefix and suffix are added only when the left marker was found;
                        // otherwise the result stays "".
                        returnStr = str_frontTxt + returnStr + str_afterTxt;
                    }
                }
                else
                {
                    int leftPos = str_totalTxt.IndexOf(str_leftTxt);
                    if (leftPos >= 0)
                    {
                        int rightPos = str_totalTxt.IndexOf(str_rightTxt, leftPos + str_leftTxt.Length);

                        returnStr = str_totalTxt.Substring(leftPos + str_leftTxt.Length, rightPos - (leftPos + str_leftTxt.Length));
                        returnStr = str_frontTxt + returnStr + str_afterTxt;
                    }
                }
                // DelState 0 trims the ends, 2 removes every space, and any other value (callers
                // here pass 1) leaves the text unchanged.
                if (DelState == 0)
                {
                    returnStr = returnStr.Trim();
                }
                else if (DelState == 2)
                {
                    returnStr = returnStr.Replace(" ", "");
                }
                return returnStr;
            }
            catch (Exception)
            {

                return "";
            }




        }

        private void button8_Click(object sender, EventArgs e)
        {
        }
        public System.Collections.Generic.List<string> link_list = new List<string>();
        public string caigouzh = "";
        public string skuurl = "";
        public string OrderIds = "";

        public delegate void AddLable(string name);
        public delegate void AddTxtLog(string name);
        public delegate void Bind();
        /// <summary>
        /// Parameterless delegate that AutoDiZhi passes to Invoke to run InText and InText1 on the
        /// form's thread.
        /// </summary>
        public delegate void Bind2();
    }
}
