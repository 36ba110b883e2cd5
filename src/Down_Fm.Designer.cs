namespace TianMaoTaoBao_WholePage
{
    partial class Down_Fm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Down_Fm));
            this.pb_Jindu = new System.Windows.Forms.ProgressBar();
            this.lbl_YongShi = new System.Windows.Forms.Label();
            this.lal_jindu = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pb_Jindu
            // 
            this.pb_Jindu.ForeColor = System.Drawing.Color.Blue;
            this.pb_Jindu.Location = new System.Drawing.Point(41, 67);
            this.pb_Jindu.Name = "pb_Jindu";
            this.pb_Jindu.Size = new System.Drawing.Size(382, 23);
            this.pb_Jindu.TabIndex = 0;
            // 
            // lbl_YongShi
            // 
            this.lbl_YongShi.AutoSize = true;
            this.lbl_YongShi.ForeColor = System.Drawing.Color.Blue;
            this.lbl_YongShi.Location = new System.Drawing.Point(41, 34);
            this.lbl_YongShi.Name = "lbl_YongShi";
            this.lbl_YongShi.Size = new System.Drawing.Size(65, 12);
            this.lbl_YongShi.TabIndex = 1;
            this.lbl_YongShi.Text = "下载进度：";
            // 
            // lal_jindu
            // 
            this.lal_jindu.AutoSize = true;
            this.lal_jindu.ForeColor = System.Drawing.Color.Blue;
            this.lal_jindu.Location = new System.Drawing.Point(113, 34);
            this.lal_jindu.Name = "lal_jindu";
            this.lal_jindu.Size = new System.Drawing.Size(41, 12);
            this.lal_jindu.TabIndex = 2;
            this.lal_jindu.Text = "label1";
            this.lal_jindu.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = false;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Down_Fm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(467, 125);
            this.Controls.Add(this.lal_jindu);
            this.Controls.Add(this.lbl_YongShi);
            this.Controls.Add(this.pb_Jindu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Down_Fm";
            this.Text = "软件正在升级，请稍等...";
            this.Load += new System.EventHandler(this.Down_Fm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar pb_Jindu;
        private System.Windows.Forms.Label lbl_YongShi;
        private System.Windows.Forms.Label lal_jindu;
        private System.Windows.Forms.Timer timer1;
    }
}
