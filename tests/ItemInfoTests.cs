/*
 * Feeds hand-built item pages to PurchaseForm3.Get_ItemInfo and checks the dictionary of item
 * fields it returns. It also checks the static text helpers HandleXiaoTu, splitSpecial and
 * UnicodeReplace, and the empty result for a small picture. Multi-valued fields are expected
 * joined with List, and the fields of one entry with Pair. The class's Site serves the description
 * page that detailUrl points to, so Get_ItemInfo fetches it over HTTP. The setting cb_addYunFei is
 * saved before each call, because it decides whether the page's freight is added to every price.
 */
using System.Collections.Generic;
using System.Drawing;
using TianMaoTaoBao_WholePage;
using TianMaoTaoBao_WholePage.common;
using Xunit;

/// <summary>
/// button7's item details (Get_ItemInfo) and the rules they rest on.
/// </summary>
public class ItemInfoTests
{
    /// <summary>
    /// Separator between the entries of a multi-valued field, such as the main images or the SKU
    /// records.
    /// </summary>
    private const string List = "*M*-*FG2*";
    /// <summary>
    /// Separator between the fields inside one entry, such as a colour and its image, or the parts
    /// of one SKU record.
    /// </summary>
    private const string Pair = "*M*-*FG3*";
    private static readonly Site site = new Site();

    public ItemInfoTests()
    {
        Work.Enter();
        // The description is a JavaScript string with escaped quotes. One image is
        // protocol-relative and the other carries the 460x460xz marker; both are expected back
        // with https: and without the marker.
        site.Add("/detail.html", "var desc = '<img src=\\\"//img.example/d1.jpg\\\"><img src=\\\"https://img.example/d2.460x460xz.jpg\\\">';");
    }

    /// <summary>
    /// An item page as the shop's mobile page lays it out, its detail page on the test's site.
    /// </summary>
    private static string ItemPage()
    {
        // Each part tests one rule. The title holds a space and a nested icon span, and the first
        // slide carries two size suffixes. The SKU map keys join colour and size with an escaped
        // '>', and one SKU lacks price and stock. The detail URL drops 'http:', and one attribute
        // holds a numeric entity and &nbsp;.
        return "<span class=\"title-text\">好 衬衫 <span class=\"title-text-icon best-offer-icon\"></span></span>" +
            "<div id=\"J_Detail_ImageSlidesLayer\"><img swipe-lazy-src=\"//img.example/m1.jpg_60x60.jpg_50x50.jpg\"><img swipe-lazy-src=\"//img.example/m2.460x460xz.jpg\"></div>" +
            "<span class=\"J_ImageSlide_ActiveIndex\">1</span>" +
            "<div class=\"  module-wap-detail-common-footer\"><script>window.detail = {\"skuProps\":[" +
            "{\"prop\":\"颜色\",\"value\":[{\"name\":\"红色\",\"imageUrl\":\"//img.example/red.jpg\"},{\"name\":\"蓝色\"}]}," +
            "{\"prop\":\"尺码\",\"value\":[{\"name\":\"M\"},{\"name\":\"L\"}]}]," +
            "\"offerId\": \"601778488427\",\"displayPrice\":\"12.50-18.00\",\"skuMap\": {" +
            "\"红色&gt;M\":{\"specId\":\"s1\",\"price\":\"12.50\",\"discountPrice\":\"11.00\",\"canBookCount\":5,\"storageInfos\":[]}," +
            "\"蓝色&gt;L\":{\"specId\":\"s2\",\"storageInfos\":[]}}," +
            "\"detailUrl\":\"" + site.Url.Replace("http:", "") + "/detail.html\"}</script></div>" +
            "<div class=\"takla-wap-dpl-box detail-footer-container\"></div>" +
            "<div data-trace=\"btnAttribute\"><div class=\"takla-item-text\"><span>货号:A01</span><span>材质:&#26825;&nbsp;</span></div></div>" +
            "<div class=\"takla-wap-dpl-list dpl-has-margin-bottom\"></div>" +
            "<div class=\"price-rmb\"><span>&yen;</span>5.00</div>";
    }

