/*
 * This is the ticket entry page. Five text boxes hold the dash-separated parts of an activation
 * ticket, and pasting a whole ticket into the first box spreads its parts over all five. Next
 * joins the parts, hides this page and hands the ticket to the Activating page. The license
 * request button and its label appear only when configuration enables phone activation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SoftwareActivation
{
    public class frmInternetActivation : frmTemplate
    {
        private IContainer components = null;
        private Label txtMain;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label2;
        public TextBox edTicket2;
        public TextBox edTicket3;
        public TextBox edTicket4;
        public TextBox edTicket5;
        public TextBox edTicket1;
        private Label label1;
        private Button btnLicenseRequest;
        private Label label3;

        public frmInternetActivation()
        {
            InitializeComponent();

            label1.Visible = frmFrame.phoneActivationAvailable;
            btnLicenseRequest.Visible = frmFrame.phoneActivationAvailable;
        }

        private void edTicket1_TextChanged(object sender, EventArgs e)
        {
            // Only text longer than five characters is split. For example, pasting
            // "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" puts one trimmed part in each box, and any parts
            // beyond the fifth are ignored.
            if (edTicket1.Text.Length > 5)
            {
                string[] listTickets = edTicket1.Text.Split('-');
                for (int i = 0; i < listTickets.Length; i++)
                {
                    switch (i)
                    {
                        case 0: edTicket1.Text = listTickets[0].Trim(); break;
                        case 1: edTicket2.Text = listTickets[1].Trim(); break;
                        case 2: edTicket3.Text = listTickets[2].Trim(); break;
                        case 3: edTicket4.Text = listTickets[3].Trim(); break;
                        case 4: edTicket5.Text = listTickets[4].Trim(); break;
                    }
                }
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The boxes are joined as they are. Empty boxes still produce their dashes, so a
            // ticket typed only into the first box becomes "AAAAA----".
            string ticket = String.Format("{0}-{1}-{2}-{3}-{4}", edTicket1.Text, edTicket2.Text, edTicket3.Text, edTicket4.Text, edTicket5.Text);
            this.Hide();
            frmFrame.Activating.Show();
            // Activating is shown before the call so that its page is visible while the activation
            // runs.
            frmFrame.Activating.doInternetActivation(ticket);
        }

        private void btnLicenseRequest_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the absolute path that frmFrame built, using the shell's default program.
                // If that fails, the exception message is shown instead.
                System.Diagnostics.Process.Start(frmFrame.LicenseRequestFormOffline);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void frmInternetActivation_Load(object sender, EventArgs e)
        {
            // Overrides the Next caption that was applied from resources with the activation
            // wording.
            btnNext.Text = NorneroStrings.ButtonActivate;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInternetActivation));
            this.txtMain = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.label9 = new Label();
            this.label2 = new Label();
            this.edTicket2 = new TextBox();
            this.edTicket3 = new TextBox();
            this.edTicket4 = new TextBox();
            this.edTicket5 = new TextBox();
            this.edTicket1 = new TextBox();
            this.label1 = new Label();
            this.btnLicenseRequest = new Button();
            this.label3 = new Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.label3);
            this.pnlMain.Controls.Add(this.btnLicenseRequest);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.label11);
            this.pnlMain.Controls.Add(this.label10);
            this.pnlMain.Controls.Add(this.label9);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.edTicket2);
            this.pnlMain.Controls.Add(this.edTicket3);
            this.pnlMain.Controls.Add(this.edTicket4);
            this.pnlMain.Controls.Add(this.edTicket5);
            this.pnlMain.Controls.Add(this.edTicket1);
            this.pnlMain.Controls.Add(this.txtMain);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // txtMain
            // 
            resources.ApplyResources(this.txtMain, "txtMain");
            this.txtMain.Name = "txtMain";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edTicket2
            // 
            resources.ApplyResources(this.edTicket2, "edTicket2");
            this.edTicket2.Name = "edTicket2";
            // 
            // edTicket3
            // 
            resources.ApplyResources(this.edTicket3, "edTicket3");
            this.edTicket3.Name = "edTicket3";
            // 
            // edTicket4
            // 
            resources.ApplyResources(this.edTicket4, "edTicket4");
            this.edTicket4.Name = "edTicket4";
            // 
            // edTicket5
            // 
            resources.ApplyResources(this.edTicket5, "edTicket5");
            this.edTicket5.Name = "edTicket5";
            // 
            // edTicket1
            // 
            resources.ApplyResources(this.edTicket1, "edTicket1");
            this.edTicket1.Name = "edTicket1";
            this.edTicket1.TextChanged += new EventHandler(this.edTicket1_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnLicenseRequest
            // 
            resources.ApplyResources(this.btnLicenseRequest, "btnLicenseRequest");
            this.btnLicenseRequest.Name = "btnLicenseRequest";
            this.btnLicenseRequest.UseVisualStyleBackColor = true;
            this.btnLicenseRequest.Click += new EventHandler(this.btnLicenseRequest_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // frmInternetActivation
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "frmInternetActivation";
            this.Load += new EventHandler(this.frmInternetActivation_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
