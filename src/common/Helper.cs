using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace TianMaoTaoBao_WholePage.common
{
    public static class Helper
    {
        public static void SaveValue(string key, string value)
        {
            INIhelp.SetValue(key, value);
        }

        public static string GetValue(string key)
        {
            return INIhelp.GetValue(key);
        }

        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Mode 1 appends the text; any other mode overwrites the file.
        /// </summary>
        public static void Write_txt(string path, string text, int mode)
        {
            if (mode == 1)
            {
                File.AppendAllText(path, text, Encoding.UTF8);
            }
            else
            {
                File.WriteAllText(path, text, Encoding.UTF8);
            }
        }

        public static void StartProc(string path, string arguments)
        {
            Process.Start(path, arguments);
        }

        /// <summary>
        /// Asks the update server at UpdateUrl for "newest version|zip URL" and, when the newest
        /// version differs from the saved one, downloads and installs it with Down_Fm; a failed
        /// download is thrown on to the caller. No UpdateUrl, no check.
        /// </summary>
        public static void ShiFouGengXin()
        {
            if (string.IsNullOrEmpty(Program.appInfo.UpdateUrl))
            {
                return;
            }
            string answer;
            using (WebClient client = new WebClient())
            {
                answer = client.DownloadString(Program.appInfo.UpdateUrl);
            }
            GlobalParams.banben_Array = answer.Trim().Split('|');
            if (GlobalParams.banben_Array[0] != GetValue("version"))
            {
                Down_Fm down = new Down_Fm();
                down.Url = GlobalParams.banben_Array[1];
                down.SavePath = Directory.GetCurrentDirectory();
                down.FileName = Path.GetFileName(new Uri(down.Url).LocalPath);
                down.Rj_id = Program.appInfo.Rj_id;
                down.ShowDialog();
                if (down.DownError != null)
                {
                    throw down.DownError;
                }
            }
        }
    }
}
