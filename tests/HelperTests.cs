/*
 * Checks shared helper routines without a window. It covers slicing strings with
 * BaseTools.str_FindStr, saving values to and reading them from Config.ini in Work.Dir, unpacking
 * a zip over existing files, and an HTTP GET that sends a cookie string and decodes a GBK body.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using MoGuJie.common;
using TianMaoTaoBao_WholePage.common;
using Xunit;

public class HelperTests
{
    public HelperTests()
    {
        Work.Enter();
    }

    [Fact]
    public void FindStrTakesThePiecesAsTheCallersAskForThem()
    {
        // Get_ItemInfo's main images: every piece, the thumbnail suffix removed.
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, BaseTools.str_FindStr("src=\"a.jpg_50x50.jpg\" src=\"b.jpg\"", "src=\"", "\"", 0, false, false, false, "", "", "_50x50.jpg", ""));
        // button4: count 1 takes only the first; the scan goes on after each right marker.
        Assert.Equal(new[] { "A" }, BaseTools.str_FindStr("运单号码：A/dd>运单号码：B/dd>", "运单号码：", "/dd>", 1, false, false, false, "", "", "", ""));
        // GetSkuID: trimmed pieces.
        Assert.Equal(new[] { "x", "y" }, BaseTools.str_FindStr("<li> x </li><li>y\n</li>", "<li>", "</li>", 0, true, false, false, "", "", "", ""));
        // The SKU script block: front and after added.
        Assert.Equal(new[] { "{\"skuProps\":{a:1}" }, BaseTools.str_FindStr("{a:1</script>", "{", "</script>", 1, false, false, false, "{\"skuProps\":{", "}", "", ""));
        // No right marker after the left one: no piece, never null.
        Assert.Empty(BaseTools.str_FindStr("[a", "[", "]", 0, false, false, false, "", "", "", ""));
    }

    [Fact]
    public void SavedValuesAreReadBackFromConfigIni()
    {
        // Saving the same key twice must keep only the second value, and a value that contains '='
        // must come back whole.
        Helper.SaveValue("testKey", "one");
        Helper.SaveValue("testKey", "two=2");

        Assert.Equal("two=2", Helper.GetValue("testKey"));
        // A key that was never saved reads as an empty string, not null.
        Assert.Equal("", Helper.GetValue("missingKey"));
        // Exactly one line for the key may remain in the file after both saves.
        Assert.Single(File.ReadAllLines(Path.Combine(Work.Dir, "Config.ini")), line => line.StartsWith("testKey="));
    }

    [Fact]
    public void DecompressionUnpacksOverExistingFiles()
    {
        string dir = Work.NewFolder();
        string zip = Path.Combine(Work.NewFolder(), "u.zip");
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("a.txt").Open()))
            {
                writer.Write("new");
            }
            // An empty entry under sub/ checks that folders named inside the archive get created.
            archive.CreateEntry("sub/b.txt");
        }
        File.WriteAllText(Path.Combine(dir, "a.txt"), "old");

        // With true passed, the a.txt already holding 'old' must end up with the zip's 'new'.
        zipHelper.Decompression(zip, dir, true);

        Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "a.txt")));
        Assert.True(File.Exists(Path.Combine(dir, "sub", "b.txt")));
    }

    [Fact]
    public void OpenUrl2SendsTheCookieStringAndDecodesTheBody()
    {
        Encoding gbk = Encoding.GetEncoding("gbk");
        using (Site site = new Site())
        {
            // The body is stored as GBK bytes while Site declares utf-8 in its header, so the text
            // only comes back intact if the encoding passed in is the one used for decoding.
            string url = site.Add("/order.htm", gbk.GetBytes("物流信息 运单号码"));

            Assert.Equal("物流信息 运单号码", HttpHelper.OpenUrl2(url, "GET", "", "a=1; b=2", null, gbk));
            Assert.Equal("a=1; b=2", site.LastCookie);
        }
        // FreePort releases its port, so nothing listens there and the request fails; the failure
        // must give an empty string rather than an exception.
        Assert.Equal("", HttpHelper.OpenUrl2("http://127.0.0.1:" + Work.FreePort() + "/", "GET", "", "a=1", null, gbk));
    }
}
