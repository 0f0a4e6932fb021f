/*
 * Shows an advertisement page in an embedded web browser once the wizard reaches this step. It
 * loads either a local file or an online address, depending on frmFrame's settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SoftwareActivation
{
    public class frmAdvertisement : frmTemplate
    {
        /// <summary>
        /// Hält den Container für erforderliche Designervariablen.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser wbAdPage;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvertisement));
            this.wbAdPage = new System.Windows.Forms.WebBrowser();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.wbAdPage);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            // 
            // wbAdPage
            // 
            resources.ApplyResources(this.wbAdPage, "wbAdPage");
            this.wbAdPage.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbAdPage.Name = "wbAdPage";
            // 
            // frmAdvertisement
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "frmAdvertisement";
            this.Load += new System.EventHandler(this.frmAdvertisement_Load);
            this.Shown += new System.EventHandler(this.frmAdvertisement_Shown);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public frmAdvertisement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Navigation happens on Shown rather than Load, so the page starts loading only when the
        /// form is first displayed.
        /// </summary>
        private void frmAdvertisement_Shown(object sender, EventArgs e)
        {
            // An empty AdPageOffline selects the online page. Any other value is treated as a file
            // name relative to the executable's folder, so for AdPageOffline "ad.html" the browser
            // opens "ad.html" in the folder that holds the program.
            if (frmFrame.AdPageOffline.Equals(""))
            {
                this.wbAdPage.Navigate(frmFrame.AdPageOnline);
                return;
            }
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            this.wbAdPage.Navigate(path + "\\" + frmFrame.AdPageOffline);
        }

        private void frmAdvertisement_Load(object sender, EventArgs e)
        {
            this.btnCancel.Text = NorneroStrings.ButtonClose;
        }
    }
}
