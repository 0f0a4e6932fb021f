/*
 * Handles offline (phone) activation. On first display it fetches two phone license assets and
 * shows their installation IDs for the user to read out, then applies the activation code the user
 * types back. PhoneAssets is loaded lazily in the Shown handler and read by the Activate button,
 * so activation works only after a successful load or if a caller set the field beforehand. A
 * successful activation hides this page and moves on to frmFrame.Advertisement.
 */
using CodeMeterActivation;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace SoftwareActivation
{
    public class frmPhoneActivation : frmTemplate
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDescriptionLicenseFile;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox edActivationCode;
        private System.Windows.Forms.Label lblActivationCode;
        private System.Windows.Forms.TextBox edInstallationId;
        private System.Windows.Forms.Label lblInstallationId;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Button btnLicenseRequest;
        /// <summary>
        /// Public so a caller can preset it; the Shown handler fetches assets only while this is
        /// null.
        /// </summary>
        public Nornero.NorneroPhoneAssets PhoneAssets;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPhoneActivation));
            this.lblDescriptionLicenseFile = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.edActivationCode = new System.Windows.Forms.TextBox();
            this.lblActivationCode = new System.Windows.Forms.Label();
            this.edInstallationId = new System.Windows.Forms.TextBox();
            this.lblInstallationId = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnLicenseRequest = new System.Windows.Forms.Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.btnLicenseRequest);
            this.pnlMain.Controls.Add(this.btnActivate);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.edActivationCode);
            this.pnlMain.Controls.Add(this.lblActivationCode);
            this.pnlMain.Controls.Add(this.edInstallationId);
            this.pnlMain.Controls.Add(this.lblInstallationId);
            this.pnlMain.Controls.Add(this.lblDescriptionLicenseFile);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // lblDescriptionLicenseFile
            // 
            resources.ApplyResources(this.lblDescriptionLicenseFile, "lblDescriptionLicenseFile");
            this.lblDescriptionLicenseFile.Name = "lblDescriptionLicenseFile";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edActivationCode
            // 
            resources.ApplyResources(this.edActivationCode, "edActivationCode");
            this.edActivationCode.Name = "edActivationCode";
            // 
            // lblActivationCode
            // 
            resources.ApplyResources(this.lblActivationCode, "lblActivationCode");
            this.lblActivationCode.Name = "lblActivationCode";
            // 
            // edInstallationId
            // 
            resources.ApplyResources(this.edInstallationId, "edInstallationId");
            this.edInstallationId.Name = "edInstallationId";
            this.edInstallationId.ReadOnly = true;
            // 
            // lblInstallationId
            // 
            resources.ApplyResources(this.lblInstallationId, "lblInstallationId");
            this.lblInstallationId.Name = "lblInstallationId";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnLicenseRequest
            // 
            resources.ApplyResources(this.btnLicenseRequest, "btnLicenseRequest");
            this.btnLicenseRequest.Name = "btnLicenseRequest";
            this.btnLicenseRequest.UseVisualStyleBackColor = true;
            this.btnLicenseRequest.Click += new System.EventHandler(this.btnLicenseRequest_Click);
            // 
            // frmPhoneActivation
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "frmPhoneActivation";
            this.Load += new System.EventHandler(this.frmPhoneActivation_Load);
            this.Shown += new System.EventHandler(this.frmPhoneActivation_Shown);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        public frmPhoneActivation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inserts a separator before every index that is a multiple of groupSize, walking from the
        /// end so earlier inserts don't shift indices still to be visited. For example,
        /// "ABCDEFGHIJK" becomes "ABCDE FGHIJ K". A length of exactly 10 gives "ABCDE FGHIJ" with
        /// no trailing separator, because the loop starts at Length - 1. Empty input is returned
        /// unchanged.
        /// </summary>
        private string EnhanceReadability(string value, string space = " ", uint groupSize = 5)
        {
            string tmp = value;
            for (int i = (value.Length - 1); i > 0; i--)
            {
                if ((i % groupSize) == 0)
                {
                    tmp = tmp.Insert(i, space);
                }
            }
            return tmp;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (this.PhoneAssets != null)
            {
                // The same code is tried against the Phone10 serial first and then the Phone30
                // serial; success on either counts.
                bool success = Activation.DoPhoneActivation(this.PhoneAssets.Phone10.Serial, this.edActivationCode.Text);
                if (success)
                {
                    MessageBox.Show(NorneroStrings.PhoneSuccess, frmFrame.MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Hide();
                    frmFrame.Advertisement.Show();
                    return;
                }
                success = Activation.DoPhoneActivation(this.PhoneAssets.Phone30.Serial, this.edActivationCode.Text);
                if (success)
                {
                    MessageBox.Show(NorneroStrings.PhoneSuccess, frmFrame.MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Hide();
                    frmFrame.Advertisement.Show();
                    return;
                }
                MessageBox.Show(NorneroStrings.PhoneFailed, frmFrame.MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Reached when asset loading in the Shown handler failed or never ran.
            MessageBox.Show("Internal Error");
        }

        private void frmPhoneActivation_Shown(object sender, EventArgs e)
        {
            if (this.PhoneAssets == null)
            {
                try
                {
                    this.PhoneAssets = frmFrame.NorneroDocument.GetNorneroPhoneLicenses();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            // Both installation IDs are grouped in fives and joined by a hyphen in one read-only
            // field.
            this.edInstallationId.Text = this.EnhanceReadability(this.PhoneAssets.Phone10.InstallationId, " ", 5) + "-" + EnhanceReadability(this.PhoneAssets.Phone30.InstallationId, " ", 5);
        }

        private void btnLicenseRequest_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(frmFrame.LicenseRequestFormOffline);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void frmPhoneActivation_Load(object sender, EventArgs e)
        {
            this.btnNext.Text = NorneroStrings.ButtonClose;
        }
    }
}
