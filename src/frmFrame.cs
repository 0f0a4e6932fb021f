/*
 * Hosts the activation wizard. The constructor reads app settings into the static fields, turns
 * the file names into absolute paths, and creates the shared Nornero instance. On Load it creates
 * every page, embeds it as a child control and links its Back, Next and Cancel targets, then shows
 * the welcome page. The pages reach each other and the shared instance through this class's static
 * fields.
 */
using System;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.Drawing;
using System.ComponentModel;

namespace SoftwareActivation
{
    /// <summary>
    /// Host window. It creates every wizard page as a child control, links the pages, and holds the
    /// shared Nornero instance in static fields for the pages to use.
    /// </summary>
    public class frmFrame : Form
    {
        private IContainer components = null;

        public static frmWelcome Welcome;

        public static frmChooseActivationMethod ChooseActivationMethod;
        public static frmInternetActivation InternetActivation;
        public static frmActivating Activating;
        public static frmAdvertisement Advertisement;
        public static frmFileBasedActivation FileBasedActivation;
        public static frmPhoneActivation PhoneActivation;

        /// <summary>
        /// These initial values only hold until ReadConfiguration runs in the constructor, which
        /// overwrites each of them from app settings.
        /// </summary>
        public static string AdPageOnline = "http://www.vendor.example/de/";
        public static string AdPageOffline = "SampleAd.html";
        public static string LicenseRequestFormOffline = "Anforderungsformular.pdf";

        /// <summary>
        /// Convert.ToBoolean(null) returns false, so a missing PhoneActivationAvailable key leaves
        /// phone activation off.
        /// </summary>
        public static bool phoneActivationAvailable = false;

        static string UrlGetLicenses = "https://codemeter.services.vendor.example/gateways/getAllLicenses.phpp";
        static string UrlSendReceipt = "https://codemeter.services.vendor.example/gateways/sendReceipt.php";

        /// <summary>
        /// A missing FirmCodeNornero key becomes 0, because Convert.ToUInt32(null) returns 0.
        /// </summary>
        static uint FirmCodeNornero = 5000166;

        static string ContainerIdFile = "0001";
        static string ContainerNameFile = "Nornero_Group.wbb";

        /// <summary>
        /// Phone1 and Phone2 are passed to Nornero as its Phone10 and Phone30 containers, in that
        /// order.
        /// </summary>
        static string ContainerIdPhone1 = "0003-10";
        static string ContainerNamePhone1 = "Widos-10.wbb";

        static string ContainerIdPhone2 = "0003-30";
        static string ContainerNamePhone2 = "Widos-30.wbb";

        /// <summary>
        /// Assigned in frmFrame_Load, so it is null until the form has loaded.
        /// </summary>
        public static frmFrame MainWindow;

        public static Nornero NorneroDocument;

