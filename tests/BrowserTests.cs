/*
 * Drives the one shared main window from Ui through its buttons, on pages served by this class's
 * own Site, and checks the results by evaluating script in the window's browser. Each test loads
 * its page with Ui.Open, which waits until the main frame reports that URL and the document is
 * complete. It then clicks a named button on the window's UI thread and reads back JavaScript
 * variables that the page's handlers record clicks into. Results that arrive later are awaited
 * with Work.Until, which polls for up to thirty seconds before asserting.
 */
using TianMaoTaoBao_WholePage;
using TianMaoTaoBao_WholePage.common;
using Xunit;

/// <summary>
/// The main window's buttons and page tracking, on pages of the test's own in the window's
/// browser (Chromium, through the CefSharp stand-in).
/// </summary>
public class BrowserTests
{
    /// <summary>
    /// Shared by every test in the class, so all pages sit on one listener. Adding a path again
    /// replaces its body, which the cookie test relies on when it serves confirm_order.htm twice.
    /// </summary>
    private static readonly Site site = new Site();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test enters Work.Dir again before the
    /// window reads or writes Config.ini.
    /// </summary>
    public BrowserTests()
    {
        Work.Enter();
    }

    [Fact]
    public void MatchSkuClicksTheColourAndTheSizeAndMarksTheRow()
    {
        // Each colour link records its title in picked and each amount-up span records its row in
        // added. The span outside the table records 'top', so a click on the wrong span would show
        // up in added.
        Ui.Open(site.Add("/offer/item.htm",
            "<ul class=\"list-leading\"><li><a class=\"image\" title=\"白色\" onclick=\"picked.push(this.title)\"></a></li>" +
            "<li><a class=\"image\" title=\"黑色\" onclick=\"picked.push(this.title)\"></a></li></ul>" +
            "<span class=\"amount-up\" onclick=\"added.push('top')\"></span><table class=\"table-sku\">" +
            "<tr data-sku-config='{\"skuName\":\"M\",\"specId\":\"1\"}'><td><span class=\"amount-up\" onclick=\"added.push('M')\"></span></td></tr>" +
            "<tr data-sku-config='{\"skuName\":\"XL\",\"specId\":\"2\"}'><td><span class=\"amount-up\" onclick=\"added.push('XL')\"></span></td></tr>" +
            "</table><script>var picked = [], added = [];</script>"));

        Ui.Click("button1");

        // Exactly one colour and one size row are expected to be clicked: the last link and the XL
        // row, not the first of each.
        Assert.Equal("黑色", Ui.Eval("picked.join()"));
        Assert.Equal("XL", Ui.Eval("added.join()"));
        // The colouring is waited for rather than checked at once, and the first row must keep no
        // inline colour, so only the matched row is marked.
        Work.Until(() => Ui.Eval("document.getElementsByTagName('tr')[1].style.color") == "red", "the XL row turns red");
        Assert.Equal("", Ui.Eval("document.getElementsByTagName('tr')[0].style.color"));
    }

    [Fact]
    public void EnterAddressFillsTheDialogAndSaves()
    {
        // The parse button starts disabled and parsed counts its clicks. The two save buttons
        // share one class and push their index into saved, so the result shows which of them was
        // clicked.
        Ui.Open(site.Add("/address.htm",
            "<a class=\"edit-temp-address link-lesser\" onclick=\"document.getElementById('dialog').style.display='block'\">edit</a>" +
            "<div id=\"dialog\" style=\"display:none\"><textarea class=\"copy-address\"></textarea>" +
            "<button class=\"transform-address button lang-button\" disabled onclick=\"parsed++\">parse</button>" +
            "<button class=\"button lang-button button-stress button-important save\" onclick=\"saved.push(0)\">save</button>" +
            "<button class=\"button lang-button button-stress button-important save\" onclick=\"saved.push(1)\">save</button></div>" +
            "<script>var saved = [], parsed = 0;</script>"));

        Ui.Click("button2");

        // After button2 the dialog is expected to be shown, the textarea filled with the fixed
        // address text, parse clicked once and only the second save button clicked.
        Work.Until(() => Ui.Eval("saved.join()") == "1", "the second save button is clicked");
        Assert.Equal("某省某市某区 示例大厦1号 张三 13000000000", Ui.Eval("document.getElementsByClassName('copy-address')[0].value"));
        Assert.Equal("1", Ui.Eval("parsed"));

        // 手动点击匹配: parse again, then save with the first button.
        Ui.Click("button3");
        // The page's counters are not reset between clicks, so these values add to what button2
        // left behind.
        Assert.Equal("1,0", Ui.Eval("saved.join()"));
        Assert.Equal("2", Ui.Eval("parsed"));
    }

