/*
 * Fetches a sample image, uploads it as multipart form data to the image search endpoint with a
 * cookie, and pulls an identifier from the reply to build a search-by-image URL. button1_Click
 * downloads the image and calls the static upload method. That method builds the whole request
 * body in memory, posts it, and parses the first "name" value out of the response text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TianMaoTaoBao_WholePage
{
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
 
        }

        private void button1_Click(object sender, EventArgs e)
        {
           
            string save_path = System.IO.Directory.GetCurrentDirectory() + "\\sku_img.jpg";


            string upload_url = "https://img.shop.example/imgextra/sample_sku.jpg";
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(upload_url);

            System.Net.WebResponse response = request.GetResponse();
            System.IO.Stream stream = response.GetResponseStream();
            System.Drawing.Image img = System.Drawing.Image.FromStream(stream);


            string cookie_str = @"YOUR_COOKIE_HERE";

            string userid = "1111";

            string img_refer = UpLoadPicture_Uri_Caijian_WeiDian_New1(img, userid, 0, "", cookie_str);
            img.Dispose();
            response.Close();

           

       

            // The identifier from the upload goes into tfsid, so an empty result gives a URL with
            // an empty tfsid.
            string url = "https://s.taobao.com/search?tfsid=" + img_refer + "&app=imgsearch";
 
        }

        public static string UpLoadPicture_Uri_Caijian_WeiDian_New1(System.Drawing.Image img, string Img_Name, int type, string userid, string cookie_str)
        {
            //图片上传必须的URL
            string postUrl = "https://s.taobao.com/image";
            //上传图片的Form表单的属性名拼上数据流中图片的名字，例如：filename="201611041420572020.jpg"
            string FileName = Img_Name;
            // Images 60 pixels or less in either dimension are rejected before any request is
            // made; for example, 60x200 returns "" while 61x61 goes on.
            if (!(img.Width != 0 && img.Width > 60 && img.Height > 60))
            {
                return "";
            }


            //需要在表单末尾加上我们自己定义的一个Boundary，同时在这个Boundary的前面和尾部均添加"--"做为前缀和后缀，标示Boundary结束
            byte[] endbyte = System.Text.Encoding.UTF8.GetBytes("\r\n------WebKitFormBoundary1IkoynT34c43X5j0--");

            //准备上传图片必需的boundary，添加必要的属性，具体信息大家可自行查询HTTP协议
            string hBoundary = "------WebKitFormBoundary1IkoynT34c43X5j0\r\nContent-Disposition: form-data; name=\"imgfile\";filename=\"" + FileName + "\"\r\nContent-Type: image/jpeg\r\n\r\n";

            // The body is the header part, then the raw JPEG bytes, then the closing boundary. It
            // is built fully in memory so that ContentLength can be set exactly before the request
            // stream opens.
            byte[] hbyte = System.Text.Encoding.UTF8.GetBytes(hBoundary);
            System.IO.MemoryStream mem = new System.IO.MemoryStream();

            //开始写入数据流
            mem.Write(hbyte, 0, hbyte.Length);
            img.Save(mem, System.Drawing.Imaging.ImageFormat.Jpeg);


            mem.Write(endbyte, 0, endbyte.Length);
            // The stream must be rewound before Read, or the copy would start at the end and read
            // nothing.
            mem.Position = 0;
            byte[] tmpbyte = new byte[mem.Length];
            mem.Read(tmpbyte, 0, tmpbyte.Length);
            mem.Close();


            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(postUrl);
            webRequest.Method = "POST";
            webRequest.Timeout = 100000;
            // The header boundary has two fewer leading dashes than the body lines, because each
            // delimiter in the body is "--" followed by the boundary.
            webRequest.ContentType = "multipart/form-data; boundary=----WebKitFormBoundary1IkoynT34c43X5j0";
            webRequest.ContentLength = tmpbyte.Length;


            webRequest.Referer = "https://s.taobao.com/search?q=";


            webRequest.Headers.Add("Cookie", cookie_str);
            webRequest.UserAgent = "Mozilla/5.0(Windows NT 6.1;WOW64) AppleWebKit/537.36(KHTML, like Gecko) Chrome/55.0.2883.87 Safari/537.36";
            webRequest.KeepAlive = true;
            System.IO.Stream outstream = webRequest.GetRequestStream();
            outstream.Write(tmpbyte, 0, tmpbyte.Length);
            outstream.Close();
            System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();

            string html_image;
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")))
            {
                html_image = streamReader.ReadToEnd();
            }
            webResponse.Close();
            webRequest.Abort();



            string refer = "";
            string low_left_url = "\"name\":\"";
            string low_right_url = "\",";
            // The markers bracket the value of a "name" field in the response. Only the first
            // match is used, and an empty list leaves the result as "".
            List<string> urls_Child4 = common.BaseTools.str_FindStr(html_image, low_left_url, low_right_url, 0, true, false, false, "", "", "", "");
            string img_refer = "";
            if (urls_Child4.Count > 0)
            {
                img_refer = urls_Child4[0];
            }
            return img_refer;
        }
    }
}