        public frmFrame()
        {
            InitializeComponent();
            // Configuration must be read first, because the file names are made absolute below and
            // then passed to Nornero.
            ReadConfiguration();

            // Each configured name is prefixed with the executable's folder and a backslash. For
            // example, "Anforderungsformular.pdf" next to C:\App\tool.exe becomes
            // C:\App\Anforderungsformular.pdf.
            LicenseRequestFormOffline = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + LicenseRequestFormOffline;
            ContainerNameFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + ContainerNameFile;
            ContainerNamePhone1 = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + ContainerNamePhone1;
            ContainerNamePhone2 = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + ContainerNamePhone2;

            // Constructing Nornero already queries CodeMeter for existing phone containers.
            NorneroDocument = new Nornero(FirmCodeNornero, ContainerIdFile, ContainerNameFile, ContainerIdPhone1, ContainerNamePhone1, ContainerIdPhone2, ContainerNamePhone2, UrlGetLicenses, UrlSendReceipt);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmFrame));
            this.SuspendLayout();
            // 
            // frmFrame
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(624, 444);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFrame";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Nornero Group Licensing Tool";
            this.FormClosed += new FormClosedEventHandler(this.frmFrame_FormClosed);
            this.Load += new EventHandler(this.frmFrame_Load);
            this.ResumeLayout(false);
        }

        private void ReadConfiguration()
        {
            phoneActivationAvailable = Convert.ToBoolean(ConfigurationManager.AppSettings["PhoneActivationAvailable"]);
            
            AdPageOnline = ConfigurationManager.AppSettings["AdPageOnline"];
            AdPageOffline = ConfigurationManager.AppSettings["AdPageOffline"];
            LicenseRequestFormOffline = ConfigurationManager.AppSettings["LicenseRequestFormOffline"];
            UrlGetLicenses = ConfigurationManager.AppSettings["UrlGetLicenses"];
            UrlSendReceipt = ConfigurationManager.AppSettings["UrlSendReceipt"];

            FirmCodeNornero = Convert.ToUInt32(ConfigurationManager.AppSettings["FirmCodeNornero"]);

            ContainerIdFile = ConfigurationManager.AppSettings["ContainerIdFile"];
            ContainerNameFile = ConfigurationManager.AppSettings["ContainerNameFile"];
                
            ContainerIdPhone1 = ConfigurationManager.AppSettings["ContainerIdPhone1"];
            ContainerNamePhone1 = ConfigurationManager.AppSettings["ContainerNamePhone1"];

            ContainerIdPhone2 = ConfigurationManager.AppSettings["ContainerIdPhone2"];
            ContainerNamePhone2 = ConfigurationManager.AppSettings["ContainerNamePhone2"];
        }
 
        /// <summary>
        /// A form has to have TopLevel set to false before it can be added to Controls as a child.
        /// The next, last and close targets are the pages that the template's Next, Back and Cancel
        /// buttons switch to.
        /// </summary>
        private void SetTemplate(frmTemplate template, frmTemplate next, frmTemplate last, frmTemplate close)
        {
            template.TopLevel = false;
            Controls.Add(template);
            template.last = last;
            template.next = next;
            template.close = close;
        }

        private void frmFrame_Load(object sender, EventArgs e)
        {
            // The pages are built here rather than in the constructor. frmInternetActivation's
            // constructor reads phoneActivationAvailable, which is only set once ReadConfiguration
            // has run.
            Welcome = new frmWelcome();
            ChooseActivationMethod = new frmChooseActivationMethod();
            InternetActivation = new frmInternetActivation();
            Activating = new frmActivating();
            Advertisement = new frmAdvertisement();
            PhoneActivation = new frmPhoneActivation();
            FileBasedActivation = new frmFileBasedActivation();

            MainWindow = this;

            // ChooseActivationMethod has no next target, so the shared Next handler does nothing
            // on that page. Cancel on every page leads to Advertisement. Advertisement has no
            // close target, so Cancel there cleans up the phone licenses and exits.
            SetTemplate(Welcome, ChooseActivationMethod, null, Advertisement);
            SetTemplate(ChooseActivationMethod, null, Welcome, Advertisement);
            SetTemplate(InternetActivation, Activating, ChooseActivationMethod, Advertisement);
            SetTemplate(Activating, Advertisement, InternetActivation, Advertisement);
            SetTemplate(FileBasedActivation, Advertisement, ChooseActivationMethod, Advertisement);
            SetTemplate(PhoneActivation, Advertisement, ChooseActivationMethod, Advertisement);
            SetTemplate(Advertisement, null, null, null);
            
            // Only Welcome is shown. The other pages stay hidden until a navigation button shows
            // them.
            Welcome.Show();
        }

        /// <summary>
        /// Remove phone licenses, if phone licenses are set
        /// </summary>
        private void frmFrame_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Phone containers are removed here too, so closing the frame window also cleans up,
            // not just Cancel on the last page.
            NorneroDocument.CleanUpPhoneLicenses();
        }
    }
}
