/*
 * First wizard page. It only shows a welcome label in the template's main panel, and navigation
 * comes from the inherited buttons, with Next leading to the activation method choice.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SoftwareActivation
{
    public class frmWelcome : frmTemplate
    {
        private IContainer components = null;
        private Label lblWelcome;

        public frmWelcome()
        {
            InitializeComponent();
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWelcome));
            this.lblWelcome = new Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.lblWelcome);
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
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // frmWelcome
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "frmWelcome";
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