    [Fact]
    public void ConfirmPageGetsTheMessageAndTheProfitNote()
    {
        // Two elements carry the control class. The note is expected as the last child of the
        // second one's parent, and the hidden textarea is expected to be filled.
        Ui.Open(site.Add("/confirm.htm",
            "<div class=\"address-info\">a</div><div class=\"offer-sku\">b</div><div class=\"textarea-trigger\">c</div>" +
            "<div class=\"textarea-content\" style=\"display:none\"><textarea></textarea></div>" +
            "<div><span class=\"control\">1</span></div><div><span class=\"control\">2</span></div>"));

        Ui.Click("button5");

        Assert.Equal("（赚11.67）", Ui.Eval("document.getElementsByClassName('control')[1].parentNode.lastChild.textContent"));
        Assert.Equal("123123", Ui.Eval("document.getElementsByTagName('textarea')[0].value"));
    }

    [Fact]
    public void MemoIsEditedInTheSecondFrame()
    {
        // Of the three buttons of one class and the two of the other, only the last of each group
        // records into oks. The expected 'edit,ok,confirm' therefore shows which indexes were
        // clicked, and in what order.
        site.Add("/memo-frame.htm",
            "<span class=\"comment action-edit-memo order-list-iconfont icon-write-note\" onclick=\"oks.push('edit')\"></span>" +
            "<input class=\"input lang-input memo-txt\">" +
            "<button class=\"button lang-button ok\"></button><button class=\"button lang-button ok\"></button>" +
            "<button class=\"button lang-button ok\" onclick=\"oks.push('ok')\"></button>" +
            "<button class=\"lang-button button button-important ok\"></button>" +
            "<button class=\"lang-button button button-important ok\" onclick=\"oks.push('confirm')\"></button>" +
            "<script>var oks = [];</script>");
        Ui.Open(site.Add("/orders.htm", "orders<iframe src=\"/memo-frame.htm\"></iframe>"));
        // The frame loads on its own after the outer page, so Ui.Open's check does not cover it.
        // The test waits until the frame's script has defined oks; the boolean comes back as the
        // string "True".
        Work.Until(() => Ui.Eval("document.querySelector('iframe').contentWindow.oks !== undefined") == "True", "the frame loaded");

        Ui.Click("button6");

        Assert.Equal("11111122", Ui.Eval("document.querySelector('iframe').contentDocument.querySelector('.memo-txt').value"));
        Assert.Equal("edit,ok,confirm", Ui.Eval("document.querySelector('iframe').contentWindow.oks.join()"));
    }

    [Fact]
    public void ConfirmOrderPageSavesTheLoginCookie()
    {
        // The page sets a cookie from script. Visiting a path ending in confirm_order.htm is
        // expected to make the window save the cookies to Config.ini under logincookie and to the
        // static MyCookies.
        Ui.Open(site.Add("/order/confirm_order.htm", "<script>document.cookie = 'tracked=yes42; path=/';</script>"));

        Work.Until(() => Helper.GetValue("logincookie").Contains("tracked=yes42;"), "logincookie holds the cookie");
        Assert.Equal("yes42", PurchaseForm3.MyCookies["tracked"]);

        // Saved again with the cookie's new value only.
        Ui.Open(site.Add("/order/confirm_order.htm", "<script>document.cookie = 'tracked=yes43; path=/';</script>"));
        Work.Until(() => Helper.GetValue("logincookie").Contains("tracked=yes43;"), "logincookie holds the new value");
        // The second visit must replace the saved string, not append to it, so the old value may
        // not remain.
        Assert.DoesNotContain("yes42", Helper.GetValue("logincookie"));
    }

    [Fact]
    public void ASecondWindowGetsItsOwnBrowser()
    {
        // Reading Ui.Form creates the shared window if no earlier test has done so.
        Assert.NotNull(Ui.Form.webBrowser1);

        // Show starts another UI thread and window, so two PurchaseForm3 instances run at the same
        // time.
        PurchaseForm3 second = Ui.Show();

        Assert.NotNull(second.webBrowser1);
        Assert.NotSame(Ui.Form.webBrowser1, second.webBrowser1);
        // Close has to run on the second window's own thread, hence Invoke. The shared window
        // stays open for the other tests.
        second.Invoke((System.Action)second.Close);
    }

    [Fact]
    public void PopupOpensInTheSameBrowser()
    {
        string popup = site.Add("/popped.htm", "popped");
        // Loaded without Ui.Open because the frame ends on the pop-up's URL rather than the
        // opener's, so Open's URL check would never pass.
        Ui.Form.webBrowser1.Load(site.Add("/opener.htm", "<script>window.open('/popped.htm');</script>"));

        Work.Until(() => Ui.Form.webBrowser1.GetMainFrame().Url == popup, "the pop-up's page is loaded in the window's browser");
    }
}
