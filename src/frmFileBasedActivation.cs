/*
 * Shows a wizard page for offline activation. It saves a request file through
 * frmFrame.NorneroDocument.GenerateRemoteContextFile and, on success, moves on to
 * frmFrame.Advertisement. It can also open frmFrame.LicenseRequestFormOffline through the shell,
 * an option shown only when phone activation is available.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace SoftwareActivation
{
	public class frmFileBasedActivation : frmTemplate
	{

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnGenerateRacFile;
		private System.Windows.Forms.Button btnLicenseRequest;
		private System.Windows.Forms.Label lblDescriptionLicenseFile;
		private SaveFileDialog dlgSave;


		public frmFileBasedActivation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The license-request button and both of its labels follow the same availability flag
			// as phone activation.
			lblDescriptionLicenseFile.Visible = frmFrame.phoneActivationAvailable;
			btnLicenseRequest.Visible = frmFrame.phoneActivationAvailable;
			label1.Visible = frmFrame.phoneActivationAvailable;
        }

		private void btnLicenseRequest_Click(object sender, EventArgs e)
		{
			try
			{
				// Process.Start hands the value to the shell; any failure is shown in a message
				// box instead of propagating.
				Process.Start(frmFrame.LicenseRequestFormOffline);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnGenerateRacFile_Click(object sender, EventArgs e)
		{
			try
			{
				// The save dialog starts on the desktop each time, with the default name and
				// extension set in InitializeComponent.
				dlgSave.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				if (dlgSave.ShowDialog() == DialogResult.OK)
				{
					bool bResult = frmFrame.NorneroDocument.GenerateRemoteContextFile(dlgSave.FileName);

					if (bResult)
					{
						MessageBox.Show(NorneroStrings.FileBasedSuccess, frmFrame.MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						// The wizard leaves this page only after a successful write.
						Hide();
						frmFrame.Advertisement.Show();
					}
					else
					{
						MessageBox.Show(NorneroStrings.FileBasedFailed, frmFrame.MainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void frmFileBasedActivation_Load(object sender, EventArgs e)
		{
			// On this page the Next button is relabelled as a close button.
			btnNext.Text = NorneroStrings.ButtonClose;
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Bereinigen der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFileBasedActivation));
			this.lblDescriptionLicenseFile = new System.Windows.Forms.Label();
			this.btnLicenseRequest = new System.Windows.Forms.Button();
			this.btnGenerateRacFile = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.dlgSave = new System.Windows.Forms.SaveFileDialog();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Controls.Add(this.label1);
			this.pnlMain.Controls.Add(this.btnGenerateRacFile);
			this.pnlMain.Controls.Add(this.btnLicenseRequest);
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
			// btnLicenseRequest
			// 
			resources.ApplyResources(this.btnLicenseRequest, "btnLicenseRequest");
			this.btnLicenseRequest.Name = "btnLicenseRequest";
			this.btnLicenseRequest.UseVisualStyleBackColor = true;
			this.btnLicenseRequest.Click += new System.EventHandler(this.btnLicenseRequest_Click);
			// 
			// btnGenerateRacFile
			// 
			resources.ApplyResources(this.btnGenerateRacFile, "btnGenerateRacFile");
			this.btnGenerateRacFile.Name = "btnGenerateRacFile";
			this.btnGenerateRacFile.UseVisualStyleBackColor = true;
			this.btnGenerateRacFile.Click += new System.EventHandler(this.btnGenerateRacFile_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// dlgSave
			// 
			this.dlgSave.DefaultExt = "WibuCmRaC";
			this.dlgSave.FileName = "WiLiTo-Code";
			resources.ApplyResources(this.dlgSave, "dlgSave");
			// 
			// frmFileBasedActivation
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "frmFileBasedActivation";
			this.Load += new System.EventHandler(this.frmFileBasedActivation_Load);
			this.pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


    }
}
