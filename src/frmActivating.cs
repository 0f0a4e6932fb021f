/*
 * Shows the progress of an online license activation in the edOutline text box and runs it in two
 * steps, activation and then receipt, both through frmFrame.NorneroDocument with the same ticket.
 * doInternetActivation runs synchronously on the UI thread, so it disables the wizard buttons,
 * shows a wait cursor and calls Update after each status line so the line is painted before the
 * next blocking call. Every exit path restores the cursor and re-enables the buttons, and only
 * full success leaves Back disabled.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SoftwareActivation
{
    public class frmActivating : frmTemplate
    {
        /// <summary>
        /// Hält den Container für erforderliche Designervariablen.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TextBox edOutline;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivating));
            this.edOutline = new System.Windows.Forms.TextBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.edOutline);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // edOutline
            // 
            resources.ApplyResources(this.edOutline, "edOutline");
            this.edOutline.Name = "edOutline";
            // 
            // frmActivating
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "frmActivating";
            this.Load += new System.EventHandler(this.frmActivating_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public frmActivating()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enables or disables Back, Cancel and Next together so the user cannot leave the page
        /// while a request is running.
        /// </summary>
        private void EnableAllButtons(bool value)
        {
            this.btnBack.Enabled = value;
            this.btnCancel.Enabled = value;
            this.btnNext.Enabled = value;
        }

        /// <summary>
        /// Runs activation and then receipt for the given ticket, and tries the receipt only after
        /// activation reports success. Status strings are appended in order, each ending in a
        /// newline. Failure text stays visible because the box is cleared only at the start of a
        /// run.
        /// </summary>
        public void doInternetActivation(string ticket)
        {
            // activate the license

            var originalCursor = this.Cursor;

            // Set the cursor to a long-running cursor.
            this.Cursor = Cursors.WaitCursor;
            EnableAllButtons(false);
            try
            {
                this.edOutline.Clear();
                // Execute a time-consuming task.
                this.edOutline.AppendText(NorneroStrings.InternetStartActivating + "\n");
                // Forces a repaint now, because the blocking call below keeps the message loop
                // from painting the new line.
                this.Update();

                string log;
                // The UI culture's two-letter language code, for example "de" for German, is
                // passed to both steps.
                CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
                bool success = frmFrame.NorneroDocument.DoInternetActivation(ticket, ci.TwoLetterISOLanguageName, out log);

                if (!success)
                {
                    this.edOutline.AppendText(NorneroStrings.InternetActivatingFailed + "\n");
                    this.EnableAllButtons(true);
                    this.Cursor = originalCursor;
                    return;
                }

                this.edOutline.AppendText(NorneroStrings.InternetActivatingSuccess + "\n");
                this.edOutline.AppendText(NorneroStrings.InternetStartReceipt + "\n");
                this.Update();

                success = frmFrame.NorneroDocument.DoInternetReceipt(ticket, ci.TwoLetterISOLanguageName, out log);

                if (!success)
                {
                    this.edOutline.AppendText(NorneroStrings.InternetReceiptFailed + "\n");
                    this.EnableAllButtons(true);
                    this.Cursor = originalCursor;
                    return;
                }
                this.edOutline.AppendText(NorneroStrings.InternetReceiptSuccess + "\n");
                this.Update();
            }
            catch (Exception ex)
            {
                // An exception is a failure too: its message is shown and all buttons are
                // re-enabled, including Back, so the user can go back and retry.
                MessageBox.Show(ex.Message);
                this.EnableAllButtons(true);
                this.Cursor = originalCursor;
                return;
            }

            // On success the buttons come back, but Back stays disabled so the user cannot step
            // back from a completed activation.
            this.EnableAllButtons(true);
            this.btnBack.Enabled = false;

            this.Cursor = originalCursor;
        }

        private void frmActivating_Load(object sender, EventArgs e)
        {
            // On this page Cancel acts as the close button.
            this.btnCancel.Text = NorneroStrings.ButtonClose;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {

        }
    }
}
