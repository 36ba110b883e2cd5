/*
 * Downloads an update archive from Url to SavePath\FileName, showing progress in the bar and
 * percent label, then unpacks it, starts an update executable and ends the process. SavePath,
 * FileName, Url and Rj_id must be set before the form loads, because Load starts the download at
 * once. A failed download stores the error in DownError and closes the form; a successful one
 * enables a one-second timer that does the unpack-and-launch step.
 */
using System;
using System.Windows.Forms;

namespace TianMaoTaoBao_WholePage
{
    public partial class Down_Fm : Form
    {
        public string SavePath = "";
        public string FileName = "";
        public string Url = "";
        public string Rj_id = "";
        /// <summary>
        /// Set only when the download fails, so a caller can read it after the form closes.
        /// </summary>
        public Exception DownError = null;
        public Down_Fm()
        {
            InitializeComponent();
        }

        private void Down_Fm_Load(object sender, EventArgs e)
        {
            if (Program.custom == "1")
            {
                this.Icon = Properties.Resources._4882;
            }

            System.Net.WebClient request = new System.Net.WebClient();
            request.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            request.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
            request.DownloadFileAsync(new Uri(Url), SavePath + "\\" + FileName);
        }

        void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            pb_Jindu.Minimum = 0;
            pb_Jindu.Maximum = 100;
            pb_Jindu.Value = e.ProgressPercentage;
            lal_jindu.Visible = true;
            lal_jindu.Text = e.ProgressPercentage + "%";
        }

        void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                DownError = e.Error;
                this.Close();
                return;
            }
            // The tick handler checks this label text rather than a flag, so writing "100%" here
            // is what lets it proceed.
            lal_jindu.Text = "100%";
            timer1.Enabled = true;
        }
    
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (lal_jindu.Text == "100%")
            {
                timer1.Enabled = false;
                timer1.Dispose();
                MoGuJie.common.zipHelper.Decompression(SavePath + "\\" + FileName, SavePath, true);
                if (System.IO.File.Exists(SavePath + "\\" + FileName))
                {
                    System.IO.File.Delete(SavePath + "\\" + FileName);
                }
                // The launched executable's name comes from Rj_id; for example, Rj_id "3" gives
                // SavePath\m_update3.exe.
                string strPath = SavePath + "\\m_update" + Rj_id + ".exe";
                // Dots are stripped from the first version entry, so "2.1.5" is passed as "215".
                string RuanJianBanBen = GlobalParams.banben_Array[0].Replace(".", "");
                common.Helper.StartProc(strPath, RuanJianBanBen);
                // Ends the whole process right after starting the update executable, not just this
                // form.
                Environment.Exit(0);
            }
        }
    }
}
