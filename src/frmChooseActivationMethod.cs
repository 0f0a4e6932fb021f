/*
 * Shows a wizard page where the user picks internet, phone or file-based activation; Next hides
 * this page and shows the matching page held by frmFrame.
 */
using System;
using System.Windows.Forms;

namespace SoftwareActivation
{
	public class frmChooseActivationMethod : frmTemplate
	{

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lblChooseActivationMethod;
		public System.Windows.Forms.RadioButton rbFileTransfer;
		public System.Windows.Forms.RadioButton rbInternetActivation;
		public System.Windows.Forms.RadioButton rbPhoneActivation;
		private System.Windows.Forms.Label lblPhoneActivation;
		private System.Windows.Forms.Label lblFileTransfer;
		private System.Windows.Forms.Label lblInternetActivation;


		public frmChooseActivationMethod()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Phone activation is offered only when frmFrame.phoneActivationAvailable is set;
			// internet is preselected in the designer, so the hidden option is never checked by
			// default.
			rbPhoneActivation.Visible = frmFrame.phoneActivationAvailable;
			lblPhoneActivation.Visible = frmFrame.phoneActivationAvailable;
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// The checked radio button decides which wizard page follows this one.
			if (rbInternetActivation.Checked)
			{
				Hide();
				frmFrame.InternetActivation.Show();
			}

			if (rbPhoneActivation.Checked)
			{
				Hide();
				frmFrame.PhoneActivation.Show();
			}

			if (rbFileTransfer.Checked)
			{
				Hide();
				frmFrame.FileBasedActivation.Show();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChooseActivationMethod));
			this.lblChooseActivationMethod = new System.Windows.Forms.Label();
			this.rbFileTransfer = new System.Windows.Forms.RadioButton();
			this.rbInternetActivation = new System.Windows.Forms.RadioButton();
			this.rbPhoneActivation = new System.Windows.Forms.RadioButton();
			this.lblInternetActivation = new System.Windows.Forms.Label();
			this.lblFileTransfer = new System.Windows.Forms.Label();
			this.lblPhoneActivation = new System.Windows.Forms.Label();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Controls.Add(this.lblPhoneActivation);
			this.pnlMain.Controls.Add(this.lblFileTransfer);
			this.pnlMain.Controls.Add(this.lblInternetActivation);
			this.pnlMain.Controls.Add(this.rbPhoneActivation);
			this.pnlMain.Controls.Add(this.lblChooseActivationMethod);
			this.pnlMain.Controls.Add(this.rbFileTransfer);
			this.pnlMain.Controls.Add(this.rbInternetActivation);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			// 
			// lblChooseActivationMethod
			// 
			resources.ApplyResources(this.lblChooseActivationMethod, "lblChooseActivationMethod");
			this.lblChooseActivationMethod.Name = "lblChooseActivationMethod";
			// 
			// rbFileTransfer
			// 
			resources.ApplyResources(this.rbFileTransfer, "rbFileTransfer");
			this.rbFileTransfer.Name = "rbFileTransfer";
			this.rbFileTransfer.TabStop = true;
			this.rbFileTransfer.UseVisualStyleBackColor = true;
			// 
			// rbInternetActivation
			// 
			resources.ApplyResources(this.rbInternetActivation, "rbInternetActivation");
			this.rbInternetActivation.Checked = true;
			this.rbInternetActivation.Name = "rbInternetActivation";
			this.rbInternetActivation.TabStop = true;
			this.rbInternetActivation.UseVisualStyleBackColor = true;
			// 
			// rbPhoneActivation
			// 
			resources.ApplyResources(this.rbPhoneActivation, "rbPhoneActivation");
			this.rbPhoneActivation.Name = "rbPhoneActivation";
			this.rbPhoneActivation.TabStop = true;
			this.rbPhoneActivation.UseVisualStyleBackColor = true;
			// 
			// lblInternetActivation
			// 
			resources.ApplyResources(this.lblInternetActivation, "lblInternetActivation");
			this.lblInternetActivation.Name = "lblInternetActivation";
			// 
			// lblFileTransfer
			// 
			resources.ApplyResources(this.lblFileTransfer, "lblFileTransfer");
			this.lblFileTransfer.Name = "lblFileTransfer";
			// 
			// lblPhoneActivation
			// 
			resources.ApplyResources(this.lblPhoneActivation, "lblPhoneActivation");
			this.lblPhoneActivation.Name = "lblPhoneActivation";
			// 
			// frmChooseActivationMethod
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "frmChooseActivationMethod";
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

    }
}
