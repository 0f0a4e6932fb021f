/*
 * Base page for the wizard. It is a borderless form with a headline, a main panel for page
 * content, and Back, Next and Cancel buttons. Each button hides the current page and shows the
 * linked page that frmFrame stored in last, next or close. Subclasses place their own controls in
 * pnlMain.
 */
using System.ComponentModel;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SoftwareActivation
{
    public class frmTemplate : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Protected so that derived pages can add their controls and apply resources to it.
        /// </summary>
        protected Panel pnlMain;
        private Panel pnlNavigation;
        private Panel pnlHighlightBottom;
        private Panel pnlShadowBottom;
        private Panel pnlHeadline;
        private Panel pnlLogo;
        private Label lblSubHeadLine;
        private Label lblHeadLine;
        public Button btnBack;
        public Button btnNext;
        public Button btnCancel;

        //Variables
        public frmTemplate next = null;
        /// <summary>
        /// A null target makes Back or Next do nothing, and makes Cancel exit the application.
        /// </summary>
        public frmTemplate last = null;
        public frmTemplate close = null;

        public frmTemplate()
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmTemplate));
            this.pnlMain = new Panel();
            this.pnlNavigation = new Panel();
            this.pnlHighlightBottom = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnCancel = new Button();
            this.pnlShadowBottom = new Panel();
            this.pnlHeadline = new Panel();
            this.lblSubHeadLine = new Label();
            this.lblHeadLine = new Label();
            this.pnlLogo = new Panel();
            this.pnlNavigation.SuspendLayout();
            this.pnlHeadline.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlNavigation
            // 
            resources.ApplyResources(this.pnlNavigation, "pnlNavigation");
            this.pnlNavigation.Controls.Add(this.pnlHighlightBottom);
            this.pnlNavigation.Controls.Add(this.btnBack);
            this.pnlNavigation.Controls.Add(this.btnNext);
            this.pnlNavigation.Controls.Add(this.btnCancel);
            this.pnlNavigation.Controls.Add(this.pnlShadowBottom);
            this.pnlNavigation.Name = "pnlNavigation";
            // 
            // pnlHighlightBottom
            // 
            resources.ApplyResources(this.pnlHighlightBottom, "pnlHighlightBottom");
            this.pnlHighlightBottom.BackColor = SystemColors.ButtonHighlight;
            this.pnlHighlightBottom.Name = "pnlHighlightBottom";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // pnlShadowBottom
            // 
            resources.ApplyResources(this.pnlShadowBottom, "pnlShadowBottom");
            this.pnlShadowBottom.BackColor = SystemColors.ButtonShadow;
            this.pnlShadowBottom.Name = "pnlShadowBottom";
            // 
            // pnlHeadline
            // 
            resources.ApplyResources(this.pnlHeadline, "pnlHeadline");
            this.pnlHeadline.BackColor = Color.White;
            this.pnlHeadline.Controls.Add(this.lblSubHeadLine);
            this.pnlHeadline.Controls.Add(this.lblHeadLine);
            this.pnlHeadline.Controls.Add(this.pnlLogo);
            this.pnlHeadline.Name = "pnlHeadline";
            // 
            // lblSubHeadLine
            // 
            resources.ApplyResources(this.lblSubHeadLine, "lblSubHeadLine");
            this.lblSubHeadLine.Name = "lblSubHeadLine";
            // 
            // lblHeadLine
            // 
            resources.ApplyResources(this.lblHeadLine, "lblHeadLine");
            this.lblHeadLine.Name = "lblHeadLine";
            // 
            // pnlLogo
            // 
            resources.ApplyResources(this.pnlLogo, "pnlLogo");
            this.pnlLogo.BackgroundImage = SoftwareActivation.Properties.Resources.NorneroGroup;
            this.pnlLogo.Name = "pnlLogo";
            // 
            // frmTemplate
            // 
            this.AcceptButton = this.btnNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlNavigation);
            this.Controls.Add(this.pnlHeadline);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmTemplate";
            this.pnlNavigation.ResumeLayout(false);
            this.pnlHeadline.ResumeLayout(false);
            this.pnlHeadline.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This button shows the close template, if set. Otherwise the generated phone
        /// licenses will be removed, if possible, and the application exits
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // In frmFrame's wiring, only the Advertisement page has no close target, so it is the
            // page whose Cancel ends the program.
            if (close != null)
            {
                this.Hide();
                close.Show();
            }
            else
            {
                frmFrame.NorneroDocument.CleanUpPhoneLicenses();
                // Environment.Exit ends the process directly, which is why the phone containers
                // are removed just before it.
                Environment.Exit(0);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (next != null)
            {
                this.Hide();
                next.Show();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (last != null)
            {
                this.Hide();
                last.Show();
            }
        }
    }
}
