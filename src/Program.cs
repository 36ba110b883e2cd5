/*
 * Entry point that resets an INI setting, reads the command-line arguments into shared static
 * fields, then runs PurchaseForm3. With no arguments it kills the HotWordSearch process. With
 * arguments it may set custom, checks the fourth argument as a number of seconds against one-year
 * and one-week limits, saves a version string and calls Helper.ShiFouGengXin. An exception during
 * this setup is appended to ErrorRecordLog.txt, and the form still starts.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using TianMaoTaoBao_WholePage.common;
using System.Data.SQLite;

namespace TianMaoTaoBao_WholePage
{
    static class Program
    {
        public static AppInfo appInfo = AppInfo.Load();
        /// <summary>
        /// Filled from args only when arguments were given; otherwise it stays empty.
        /// </summary>
        public static List<string> args_list = new List<string>();
        public static string yearVip = "";
        public static string sy_state = "";
        public static string dp_zh = "";
        public static string dp_mm = "";
        public static string dp_sjc = "";
        public static string dp_bh = "";
        public static string caigouUrl= "";
        public static string OrderNo = "";
        public static string ShopName = "";
        public static string zhifumima = "";
        public static string PID = "";
        public static string custom = "";

        [STAThread]
        static void Main(string[] args)
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            common.INIhelp.SetValue("SendUrl", "0");
            try
            {
                if (args.Length == 0 )
                {
                    //单机版分析软件需要杀掉相应进程
                    Helper.KillProcess("HotWordSearch");
                }

                if (args.Length != 0  )
                {
                    if (args.Length > 10)
                    {
                        custom = "1";
                    }
                    args_list = args.ToList();
                    // Any argument containing "创业者" sets custom to "1", whatever the argument
                    // count.
                    for (int s = 0; s < args_list.Count; s++)
                    {
                        if (args_list[s].Contains("创业者")){
                            custom = "1";
                        }
                        if ( args.Length > 10)
                        {
                            custom = "1"; 
                        }
                    }

                    //超时长付费时提示终身客户
                    if (args_list[2] == "0" && Convert.ToInt32(string.IsNullOrEmpty(args_list[3]) ? "0" : args_list[3]) >= 31536000)
                    {
                        // Reached when the third argument is "0" and the fourth is at least
                        // 31536000 seconds (365 days). An empty fourth argument counts as 0. Fewer
                        // than four arguments, or a non-numeric value, throws, and the remaining
                        // steps are skipped.
                        Helper.SaveValue("yearVip", "1");
                        yearVip = "1";
                    }


                    // 604800 seconds is 7 days; for example, "86400" sets sy_state to "1".
                    if (Convert.ToInt32(string.IsNullOrEmpty(args_list[3]) ? "0" : args_list[3]) <= 604800)
                    {
                        sy_state = "1";
                    }





                    string version = "1.0.5";
                    Helper.SaveValue("version",version);
                    Helper.ShiFouGengXin();
                }
            }
            catch (Exception ex)
            {

                Helper.Write_txt(Directory.GetCurrentDirectory() + "\\ErrorRecordLog.txt", ex.Message + "\r\n---------------------------------\r\n" + ex.StackTrace + "\r\n---------------------------------\r\n", 1);
            }
            // Outside the try, so the form opens even when argument handling failed.
            Application.Run(new PurchaseForm3());
        }
    }
}