    /// <summary>
    /// Builds one expected SKU record of nine Pair-joined fields: spec id, colour, size, image,
    /// price, discount price and stock, then the fixed '--' and '1'.
    /// </summary>
    private static string Record(string specId, string colour, string size, string image, string price, string discount, string stock)
    {
        return string.Join(Pair, specId, colour, size, image, price, discount, stock, "--", "1");
    }

    [Fact]
    public void ItemDetailsAreReadFromThePage()
    {
        // Saved as '0' so that no freight is added; Get_ItemInfo reads the value from Config.ini
        // in Work.Dir.
        Helper.SaveValue("cb_addYunFei", "0");

        Dictionary<string, string> item = new PurchaseForm3().Get_ItemInfo(ItemPage());

        // Expected from the first slide's m1.jpg_60x60.jpg_50x50.jpg: the _50x50.jpg suffix is
        // gone and 60x60 becomes 800x800, as HandleXiaoTu turns a.jpg_60x60.jpg into
        // a.jpg_800x800.jpg below.
        string main = "//img.example/m1.jpg_800x800.jpg";
        Assert.Equal("1", item["商品存在"]);
        // The space inside the title is expected to be removed, along with the icon span.
        Assert.Equal("好衬衫", item["商品标题"]);
        Assert.Equal("601778488427", item["商品ID"]);
        Assert.Equal(main + List + "//img.example/m2.jpg", item["商品主图"]);
        // A colour without an imageUrl takes the first main image, as 蓝色 does here.
        Assert.Equal("红色" + Pair + "//img.example/red.jpg" + List + "蓝色" + Pair + main, item["颜色"]);
        Assert.Equal("M" + List + "L", item["尺码"]);
        // The numeric entity is expected decoded to the character shown, and the trailing &nbsp;
        // dropped.
        Assert.Equal("货号:A01" + List + "材质:棉", item["商品属性"]);
        Assert.Equal("A01", item["商品货号"]);
        Assert.Equal("https://img.example/d1.jpg" + List + "https://img.example/d2.jpg", item["商品详情图"]);
        // Both prices are the top of the displayPrice range 12.50-18.00.
        Assert.Equal("18.00", item["原价"]);
        Assert.Equal("18.00", item["商品价格"]);
        // s2 has no price, discount or stock in its entry, so it is expected to take 18.00 for
        // both prices and 0 for stock. With freight off, the SKU list ends with a trailing List.
        Assert.Equal(Record("s1", "红色", "M", "//img.example/red.jpg", "12.50", "11.00", "5") + List +
            Record("s2", "蓝色", "L", main, "18.00", "18.00", "0") + List, item["商品SKU图构造"]);
        // With freight off, the freight key is not set at all.
        Assert.False(item.ContainsKey("运费"));
    }

    [Fact]
    public void FreightIsAddedToThePricesWhenSet()
    {
        Helper.SaveValue("cb_addYunFei", "1");

        Dictionary<string, string> item = new PurchaseForm3().Get_ItemInfo(ItemPage());

        // Freight 5.00 is read from the price-rmb block, so the price becomes 18.00 + 5.00 = 23.00
        // while the original price stays 18.00.
        Assert.Equal("5.00", item["运费"]);
        Assert.Equal("有", item["是否有运费"]);
        Assert.Equal("23.00", item["商品价格"]);
        Assert.Equal("18.00", item["原价"]);
        // Each SKU price gains the freight as well: 12.50 + 5.00 = 17.50, 11.00 + 5.00 = 16.00,
        // and s2's fallback 18.00 becomes 23.00. With freight on, no trailing List is expected.
        Assert.Equal(Record("s1", "红色", "M", "//img.example/red.jpg", "17.50", "16.00", "5") + List +
            Record("s2", "蓝色", "L", "//img.example/m1.jpg_800x800.jpg", "23.00", "23.00", "0"), item["商品SKU图构造"]);
    }

    [Fact]
    public void PagesWithoutPartsGiveOnlyWhatTheyHold()
    {
        // A page holding none of the parts searched for yields a dictionary with 商品存在 = 0 and
        // nothing else.
        Assert.Equal(new Dictionary<string, string> { { "商品存在", "0" } }, new PurchaseForm3().Get_ItemInfo("<html>此宝贝已下架</html>"));

        // With only a title, an attribute block that has no items and the list marker, the
        // attributes and SKU records come back as empty strings.
        Dictionary<string, string> item = new PurchaseForm3().Get_ItemInfo("<span class=\"title-text\">T</span>" +
            "<div data-trace=\"btnAttribute\">none</div><div class=\"takla-wap-dpl-list dpl-has-margin-bottom\"></div>");
        Assert.Equal("", item["商品属性"]);
        Assert.Equal("", item["商品SKU图构造"]);
    }

    [Fact]
    public void OddAttributesAndSkusStillGiveTheItem()
    {
        Helper.SaveValue("cb_addYunFei", "1");

        // Custom SKUs, one without price, discount or stock; attributes with a full-width colon, a
        // repeated name and none at all.
        Dictionary<string, string> item = new PurchaseForm3().Get_ItemInfo("<span class=\"title-text\">T</span>" +
            "<script>var d = {\"skuMap\": {\"红色\":{\"specId\":\"c1\",\"price\":\"3.00\",\"canBookCount\":7,\"saleCount\":1},\"蓝色\":{\"specId\":\"c2\",\"saleCount\":2}}};</script>" +
            "<div data-trace=\"btnAttribute\"><div class=\"takla-item-text\"><span>货号：B02</span><span>材质:棉</span><span>材质:麻</span><span>新款</span></div></div>" +
            "<div class=\"takla-wap-dpl-list dpl-has-margin-bottom\"></div><div class=\"price-rmb\"><span>&yen;</span>5.00</div>");

        // The full-width colon after 货号 still separates the item number B02.
        Assert.Equal("B02", item["商品货号"]);
        Assert.Equal("有", item["是否有运费"]);
        Assert.Equal(Record("c1", "红色", "--", "--", "8.00", "--", "7") + List + Record("c2", "蓝色", "--", "--", "--", "--", "0"), item["商品SKU图构造"]);
    }

    [Fact]
    public void Button7ReadsTheItemInTheBrowser()
    {
        Ui.Open(site.Add("/offer/601778488427.html", ItemPage()));
        // Requests made while the page loaded are cleared, so a request for the description page
        // can only come from button7.
        site.Requested.Clear();

        Ui.Click("button7");

        Assert.Contains("/detail.html", site.Requested);
    }

    [Fact]
    public void TextRulesOfTheItemPage()
    {
        // The first size token found becomes 800x800; the 460x460xz marker is always dropped.
        Assert.Equal("a.jpg_800x800.jpg", PurchaseForm3.HandleXiaoTu("a.jpg_60x60.jpg"));
        Assert.Equal("a_800x800_20x20.jpg", PurchaseForm3.HandleXiaoTu("a_10x10_20x20.jpg"));
        Assert.Equal("b.jpg", PurchaseForm3.HandleXiaoTu("b.460x460xz.jpg"));
        // With true, the empty piece between two adjacent separators is dropped; with false it
        // stays as "".
        Assert.Equal(new[] { "A", "B", "C" }, PurchaseForm3.splitSpecial("A|sbB|sb|sbC", "|sb", true));
        Assert.Equal(new[] { "A", "B", "", "C" }, PurchaseForm3.splitSpecial("A|sbB|sb|sbC", "|sb", false));
        Assert.Equal("中A中", PurchaseForm3.UnicodeReplace("\\u4e2d&#65;&#x4e2d;"));
    }

    [Fact]
    public void SmallPicturesAreNotUploaded()
    {
        // A 100x60 bitmap is expected to give an empty string.
        Assert.Equal("", Form2.UpLoadPicture_Uri_Caijian_WeiDian_New1(new Bitmap(100, 60), "sku.jpg", 0, "", ""));
    }
}
